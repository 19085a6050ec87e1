namespace Talrotro.Messaging
{
    /// <summary>
    /// Connection factory.
    /// </summary>
    public class ConnectionFactory
    {
        /// <summary>
        /// Create a connection
        /// </summary>
        /// <param name="connInfo">connection information</param>
        /// <returns>new connection</returns>
        public static IConnection CreateConnection(ConnectionInfo connInfo)
        {
            // The connection is created disconnected; the caller must connect it.
            return new Connection(connInfo);
        }
 
    }
}

namespace Talrotro.Messaging
{
  /// <summary>
  /// Specifies whether the connection is to act as a client or server.
  /// </summary>
	public enum ConnectionMode  
	{
    /// <summary>
    /// Specifies connection to as a client.
    /// </summary>
		Client,
    /// <summary>
    /// Specifies connection to as a server.
    /// </summary>
		Server
	}
}

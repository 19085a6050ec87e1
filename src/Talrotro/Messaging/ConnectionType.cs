namespace Talrotro.Messaging
{
  /// <summary>
  /// Specifies the transport protocol used for the connection.
  /// </summary>
	public enum ConnectionType  
	{
    /// <summary>
    /// Specifies NamedPipe protocol.
    /// </summary>
		NamedPipe,   
    /// <summary>
    /// Specifies TCP Socket protocol.
    /// </summary>
		TcpSocket    
	}
}

namespace Talrotro.Messaging
{
  /// <summary>
  /// Specifies the state of an endpoint.
  /// </summary>
	public enum EndPointStatus 	    
	{
    /// <summary>
    /// Specifies that the endpoint is unconnected.
    /// </summary>
		NotConnected = 0, 
    /// <summary>
    /// Specifies that the endpoint is connected.
    /// </summary>
		Connected    = 1, 
    /// <summary>
    /// Specifies that the endpoint has been disconnected.
    /// </summary>
		Disconnected = 2, 
    /// <summary>
    /// Specifies that an error has been encountered.
    /// </summary>
		Error        = 3 
	}
}

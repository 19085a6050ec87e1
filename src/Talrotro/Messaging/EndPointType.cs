namespace Talrotro.Messaging
{
	/// <summary>
  /// Specifies the type of endpoint subclass.
  /// </summary>
	public enum EndPointType    
	{
    /// <summary>
    /// Specifies neither MsgStreamEndPoint, MsgEndPoint, ServiceMsgEndPoint, or ServiceEndPoint.
    /// </summary>
		Unspecified, 
    /// <summary>
    /// Specifies a stream-reading endpoint.
    /// </summary>
		MsgStreamEndPoint, 
    /// <summary>
    /// Specifies a data block-sending and -receiving endpoint.
    /// </summary>
		MsgEndPoint, 
    /// <summary>
    /// Specifies a service message-sending and -receiving endpoint, allowing publishing, subscribing, and requests.
    /// </summary>
		ServiceMsgEndPoint, 
    /// <summary>
    /// Specifies a service endpoint for publishing and subscribing.
    /// </summary>
		ServiceEndPoint 
	}
}

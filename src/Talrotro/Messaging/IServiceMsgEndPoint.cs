namespace Talrotro.Messaging
{
  /// <summary>
  /// Sends requests and responses with correlation ids, and reports those that arrive.
  /// </summary>
  public interface IServiceMsgEndPoint
  {
    IMsgEndPoint MsgEndPoint { get; }
    IChannel Channel { get; }
    IServiceMsgFactory ServiceMsgFactory { get; set; }
    IServiceMsgEndPointEventListener EventListener { get; set; }
    bool EnableMsgTrace { get; set; }
    int RequestTimeoutMilliseconds { get; set; }
    void SendRequest(IRequest request);
    void SendResponse(IResponse response);
  }

  public interface IServiceMsgEndPointEventListener
  {
    void OnRequestArrived(IServiceMsgEndPoint sender, RequestArrivedEventArgs args);
    void OnResponseArrived(IServiceMsgEndPoint sender, ResponseArrivedEventArgs args);
    void OnEndPointStatusChanged(IServiceMsgEndPoint sender, EndPointStatusChangedEventArgs args);
  }
}

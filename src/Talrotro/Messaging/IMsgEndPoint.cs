namespace Talrotro.Messaging
{
  /// <summary>
  /// Sends and receives application-level messages over a message stream endpoint.
  /// </summary>
  public interface IMsgEndPoint
  {
    IMsgStreamEndPoint MsgStreamEndPoint { get; }
    IChannel Channel { get; }
    IMsgFactory MsgFactory { get; set; }
    IMsgEndPointEventListener EventListener { get; set; }
    bool EnableMsgTrace { get; set; }
    void SendMsg(IMsg msg);
  }

  public interface IMsgEndPointEventListener
  {
    void OnMsgArrived(IMsgEndPoint sender, MsgArrivedEventArgs args);
    void OnEndPointStatusChanged(IMsgEndPoint sender, EndPointStatusChangedEventArgs args);
  }
}

using Talrotro.Util;

namespace Talrotro.Messaging
{
  /// <summary>
  /// The raw endpoint of a channel: sends and receives whole message streams.
  /// </summary>
  public interface IMsgStreamEndPoint
  {
    IChannel Channel { get; }
    IMsgStreamEndPointEventListener EventListener { set; }
    OutMsgStream AllocateOutMsgStream();
    void SendMsg(OutMsgStream msgStream);
  }

  public interface IMsgStreamEndPointEventListener
  {
    void OnMsgStreamArrived(IMsgStreamEndPoint sender, MsgStreamArrivedEventArgs args);
    void OnEndPointStatusChanged(IMsgStreamEndPoint sender, EndPointStatusChangedEventArgs args);
  }
}

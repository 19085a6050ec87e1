/*
 * Callback contract that receives each message stream arriving on an IConnection, with the
 * connection as sender.
 */
#pragma warning disable 1591

namespace Talrotro.Messaging
{
  public interface IConnectionEventListener
  {
    void OnMsgStreamArrived(IConnection sender, MsgStreamArrivedEventArgs args);
  };
}  // namespace Talrotro.Messaging

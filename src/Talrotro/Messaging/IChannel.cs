/*
 * Declares a named channel belonging to an IConnection that reports whether it is connected. It
 * creates the four endpoint kinds, the message-based ones from a supplied IMsgFactory or
 * IServiceMsgFactory.
 */
#pragma warning disable 1591

namespace Talrotro.Messaging
{
  public interface IChannel
  {
		string Name { get; }
		bool IsConnected { get; }
    IConnection Connection { get; }
    IMsgStreamEndPoint CreateMsgStreamEndPoint();
    IMsgEndPoint CreateMsgEndPoint(IMsgFactory msgFactory);
    IServiceMsgEndPoint CreateServiceMsgEndPoint(IServiceMsgFactory serviceMsgFactory);
    IServiceEndPoint CreateServiceEndPoint(IServiceMsgFactory serviceMsgFactory);
  };
} // namespace Talrotro.Messaging

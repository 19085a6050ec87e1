using System;
namespace Talrotro.Messaging
{
	public class StreamAccepterFactory
	{
		public static Talrotro.Messaging.IStreamAccepter CreateStreamAccepter(Talrotro.Messaging.ConnectionInfo connInfo)
		{
			// Only server-mode connections can have an accepter.
			if (connInfo.Mode != Talrotro.Messaging.ConnectionMode.Server)
			{
				throw new System.InvalidOperationException("ConnectionMode must be Server");
			}
			Talrotro.Messaging.IStreamAccepter result = null;
			Talrotro.Messaging.ConnectionType type = connInfo.Type;
			switch (type)
			{
			case Talrotro.Messaging.ConnectionType.NamedPipe:
				result = new Talrotro.Messaging.NamedPipeAccepter(connInfo.PipeInfo);
				break;
			case Talrotro.Messaging.ConnectionType.TcpSocket:
			{
				int num = connInfo.SocketInfo.Backlog;
				if (num <= 0)
				{
					// A backlog of zero or less falls back to 10.
					num = 10;
				}
				result = new Talrotro.Messaging.TcpSocketAccepter(connInfo.SocketInfo.Host, connInfo.SocketInfo.Port, num);
				break;
			}
			default:
				throw new System.NotSupportedException("ConnectionType not supported");
			}
			return result;
		}
	}
}

/*
 * Builds the server-side listener for a connection description: a named-pipe accepter from the
 * pipe settings, or a TCP accepter from host, port and backlog. Client mode and other connection
 * types throw.
 */
using System;
namespace Talrotro.Messaging
{
	public class StreamAccepterFactory
	{
		public static Talrotro.Messaging.IStreamAccepter CreateStreamAccepter(Talrotro.Messaging.ConnectionInfo connInfo)
		{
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
				int backlog = connInfo.SocketInfo.Backlog;
				// A backlog of 0 or less becomes 10; for example, Backlog 0 listens with 10 and
				// Backlog 5 keeps 5.
				if (backlog <= 0)
				{
					backlog = 10;
				}
				result = new Talrotro.Messaging.TcpSocketAccepter(connInfo.SocketInfo.Host, connInfo.SocketInfo.Port, backlog);
				break;
			}
			default:
				throw new System.NotSupportedException("ConnectionType not supported");
			}
			return result;
		}
	}
}

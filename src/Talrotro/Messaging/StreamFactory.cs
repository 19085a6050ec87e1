/*
 * Creates a stream endpoint for a connection description, choosing named pipe or TCP by type and
 * the server or client side by mode. Other types throw NotSupportedException.
 */
using System;
namespace Talrotro.Messaging
{
	public class StreamFactory
	{
		public static Talrotro.Messaging.IStream CreateStream(Talrotro.Messaging.ConnectionInfo connInfo)
		{
			Talrotro.Messaging.IStream result = null;
			switch (connInfo.Type)
			{
			case Talrotro.Messaging.ConnectionType.NamedPipe:
				result = new Talrotro.Messaging.NamedPipe(connInfo.PipeInfo.PipeName, connInfo.Mode == Talrotro.Messaging.ConnectionMode.Server, Talrotro.Messaging.PipeDataMode.Byte);
				break;
			case Talrotro.Messaging.ConnectionType.TcpSocket:
				// The TcpSocket returned is not connected yet; Open or BeginOpen must run before
				// Read or Write.
				result = new Talrotro.Messaging.TcpSocket(connInfo.SocketInfo.Host, connInfo.SocketInfo.Port, connInfo.Mode == Talrotro.Messaging.ConnectionMode.Server);
				break;
			default:
				throw new System.NotSupportedException();
			}
			return result;
		}
	}
}

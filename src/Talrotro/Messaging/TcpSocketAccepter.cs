/*
 * Accepts TCP connections continuously. Start binds, listens with the configured backlog and
 * begins an accept. Each completion, whether it succeeds or fails, hands the listener a connected
 * TcpSocket or the error, then starts the next accept unless stopped. Stop sets the stop flag,
 * drops the listener and closes the listening socket, which ends the pending accept with an error
 * that no longer reaches a listener.
 */
using System;
using System.Net;
using System.Net.Sockets;
namespace Talrotro.Messaging
{
	public class TcpSocketAccepter : Talrotro.Messaging.IStreamAccepter
	{
		private readonly string _host;
		private readonly int _port;
		private readonly int _backlog;
		private System.Net.Sockets.Socket _listenSocket;
		private bool _bStop;
		public Talrotro.Messaging.IStreamAccepterEventListener EventListener
		{
			private get;
			set;

		}
		public TcpSocketAccepter(string host, int port, int backlog)
		{
			this._host = host;
			this._port = port;
			this._backlog = backlog;
		}
		public void Start()
		{
			if (this.EventListener == null)
			{
				throw new System.InvalidOperationException("EventListener must be set before Start");
			}
			this.OpenListenSocket();
			// With noThrow false, a failure of the first accept throws straight to Start's caller;
			// later re-arms report through the listener instead.
			this.BeginAccept(false);
		}
		public void Stop()
		{
			this._bStop = true;
			// The listener is cleared before the socket closes, so the error from the aborted
			// pending accept has no listener to notify.
			this.EventListener = null;
			this.CloseListenSocket();
		}
		private void BeginAccept(bool noThrow)
		{
			try
			{
				this._listenSocket.BeginAccept(new System.AsyncCallback(this.OnAcceptCompleted), null);
			}
			catch (System.Exception error)
			{
				if (noThrow)
				{
					this.RaiseErrorEvent(error);
				}
				else
				{
					throw;
				}
			}
		}
		private void OnAcceptCompleted(System.IAsyncResult ar)
		{
			bool acceptFailed = false;
			Talrotro.Messaging.TcpSocket stream = null;
			try
			{
				System.Net.Sockets.Socket socket = this._listenSocket.EndAccept(ar);
				// The accepted socket is wrapped as an already connected server stream named after
				// the accepter's host and port.
				stream = new Talrotro.Messaging.TcpSocket(this._host, this._port, true, socket);
			}
			catch (System.Exception error)
			{
				// After a failed accept a new accept is started unless the accepter is stopped.
				acceptFailed = true;
				this.RaiseErrorEvent(error);
			}
			if (acceptFailed)
			{
				if (!this._bStop)
				{
					this.BeginAccept(true);
				}
				return;
			}
			// The next accept starts only after the listener returns, so a slow OnStreamAccepted
			// delays taking further connections, which queue in the backlog meanwhile.
			this.RaiseStreamAcceptedEvent(stream);
			if (!this._bStop)
			{
				this.BeginAccept(true);
			}
		}
		private System.Net.IPEndPoint GetEndPoint()
		{
			return new System.Net.IPEndPoint(System.Net.Dns.GetHostEntry(this._host).AddressList[0], this._port);
		}
		private void OpenListenSocket()
		{
			System.Net.IPEndPoint endPoint = this.GetEndPoint();
			this._listenSocket = new System.Net.Sockets.Socket(endPoint.AddressFamily, System.Net.Sockets.SocketType.Stream, System.Net.Sockets.ProtocolType.Tcp);
			this._listenSocket.Bind(endPoint);
			this._listenSocket.Listen(this._backlog);
		}
		private void CloseListenSocket()
		{
			System.Net.Sockets.Socket listenSocket = this._listenSocket;
			if (listenSocket != null)
			{
				this._listenSocket = null;
				listenSocket.Close();
			}
		}
		private void RaiseErrorEvent(System.Exception error)
		{
			Talrotro.Messaging.IStreamAccepterEventListener eventListener = this.EventListener;
			if (eventListener != null)
			{
				eventListener.OnError(this, error);
			}
		}
		private void RaiseStreamAcceptedEvent(Talrotro.Messaging.IStream stream)
		{
			Talrotro.Messaging.IStreamAccepterEventListener eventListener = this.EventListener;
			if (eventListener != null)
			{
				eventListener.OnStreamAccepted(this, stream);
			}
		}
	}
}

/*
 * Adapts a TCP socket to IStream, with Begin/End pairs and blocking wrappers over them. As a
 * client it resolves the host and connects. As a server it binds a listening socket that takes a
 * single connection and is then closed; an accepter can also wrap an already accepted socket
 * through the internal constructor. The connected flag gates reads and writes, is set only after
 * an open completes, and is cleared by Dispose, which does its shutdown work at most once.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
namespace Talrotro.Messaging
{
	public class TcpSocket : Talrotro.Messaging.IStream, System.IDisposable
	{
		private System.Net.Sockets.Socket _socket;
		private System.Net.Sockets.Socket _listenSocket;
		private readonly string _name;
		private readonly string _host;
		private readonly int _port;
		private readonly bool _isServer;
		/// <summary>
		/// The first BeginOpen sets this to 1 and nothing here resets it, so each instance can be
		/// opened once.
		/// </summary>
		private int _inUse;
		/// <summary>
		/// The flag is volatile so that IsOpen and the read/write checks on other threads promptly
		/// see Dispose and open completion.
		/// </summary>
		private volatile bool _isConnected;
		private int _disposed;
		public string Name
		{
			get
			{
				return this._name;
			}
		}
		public bool IsOpen
		{
			get
			{
				return this._isConnected;
			}
		}
		public TcpSocket(string host, int port, bool isServer)
		{
			this._host = host;
			this._port = port;
			this._isServer = isServer;
			this._name = string.Format("[tcp][{0}:{1}][{2}]", host, port, isServer ? "server" : "client");
		}
		/// <summary>
		/// Wraps a socket that was already accepted elsewhere; the stream starts connected and
		/// needs no BeginOpen.
		/// </summary>
		internal TcpSocket(string host, int port, bool isServer, System.Net.Sockets.Socket socket)
		{
			this._host = host;
			this._port = port;
			this._isServer = isServer;
			this._name = string.Format("[tcp][{0}:{1}][{2}]", host, port, isServer ? "server" : "client");
			this._socket = socket;
			this._isConnected = true;
		}
		public void Open()
		{
			System.IAsyncResult ar = this.BeginOpen(null, null);
			this.EndOpen(ar);
		}
		public System.IAsyncResult BeginOpen(System.AsyncCallback callback, object state)
		{
			if (System.Threading.Interlocked.CompareExchange(ref this._inUse, 1, 0) != 0)
			{
				throw new System.InvalidOperationException("TcpSocket already in use.");
			}
			if (this._isServer)
			{
				return this.BeginAccept(callback, state);
			}
			return this.BeginConnect(callback, state);
		}
		/// <summary>
		/// timeoutMilliseconds is not passed on; the call behaves like the two-argument overload.
		/// </summary>
		public System.IAsyncResult BeginOpen(System.AsyncCallback callback, object state, int timeoutMilliseconds)
		{
			return this.BeginOpen(callback, state);
		}
		public void EndOpen(System.IAsyncResult ar)
		{
			if (this._isServer)
			{
				this.EndAccept(ar);
				return;
			}
			this.EndConnect(ar);
		}
		public void Close()
		{
			this.Dispose();
		}
		public int Read(byte[] buffer, int offset, int count)
		{
			System.IAsyncResult ar = this.BeginRead(buffer, offset, count, null, null);
			return this.EndRead(ar);
		}
		public System.IAsyncResult BeginRead(byte[] buffer, int offset, int count, System.AsyncCallback callback, object state)
		{
			if (!this._isConnected)
			{
				throw new System.InvalidOperationException("socket is not connected.");
			}
			// Fails fast before the socket exists or after Dispose. The byte count comes from
			// EndReceive, where 0 means the peer closed its side.
			return this._socket.BeginReceive(buffer, offset, count, System.Net.Sockets.SocketFlags.None, callback, state);
		}
		public int EndRead(System.IAsyncResult ar)
		{
			return this._socket.EndReceive(ar);
		}
		public void Write(byte[] buffer, int offset, int count)
		{
			System.IAsyncResult ar = this.BeginWrite(buffer, offset, count, null, null);
			this.EndWrite(ar);
		}
		public System.IAsyncResult BeginWrite(byte[] buffer, int offset, int count, System.AsyncCallback callback, object state)
		{
			if (!this._isConnected)
			{
				throw new System.InvalidOperationException("socket is not connected.");
			}
			return this._socket.BeginSend(buffer, offset, count, System.Net.Sockets.SocketFlags.None, callback, state);
		}
		public void EndWrite(System.IAsyncResult ar)
		{
			this._socket.EndSend(ar);
		}
		public void Dispose()
		{
			// Exceptions from shutting the socket down are swallowed, so Close and Dispose do not
			// throw to their caller.
			try
			{
				// Only the first call does the work; a later Close or Dispose returns at once.
				if (System.Threading.Interlocked.CompareExchange(ref this._disposed, 1, 0) == 0)
				{
					System.Net.Sockets.Socket socket = this._socket;
					if (socket != null)
					{
						// The field is cleared and the flag dropped before shutdown, so the read
						// and write checks stop further calls on this socket.
						this._socket = null;
						this._isConnected = false;
						socket.Shutdown(System.Net.Sockets.SocketShutdown.Both);
						socket.Disconnect(false);
						socket.Close();
					}
					this.CloseListenSocket();
				}
			}
			catch
			{
			}
		}
		private System.IAsyncResult BeginAccept(System.AsyncCallback callback, object state)
		{
			this.OpenListenSocket();
			Talrotro.Util.AsyncResult internalAr = new Talrotro.Util.AsyncResult(callback, state);
			// The listening socket travels as AsyncState and is read back in the callback, so the
			// callback does not depend on the field, which CloseListenSocket nulls.
			this._listenSocket.BeginAccept(delegate(System.IAsyncResult ar)
			{
				try
				{
					System.Net.Sockets.Socket socket = (System.Net.Sockets.Socket)ar.AsyncState;
					this._socket = socket.EndAccept(ar);
					internalAr.Complete(ar.CompletedSynchronously);
				}
				catch (System.Exception error)
				{
					internalAr.Fail(error, ar.CompletedSynchronously);
				}
				// This runs after success and failure alike, so the listener exists only until one
				// connection is taken.
				this.CloseListenSocket();
			}, this._listenSocket);
			return internalAr;
		}
		private void EndAccept(System.IAsyncResult ar)
		{
			((Talrotro.Util.AsyncResult)ar).End();
			// The flag is set only after End returns, so a failed accept leaves the stream
			// unconnected.
			this._isConnected = true;
		}
		private System.IAsyncResult BeginConnect(System.AsyncCallback callback, object state)
		{
			System.Net.IPEndPoint endPoint = this.GetEndPoint();
			this._socket = new System.Net.Sockets.Socket(endPoint.AddressFamily, System.Net.Sockets.SocketType.Stream, System.Net.Sockets.ProtocolType.Tcp);
			Talrotro.Util.AsyncResult internalAr = new Talrotro.Util.AsyncResult(callback, state);
			this._socket.BeginConnect(endPoint, delegate(System.IAsyncResult ar)
			{
				try
				{
					System.Net.Sockets.Socket socket = (System.Net.Sockets.Socket)ar.AsyncState;
					socket.EndConnect(ar);
					internalAr.Complete(ar.CompletedSynchronously);
				}
				catch (System.Exception error)
				{
					internalAr.Fail(error, ar.CompletedSynchronously);
				}
			}, this._socket);
			return internalAr;
		}
		private void EndConnect(System.IAsyncResult ar)
		{
			((Talrotro.Util.AsyncResult)ar).End();
			this._isConnected = true;
		}
		private System.Net.IPEndPoint GetEndPoint()
		{
			// Uses the first address DNS returns for the host, for example only the first of
			// several A records. Its address family picks IPv4 or IPv6 for the socket.
			return new System.Net.IPEndPoint(System.Net.Dns.GetHostEntry(this._host).AddressList[0], this._port);
		}
		private void OpenListenSocket()
		{
			System.Net.IPEndPoint endPoint = this.GetEndPoint();
			this._listenSocket = new System.Net.Sockets.Socket(endPoint.AddressFamily, System.Net.Sockets.SocketType.Stream, System.Net.Sockets.ProtocolType.Tcp);
			this._listenSocket.Bind(endPoint);
			// Backlog 1 is enough because this stream serves one connection.
			this._listenSocket.Listen(1);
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
	}
}

using System;
using System.IO.Pipes;
using System.Threading;
using Talrotro.Util;

namespace Talrotro.Messaging
{
    /// <summary>
    /// How a pipe carries data: as a byte stream, or as whole messages.
    /// </summary>
    public enum PipeDataMode
    {
        Byte,
        Message
    }

    /// <summary>
    /// One named pipe connection over System.IO.Pipes. A server instance waits for one client.
    /// Talrotro frames its own messages, so a pipe asked for in message mode runs in byte mode,
    /// the only mode Mono's pipes support.
    /// </summary>
    public class NamedPipe : IStream
    {
        private readonly string _pipeName;
        private readonly bool _isServer;
        private readonly string _name;
        private PipeStream _pipe;
        private int _inUse;

        public NamedPipe(string pipeName, bool isServer, PipeDataMode dataMode)
        {
            _pipeName = pipeName;
            _isServer = isServer;
            _name = string.Format("[pipe][{0}][{1}]", pipeName, isServer ? "server" : "client");
        }

        /// <summary>
        /// Wraps a server pipe a client has already connected to.
        /// </summary>
        internal NamedPipe(string pipeName, NamedPipeServerStream connectedPipe)
            : this(pipeName, true, PipeDataMode.Byte)
        {
            _pipe = connectedPipe;
            _inUse = 1;
        }

        public string Name
        {
            get { return _name; }
        }

        public bool IsOpen
        {
            get
            {
                PipeStream pipe = _pipe;
                return pipe != null && pipe.IsConnected;
            }
        }

        public void Open()
        {
            EndOpen(BeginOpen(null, null));
        }

        /// <summary>
        /// A client that finds no server fails at once.
        /// </summary>
        public IAsyncResult BeginOpen(AsyncCallback callback, object state)
        {
            return BeginOpen(callback, state, 0);
        }

        public IAsyncResult BeginOpen(AsyncCallback callback, object state, int timeoutMilliseconds)
        {
            if (Interlocked.CompareExchange(ref _inUse, 1, 0) != 0)
            {
                throw new InvalidOperationException("NamedPipe already in use.");
            }
            AsyncResult internalAr = new AsyncResult(callback, state);
            if (_isServer)
            {
                NamedPipeServerStream server = CreateServerStream(_pipeName);
                _pipe = server;
                server.BeginWaitForConnection(delegate(IAsyncResult ar)
                {
                    try
                    {
                        server.EndWaitForConnection(ar);
                        internalAr.Complete(ar.CompletedSynchronously);
                    }
                    catch (Exception error)
                    {
                        internalAr.Fail(error, ar.CompletedSynchronously);
                    }
                }, null);
                return internalAr;
            }

            NamedPipeClientStream client = new NamedPipeClientStream(".", _pipeName, PipeDirection.InOut, PipeOptions.Asynchronous);
            _pipe = client;
            ThreadPool.QueueUserWorkItem(delegate
            {
                try
                {
                    client.Connect(timeoutMilliseconds);
                    internalAr.Complete(false);
                }
                catch (Exception error)
                {
                    internalAr.Fail(error, false);
                }
            });
            return internalAr;
        }

        public void EndOpen(IAsyncResult ar)
        {
            ((AsyncResult)ar).End();
        }

        public void Close()
        {
            Dispose();
        }

        public int Read(byte[] buffer, int offset, int count)
        {
            return EndRead(BeginRead(buffer, offset, count, null, null));
        }

        public IAsyncResult BeginRead(byte[] buffer, int offset, int count, AsyncCallback callback, object state)
        {
            return OpenPipe().BeginRead(buffer, offset, count, callback, state);
        }

        public int EndRead(IAsyncResult ar)
        {
            return OpenPipe().EndRead(ar);
        }

        public void Write(byte[] buffer, int offset, int count)
        {
            EndWrite(BeginWrite(buffer, offset, count, null, null));
        }

        public IAsyncResult BeginWrite(byte[] buffer, int offset, int count, AsyncCallback callback, object state)
        {
            return OpenPipe().BeginWrite(buffer, offset, count, callback, state);
        }

        public void EndWrite(IAsyncResult ar)
        {
            OpenPipe().EndWrite(ar);
        }

        public void Dispose()
        {
            PipeStream pipe = Interlocked.Exchange(ref _pipe, null);
            if (pipe != null)
            {
                try
                {
                    pipe.Dispose();
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Access to the pipe is a Windows ACL, which Mono's pipes (Unix sockets) do not have, so
        /// every instance is created with the default access.
        /// </summary>
        internal static NamedPipeServerStream CreateServerStream(string pipeName)
        {
            return new NamedPipeServerStream(pipeName, PipeDirection.InOut,
                NamedPipeServerStream.MaxAllowedServerInstances, PipeTransmissionMode.Byte, PipeOptions.Asynchronous);
        }

        private PipeStream OpenPipe()
        {
            PipeStream pipe = _pipe;
            if (pipe == null || !pipe.IsConnected)
            {
                throw new InvalidOperationException("pipe is not connected.");
            }
            return pipe;
        }
    }
}

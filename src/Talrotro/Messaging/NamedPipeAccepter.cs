using System;
using System.IO.Pipes;

namespace Talrotro.Messaging
{
    /// <summary>
    /// Serves a pipe name: each client that connects is raised as a new stream through
    /// OnStreamAccepted, and a new pipe instance then waits for the next client, until stopped.
    /// </summary>
    public class NamedPipeAccepter : IStreamAccepter
    {
        private readonly string _pipeName;
        private NamedPipeServerStream _waiting;
        private volatile bool _bStop;

        public NamedPipeAccepter(NamedPipeConnectionInfo pipeInfo)
        {
            _pipeName = pipeInfo.PipeName;
        }

        public IStreamAccepterEventListener EventListener { private get; set; }

        public void Start()
        {
            if (EventListener == null)
            {
                throw new InvalidOperationException("EventListener must be set before Start");
            }
            BeginAccept();
        }

        public void Stop()
        {
            _bStop = true;
            EventListener = null;
            NamedPipeServerStream waiting = _waiting;
            _waiting = null;
            if (waiting != null)
            {
                waiting.Dispose();
            }
        }

        private void BeginAccept()
        {
            NamedPipeServerStream server = NamedPipe.CreateServerStream(_pipeName);
            _waiting = server;
            server.BeginWaitForConnection(OnAcceptCompleted, server);
        }

        /// <summary>
        /// Waits for the next client; a failure to do so is reported, not thrown.
        /// </summary>
        private void AcceptNext()
        {
            try
            {
                BeginAccept();
            }
            catch (Exception error)
            {
                RaiseError(error);
            }
        }

        private void OnAcceptCompleted(IAsyncResult ar)
        {
            NamedPipeServerStream server = (NamedPipeServerStream)ar.AsyncState;
            try
            {
                server.EndWaitForConnection(ar);
            }
            catch (Exception error)
            {
                server.Dispose();
                if (!_bStop)
                {
                    RaiseError(error);
                    AcceptNext();
                }
                return;
            }

            if (_bStop)
            {
                server.Dispose();
                return;
            }
            AcceptNext();
            IStreamAccepterEventListener listener = EventListener;
            if (listener != null)
            {
                listener.OnStreamAccepted(this, new NamedPipe(_pipeName, server));
            }
            else
            {
                server.Dispose();
            }
        }

        private void RaiseError(Exception error)
        {
            IStreamAccepterEventListener listener = EventListener;
            if (listener != null)
            {
                listener.OnError(this, error);
            }
        }
    }
}

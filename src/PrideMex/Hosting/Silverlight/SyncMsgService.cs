/*
 * Keeps one process-wide registry of named-pipe sync channels, split into server and client tables
 * so the same id can be registered once on each side. Subscribe creates a SyncMsgChannel that
 * starts connecting its pipe immediately. Messages sent before the connection completes are
 * queued, and OnPipeConnected opens the gate that writes them. Each arriving pipe message is
 * copied into a byte array and passed to the handler given at subscription, until the channel is
 * unsubscribed or the service is disposed. Every table access is locked on that table.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using Talrotro.Messaging;
using PrideMex.Util;
using PrideMex.Util.Deployment;
using Talrotro.Util;

namespace PrideMex.Hosting.Silverlight
{
    /// <summary>
    /// After Dispose, Subscribe, Unsubscribe and Find throw ObjectDisposedException.
    /// </summary>
    internal sealed class SyncMsgService : IDisposable
    {
        private bool _disposed;
        private readonly Dictionary<string, SyncMsgChannel> _servers = new Dictionary<string,SyncMsgChannel>();
        private readonly Dictionary<string, SyncMsgChannel> _clients = new Dictionary<string,SyncMsgChannel>();

        /// <summary>
        /// The shared instance through which SyncMsgServiceProxy subscribes, finds and unsubscribes
        /// channels.
        /// </summary>
        public static SyncMsgService Instance = new SyncMsgService();
        
        /// <summary>
        /// A second Subscribe for the same id and side throws InvalidOperationException. The
        /// channel is built inside the lock, so the check and the insert happen as one step.
        /// </summary>
        public ISyncMsgChannel Subscribe(string syncChannelId, bool isSyncServer, SyncMsgHandler msgHandler)
        {
            if (_disposed) { throw new ObjectDisposedException(ToString()); }

            var table = isSyncServer ? _servers : _clients;
            lock (table)
            {
                if (table.ContainsKey(syncChannelId))
                {
                    throw new InvalidOperationException(string.Format("'{0}' is already subscribed", syncChannelId));
                }
                var channel = new SyncMsgChannel(syncChannelId, isSyncServer, msgHandler);
                table.Add(syncChannelId, channel);
                return channel;
            }
        }

        /// <summary>
        /// Unknown ids are ignored. The channel is removed under the lock but disposed after the
        /// lock is released, so closing the pipe does not hold up other table users.
        /// </summary>
        public void Unsubscribe(string syncChannelId, bool isSyncServer)
        {
            if (_disposed) { throw new ObjectDisposedException(ToString()); }

            var table = (isSyncServer) ? _servers : _clients;
            SyncMsgChannel channel = null;
            lock (table)
            {
                if (table.TryGetValue(syncChannelId, out channel))
                {
                    table.Remove(syncChannelId);
                }
            }

            if (null != channel)
            {
                channel.Dispose();
            }
        }

        /// <summary>
        /// Returns null when nothing is registered for that id and side.
        /// </summary>
        public ISyncMsgChannel Find(string syncChannelId, bool isSyncServer)
        {
            if (_disposed) { throw new ObjectDisposedException(ToString()); }

            var table = (isSyncServer) ? _servers : _clients;
            SyncMsgChannel channel = null;
            lock (table)
            {
                table.TryGetValue(syncChannelId, out channel);
            }
            return channel;
        }

        /// <summary>
        /// Only the first call disposes channels; later calls return immediately.
        /// </summary>
        public void Dispose()
        {
            if (_disposed) { return; }
            _disposed = true;

            ClearTable(_servers);
            ClearTable(_clients);
        }

        private void ClearTable(Dictionary<string, SyncMsgChannel> table)
        {
            lock (table)
            {
                foreach (var channel in table.Values)
                {
                    channel.Dispose();
                }
                table.Clear();
            }
        }

        /// <summary>
        /// One endpoint of a message-mode named pipe whose name is the channel id; isSyncServer
        /// picks which end of the pipe this channel opens.
        /// </summary>
        private class SyncMsgChannel : ISyncMsgChannel, IDisposable
        {
            private readonly IConnection _connection;
            private readonly ConnectionEventListener _connectionEventListener;
            private SyncMsgHandler _msgHandler;
            private bool _disposed;

            /// <summary>
            /// Holds outgoing messages until the pipe has connected.
            /// </summary>
            private readonly GatedQueue<OutMsgStream> _outQueue = new GatedQueue<OutMsgStream>();


            public SyncMsgChannel(string syncChannelId, bool isSyncServer, SyncMsgHandler msgHandler)
            {
                _connectionEventListener = new ConnectionEventListener(this);

                SyncChannelId = syncChannelId;
                IsSyncServer = isSyncServer;
                _msgHandler = msgHandler;

                var pipe = new NamedPipe(syncChannelId, isSyncServer, PipeDataMode.Message);
                _connection = new Connection(pipe);
                _connection.EventListener = _connectionEventListener;
                _connection.StatusEventListener = _connectionEventListener;
                // Connecting starts in the constructor, and SendSyncMsg can be used right away
                // because it only enqueues.
                _connection.BeginConnect(true, new AsyncCallback(OnPipeConnected), null);
            }

            public string SyncChannelId
            {
                get;
                private set;
            }

            public bool IsSyncServer
            {
                get;
                private set;
            }

            public bool IsConnected
            {
                get { return _connection.IsConnected; }
            }

            /// <summary>
            /// Wraps the payload in a stream from the connection and queues it; the actual write
            /// happens in the delegate that OnPipeConnected hands to the gate.
            /// </summary>
            public void SendSyncMsg(byte[] payload)
            {
                if (_disposed) { throw new ObjectDisposedException(ToString()); }

                OutMsgStream msg = _connection.AllocateOutMsgStream();
                msg.AppendBytesNoCopy(payload, 0, payload.Length);
                _outQueue.Enqueue(msg);
            }

            /// <summary>
            /// Clearing the handler makes the listener drop any message it reads from now on; after
            /// that, the pipe is closed.
            /// </summary>
            public void Dispose()
            {
                if (_disposed) { return; }
                _disposed = true;

                _msgHandler = null;
                _connection.Dispose();
            }

            /// <summary>
            /// If EndConnect throws, a warning is traced and OpenGate is never called, so queued
            /// messages and later ones are not written.
            /// </summary>
            private void OnPipeConnected(IAsyncResult ar)
            {
                try
                {
                    _connection.EndConnect(ar);
                    _outQueue.OpenGate(delegate(OutMsgStream msg)
                    {
                        using (msg)
                        {
                            _connection.WriteAsync(msg);
                        }
                    });
                }
                catch (Exception ex)
                {
                    Trace.TraceWarning(ex.ToString());
                }
            }

            /// <summary>
            /// A separate listener object that keeps a reference to its channel, so the
            /// connection's callbacks can reach the channel's private handler.
            /// </summary>
            private class ConnectionEventListener : IConnectionEventListener, IConnectionStatusEventListener
            {
                private readonly SyncMsgChannel _me;
                public ConnectionEventListener(SyncMsgChannel me)
                {
                    _me = me;
                }

                public void OnMsgStreamArrived(IConnection sender, MsgStreamArrivedEventArgs e)
                {
                    try
                    {
                        using (InMsgStream msg = e.MsgStream)
                        {
                            // The handler is read once into a local, so a concurrent Dispose
                            // cannot null it between the check and the call.
                            SyncMsgHandler handler = _me._msgHandler;
                            if (null != handler)
                            {
                                // The payload is everything from the current position to the end:
                                // MsgLen 40 at Position 0 gives 40 bytes.
                                int len = msg.MsgLen - msg.Position;
                                byte[] payload = new byte[len];
                                msg.ReadBytes(payload, 0, len);
                                handler(_me, payload);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Exceptions from the handler are traced here and do not reach the
                        // connection.
                        Trace.TraceWarning(ex.ToString());
                    }
                }

                public void OnError(IConnection sender, Exception error)
                {
                    Trace.TraceWarning(error.ToString());
                }
            }
        }
    }
}

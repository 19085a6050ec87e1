using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Talrotro.Util;

namespace Talrotro.Messaging
{
    /// <summary>
    /// Buffers read from a stream, in the order they were read, and the dispatcher lock token of
    /// the callback that hands them on.
    /// </summary>
    public class DataArrivedEventArgs : CallbackArgs
    {
        public DataArrivedEventArgs(Queue<IBuffer> buffers, ILockReleaseToken dispatcherLockReleaseToken)
        {
            Buffers = buffers;
            DispatcherLockReleaseToken = dispatcherLockReleaseToken;
        }

        public Queue<IBuffer> Buffers { get; private set; }
    }

    public interface IRawConnectionEventListener
    {
        void OnError(RawConnection sender, Exception error);
        void OnDataArrived(RawConnection sender, DataArrivedEventArgs arg);
    }

    /// <summary>
    /// Reads a stream into pooled buffers with several reads outstanding, and hands the buffers on
    /// in read order, one at a time, from a dispatcher callback. A failed read, or the peer closing
    /// the stream, is reported once through OnError and ends reading.
    /// </summary>
    public class RawConnection : IDisposable
    {
        private class PendingRead
        {
            public IBuffer Buffer;
            public CallbackWorkItem WorkItem;
            public int BytesRead;
            public Exception Error;
        }

        private readonly IStream _stream;
        private readonly bool _ownStream;
        private readonly int _maxOutstandingReads;
        private readonly ThreadNeutralDispatcher _dispatcher = new ThreadNeutralDispatcher(true);
        private readonly EventHandler<CallbackArgs> _readDispatchedCallback;
        private readonly object _syncRead = new object();
        private int _errorRaised;
        private volatile bool _disposed;

        public RawConnection(IStream stream, bool ownStream, int maxOutstandingReads)
        {
            _stream = stream;
            _ownStream = ownStream;
            _maxOutstandingReads = Math.Max(1, maxOutstandingReads);
            _readDispatchedCallback = OnReadDispatched;
        }

        public RawConnection(ConnectionInfo connInfo, int maxOutstandingReads)
            : this(StreamFactory.CreateStream(connInfo), true, maxOutstandingReads)
        {
        }

        public IRawConnectionEventListener EventListener { private get; set; }

        public IStream Stream
        {
            get { return _stream; }
        }

        public string Name
        {
            get { return _stream.Name; }
        }

        /// <summary>
        /// Starts reading; the stream must be open.
        /// </summary>
        public void Start()
        {
            for (int i = 0; i < _maxOutstandingReads; i++)
            {
                PostRead();
            }
        }

        public IAsyncResult BeginWrite(IBuffer buf, AsyncCallback callback, object state)
        {
            return _stream.BeginWrite(buf.buf, buf.offset, buf.data_size, callback, state);
        }

        public void EndWrite(IAsyncResult ar)
        {
            _stream.EndWrite(ar);
        }

        public static void ReleaseBuffers(Queue<IBuffer> buffers)
        {
            while (buffers.Count > 0)
            {
                buffers.Dequeue().Release();
            }
        }

        public void Dispose()
        {
            if (_disposed)
            {
                return;
            }
            _disposed = true;
            EventListener = null;
            if (_ownStream)
            {
                _stream.Close();
            }
            _dispatcher.Dispose();
        }

        /// <summary>
        /// The work item is queued before the read starts, so reads are handed on in the order they
        /// were started, whichever completes first.
        /// </summary>
        private void PostRead()
        {
            lock (_syncRead)
            {
                if (_disposed || _errorRaised != 0)
                {
                    return;
                }
                PendingRead read = new PendingRead { Buffer = BufferPool.Get() };
                read.WorkItem = new CallbackWorkItem
                {
                    Sender = this,
                    Callback = _readDispatchedCallback,
                    UserState = read,
                    IsReady = false
                };
                _dispatcher.EnqueueCallback(read.WorkItem);
                try
                {
                    _stream.BeginRead(read.Buffer.buf, read.Buffer.offset, read.Buffer.size, OnReadCompleted, read);
                }
                catch (Exception e)
                {
                    read.Error = e;
                    read.WorkItem.IsReady = true;
                    _dispatcher.DispatchAsync();
                }
            }
        }

        private void OnReadCompleted(IAsyncResult ar)
        {
            PendingRead read = (PendingRead)ar.AsyncState;
            try
            {
                read.BytesRead = _stream.EndRead(ar);
            }
            catch (Exception e)
            {
                read.Error = e;
            }
            read.WorkItem.IsReady = true;
            _dispatcher.Dispatch();
        }

        private void OnReadDispatched(object sender, CallbackArgs args)
        {
            PendingRead read = (PendingRead)args.UserState;
            if (read.Error != null || read.BytesRead <= 0)
            {
                read.Buffer.Release();
                RaiseError(read.Error ?? new EndOfStreamException(Name + " closed by the peer"));
                return;
            }

            read.Buffer.data_size = read.BytesRead;
            PostRead();

            Queue<IBuffer> buffers = new Queue<IBuffer>();
            buffers.Enqueue(read.Buffer);
            IRawConnectionEventListener listener = EventListener;
            if (listener == null)
            {
                ReleaseBuffers(buffers);
                return;
            }
            listener.OnDataArrived(this, new DataArrivedEventArgs(buffers, args.DispatcherLockReleaseToken));
        }

        private void RaiseError(Exception error)
        {
            if (Interlocked.Exchange(ref _errorRaised, 1) != 0)
            {
                return;
            }
            IRawConnectionEventListener listener = EventListener;
            if (listener != null)
            {
                listener.OnError(this, error);
            }
        }
    }
}

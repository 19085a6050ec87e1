/*
 * Turns incoming raw buffers into framed messages and sends outgoing message buffers. Each
 * incoming frame is a 4-byte little-endian body length, then the body, then the 4-byte
 * MSG_TAIL_PATTERN. Buffers from RawConnection reach the nested listener and are appended to
 * _rbufList. TryCreateMsgStream parses them into InMsgStream objects, which are queued in
 * _msgQueue and passed to a ThreadNeutralDispatcher that calls EventListener.OnMsgStreamArrived.
 * Incomplete data is held and timed, and DropBadBuffers trims it; _startIdx carries the read
 * position inside the first pending buffer between calls. ConnectionAccepter wraps each accepted
 * stream in a new Connection for its listener.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using Talrotro.Util;

namespace Talrotro.Messaging
{
    /// <summary>
    /// Connection defines semi-duplex message based connection.
    /// In this version, writes are thread-safe but reads are assumed to occur in a single thread.
    /// </summary>
    public class Connection : RefCountedDisposable, IConnection
    {
        /// <summary>
        /// Nested listener that RawConnection calls with errors and arriving data; it holds a back
        /// reference to the owning Connection and uses its private state directly.
        /// </summary>
        private class RawConnectionEventListener : IRawConnectionEventListener
        {
            private readonly Connection _me;

            public RawConnectionEventListener(Connection me)
            {
                _me = me;
            }

            public void OnError(RawConnection sender, Exception error)
            {
                // AddRef pins the connection while the handler runs; a result of 1 or less makes
                // the handler return at once without touching the connection.
                if (_me.AddRef() <= 1)
                    return;
                try
                {
                    // Exceptions from the status listener are caught and traced, so a failing
                    // listener cannot prevent the endpoint reset below.
                    try
                    {
                        // Call the Error listener if exists
                        IConnectionStatusEventListener statusListener = _me.StatusEventListener;
                        if (statusListener != null)
                            statusListener.OnError(_me, error);
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLine(String.Format("Error on raising OnError : {0}", ex.ToString()));
                    }

                    // After a raw error every endpoint is marked Disconnected and the channels are
                    // reset, whether or not a status listener is set.
                    _me._channelMultiplexer.SetStatusOnAllEndPoints(EndPointStatus.Disconnected);
                    _me._channelMultiplexer.ResetChannels();
                }
                finally
                {
                    // Balances the AddRef above on both normal exit and exception.
                    _me.Release();
                }
            }

            public void OnDataArrived(RawConnection sender, DataArrivedEventArgs arg)
            {
                // When the gate fails, the arriving buffers are handed back through
                // RawConnection.ReleaseBuffers instead of being appended to _rbufList.
                if (_me.AddRef() <= 1)
                {
                    RawConnection.ReleaseBuffers(arg.Buffers);
                    return;
                }
                try
                {
                    Queue<IBuffer> buffers = arg.Buffers;
                    // Drains the event's queue into _rbufList in arrival order; from then on these
                    // buffers are released by parsing, DropBadBuffers or CleanupQueues.
                    while (buffers.Count > 0)
                    {
                        IBuffer buf = arg.Buffers.Dequeue();
                        _me._rbufList.Add(buf);
                    }
                    // Parsing and queuing run on this raw-event thread; the dispatcher lock token
                    // is passed on so ProcessMsgQueue can release it.
                    _me.ProcessRBufList(arg.DispatcherLockReleaseToken);
                }
                finally
                {
                    _me.Release();
                }
            }
        }

        /// <summary>
        /// Thrown by TryCreateMsgStream for framing that cannot form a valid message.
        /// ProcessRBufList then either drops buffers or, with TreatBadMsgAsFatal, closes the stream
        /// and rethrows.
        /// </summary>
        public class BadMsgFormatException : ApplicationException
        {
            public BadMsgFormatException(string message) : base(message)
            {
            }
        }

        /// <summary>
        /// These three values are passed in this order to the DispatcherPerformanceMonitor.Config
        /// held in s_dispatcherAlertConfig.
        /// </summary>
        private const int QUEUE_DEPTH_WATERMARK = 20;
        private const int DELAY_MS_WATERMARK = 200;
        private const int ALERT_THROTTLE_MS = 2000;
        /// <summary>
        /// Default read limit for constructors that take no maxOutstandingReads.
        /// </summary>
        private const int MAX_OUTSTANDING_READS = 3;
        /// <summary>
        /// Starting value of TimeoutBadMsgSeconds: how long an incomplete message may wait before
        /// DropBadBuffers is tried.
        /// </summary>
        private const int TIMEOUT_BADMSG_SECONDS = 30;
        /// <summary>
        /// Last four bytes of every framed message, compared after little-endian reassembly;
        /// DropBadBuffers also searches buffer ends for it.
        /// </summary>
        private const int MSG_TAIL_PATTERN = 0x55555555;

        /// <summary>
        /// Public, static and not readonly, so replacing it affects only connections constructed
        /// afterwards; each constructor builds its own monitor from it.
        /// </summary>
        public static DispatcherPerformanceMonitor.Config s_dispatcherAlertConfig = new DispatcherPerformanceMonitor.Config
        (
            QUEUE_DEPTH_WATERMARK,
            DELAY_MS_WATERMARK,
            ALERT_THROTTLE_MS
        );

        private readonly RawConnection _rawConnection;
        private readonly RawConnectionEventListener _rawConnectionEventListener;
        internal readonly DispatcherPerformanceMonitor _dispatcherMonitor;
        private readonly ThreadNeutralDispatcher _cbDispatcher;
        private readonly EventHandler<CallbackArgs> _dispatchMsgArrivedCallback;
        private bool _autoStart;
        private bool _treatBadMsgAsFatal;
        /// <summary>
        /// Pending received buffers in arrival order; only the first may be partly consumed, as
        /// recorded by _startIdx.
        /// </summary>
        private readonly List<IBuffer> _rbufList = new List<IBuffer>();
        /// <summary>
        /// Complete parsed messages not yet handed to the dispatcher.
        /// </summary>
        private readonly Queue<InMsgStream> _msgQueue = new Queue<InMsgStream>();
        /// <summary>
        /// Absolute index into _rbufList[0].buf where unparsed data begins; -1 means start at that
        /// buffer's own offset.
        /// </summary>
        private int _startIdx = -1;
        /// <summary>
        /// Serializes BeginWrite so the buffers of one message are issued without another writer's
        /// buffers in between.
        /// </summary>
        private readonly object _lockWriteMsg = new object();
        private readonly ChannelMultiplexer _channelMultiplexer = new ChannelMultiplexer();
        private int _timeoutBadMsgSeconds = TIMEOUT_BADMSG_SECONDS;
        /// <summary>
        /// DateTime.MaxValue means no incomplete message is being timed; any other value is when
        /// the current incomplete message was first seen.
        /// </summary>
        private DateTime _currMsgStartTime = DateTime.MaxValue;

        /*!
         * \brief Create a connection whose stream is ready.
         * \param stream an established message stream
         */
        public Connection(IStream stream)
            : this(stream, true, MAX_OUTSTANDING_READS)
        {
        }

        /*!
         * \brief Create a connection whose stream is ready.
         * \param stream an established message stream
         * \param ownStream true if to own the stream
         * \param maxOutstandingReads maximum simultaneous outstanding asynchronous reads
         */
        public Connection(IStream stream, bool ownStream, int maxOutstandingReads)
        {
            // The monitor is created and subscribed before the dispatcher, so the dispatcher
            // receives an already-wired monitor.
            _dispatcherMonitor = new DispatcherPerformanceMonitor(s_dispatcherAlertConfig);
            _dispatcherMonitor.QueueDepthAlert += OnDispatcherQueueDepthAlert;
            _dispatcherMonitor.DelayAlert += OnDispatcherDelayAlert;
            _cbDispatcher = new ThreadNeutralDispatcher(false, _dispatcherMonitor);
            // Cached delegate, so every dispatched work item reuses one instance.
            _dispatchMsgArrivedCallback = DispatchMsgArrivedCallback;
            _rawConnection = new RawConnection(stream, ownStream, maxOutstandingReads);
            _rawConnectionEventListener = new RawConnectionEventListener(this);
            // The listener is attached during construction, before Start can begin reading.
            _rawConnection.EventListener = _rawConnectionEventListener;
            // Registers this connection with the multiplexer that CreateChannel, RemoveChannel and
            // the endpoint status changes use.
            _channelMultiplexer.Bind(this);
        }
        /*!
        * \brief Create a disconnected connection
        * \param connInfo information about server connection parameters
        */
        public Connection(ConnectionInfo connInfo)
            : this(connInfo, MAX_OUTSTANDING_READS)
        {
        }
        /*!
         * \brief Create a disconnected connection
         * \param connInfo information about server connection parameters
         * \param maxOutstandingReads maximum simultaneous outstanding asynchronous reads
         */
        public Connection(ConnectionInfo connInfo, int maxOutstandingReads)
        {
            // Same wiring as the stream constructor, but RawConnection receives connInfo and the
            // stream is opened later by Connect or BeginConnect.
            _dispatcherMonitor = new DispatcherPerformanceMonitor(s_dispatcherAlertConfig);
            _dispatcherMonitor.QueueDepthAlert += OnDispatcherQueueDepthAlert;
            _dispatcherMonitor.DelayAlert += OnDispatcherDelayAlert;
            _cbDispatcher = new ThreadNeutralDispatcher(false, _dispatcherMonitor);
            _dispatchMsgArrivedCallback = DispatchMsgArrivedCallback;
            _rawConnection = new RawConnection(connInfo, maxOutstandingReads);
            _rawConnectionEventListener = new RawConnectionEventListener(this);
            _rawConnection.EventListener = _rawConnectionEventListener;
            _channelMultiplexer.Bind(this);
        }

        /// <summary>
        /// Readable only inside the class; Start refuses to run while it is null, and
        /// ImmediateDispose clears it.
        /// </summary>
        public IConnectionEventListener EventListener
        {
            private get;
            set;
        }

        /// <summary>
        /// Optional; only the raw-error path reads it, and ImmediateDispose clears it.
        /// </summary>
        public IConnectionStatusEventListener StatusEventListener
        {
            private get;
            set;
        }

        public IStream Stream
        {
            get
            {
                return _rawConnection.Stream;
            }
        }

        public string Name
        {
            get
            {
                return _rawConnection.Name;
            }
        }

        public bool IsConnected
        {
            get
            {
                // Reports the stream's own open state, so it turns false after a fatal bad message
                // closes the stream, even before disposal.
                return Stream.IsOpen;
            }
        }

        public int ChannelCount
        {
            get
            {
                return _channelMultiplexer.ChannelCount;
            }
        }

        /// <summary>
        /// When true, a malformed message closes the stream and the exception propagates out of
        /// data processing instead of buffers being dropped.
        /// </summary>
        public bool TreatBadMsgAsFatal
        {
            get
            {
                return _treatBadMsgAsFatal;
            }
            set
            {
                _treatBadMsgAsFatal = value;
            }
        }

        public int TimeoutBadMsgSeconds
        {
            get
            {
                return _timeoutBadMsgSeconds;
            }
            set
            {
                // Values below one are rejected; for example, 0 throws ArgumentException.
                if (value < 1)
                    throw new ArgumentException();
                _timeoutBadMsgSeconds = value;
            }
        }

        public IChannel GetPassthroughChannel()
        {
            return _channelMultiplexer.GetPassthroughChannel();
        }

        public IChannel CreateChannel(string name)
        {
            return _channelMultiplexer.CreateChannel(name);
        }

        public int RemoveChannel(IChannel channel)
        {
            return _channelMultiplexer.RemoveChannel(channel);
        }

        /// <summary>
        /// Synchronous connect: opens the stream, marks all endpoints Connected, then starts
        /// reading if autoStart is true, which needs EventListener to be set.
        /// </summary>
        public void Connect(bool autoStart)
        {
            CheckDisposed();
            Stream.Open();
            SetStatusOnAllEndPoints(EndPointStatus.Connected);
            if (autoStart)
                Start();
        }

        public System.IAsyncResult BeginConnect(bool autoStart, System.AsyncCallback callback, object state)
        {
            CheckDisposed();
            // autoStart is kept in a field for EndConnect, so overlapping BeginConnect calls share
            // it and the last value stored is used.
            _autoStart = autoStart;
            return Stream.BeginOpen(callback, state);
        }

        public IAsyncResult BeginConnect(bool autoStart, AsyncCallback callback, object state, int timeoutMilliseconds)
        {
            CheckDisposed();
            _autoStart = autoStart;
            return Stream.BeginOpen(callback, state, timeoutMilliseconds);
        }

        /// <summary>
        /// Pairs with a BeginConnect on this instance: completes the open, marks endpoints
        /// Connected and starts reading if the stored flag asks for it.
        /// </summary>
        public void EndConnect(System.IAsyncResult ar)
        {
            Stream.EndOpen(ar);
            SetStatusOnAllEndPoints(EndPointStatus.Connected);
            if (_autoStart)
                Start();
        }

        /*!
         * \brief start listening to incoming messages
         */
        public void Start()
        {
            // Reading never begins without a listener to receive the messages.
            if (EventListener == null)
                throw new InvalidOperationException("EventListener must be set before Start");
            _rawConnection.Start();
        }

        /*!
         * \brief stop sending/receiving messages
         */
        public void Stop()
        {
            // Stop is the same as Dispose; there is no separate pause.
            Dispose();
        }

        public void Write(OutMsgStream msg)
        {
            CheckDisposed();
            // Blocks in EndWrite until the write started by BeginWrite completes.
            IAsyncResult ar = BeginWrite(msg, null, null);
            EndWrite(ar);
        }

        public void WriteAsync(OutMsgStream msg)
        {
            CheckDisposed();
            // The extra reference keeps the message alive until WriteCallback releases it. If
            // BeginWrite throws synchronously, the reference is dropped here instead, so the
            // message is released once either way.
            msg.AddRef();
            try
            {
                BeginWrite(msg, WriteCallback, msg);
            }
            catch
            {
                msg.Release();
                throw;
            }
        }

        public IAsyncResult BeginWrite(OutMsgStream msg, AsyncCallback callback, object state)
        {
            CheckDisposed();
            // An unfinished message is finished here, so callers may skip Finish; a message with
            // no buffers is rejected.
            if (!msg._finished)
                msg.Finish();
            int bufCount = msg._bufList.Count;
            if (bufCount == 0)
                throw new InvalidOperationException("msg is empty.");
            if (bufCount == 1)
            {
                IBuffer buf = msg._bufList[0];
                // A single buffer is written directly and its raw async result returned, so
                // EndWrite passes that result straight to RawConnection.
                lock (_lockWriteMsg)
                    return _rawConnection.BeginWrite(buf, callback, state);
            }
            else
            {
                // With several buffers, each child write reports to the composite, which carries
                // the caller's callback and state; the children carry null state.
                CompositeAsyncResult compResult = new CompositeAsyncResult(callback, state);
                List<IAsyncResult> childResults = new List<IAsyncResult>();
                List<IBuffer> bufList = msg._bufList;
                // Lock here so all buffers are not intervened by other threads
                lock (_lockWriteMsg)
                {
                    foreach (IBuffer buf in bufList)
                    {
                        IAsyncResult ar = _rawConnection.BeginWrite(buf, compResult.ChildCompleteCallback, null);
                        childResults.Add(ar);
                    }
                }
                // Child results are registered after the lock is left, together with
                // RawConnection.EndWrite as the way to end each child.
                compResult.SetChildAsyncResults(childResults, _rawConnection.EndWrite);
                return compResult;
            }
        }

        public void EndWrite(IAsyncResult ar)
        {
            // BeginWrite returns a CompositeAsyncResult for multi-buffer messages and a raw result
            // for single-buffer ones; the runtime type picks which End is used.
            CompositeAsyncResult compResult = ar as CompositeAsyncResult;
            if (compResult != null)
            {
                compResult.End();
                return;
            }
            _rawConnection.EndWrite(ar);
        }

        public OutMsgStream AllocateOutMsgStream()
        {
            return new OutMsgStream();
        }

        /*! 
         * \brief Close Raw connection, reset status on all channels
         * (tear down operation)
        */
        protected override void ImmediateDispose()
        {
            // Listeners are cleared first, so callbacks arriving during or after teardown find no
            // listener; then the raw connection is closed and the channels are reset.
            EventListener = null;
            StatusEventListener = null;
            _rawConnection.Dispose();
            _channelMultiplexer.ResetChannels();
        }

        /*! 
         * \brief Clean remaining data
         * (final cleanup operation)
         */
        protected override void FinalDispose()
        {
            // Pending buffers and undispatched messages are released before the dispatcher itself
            // is disposed.
            CleanupQueues();
            _cbDispatcher.Dispose();
        }

        // Cleanup undispatched arriving messages and their associated buffers
        private void CleanupQueues()
        {
            // Each pending buffer and queued message drops the reference this connection holds,
            // and both collections are emptied, so a second call does nothing.
            foreach (IBuffer buf in _rbufList)
            {
                buf.Release();
            }
            _rbufList.Clear();

            foreach (InMsgStream msg in _msgQueue)
            {
                msg.Release();
            }
            _msgQueue.Clear();
        }

        /// <summary>
        /// Repeatedly carves complete messages off the front of _rbufList, then dispatches them.
        /// The loop ends when the buffers are used up, when the rest is an incomplete message still
        /// within its timeout, or when a drop attempt removes nothing. ProcessMsgQueue then runs
        /// unless an exception escapes.
        /// </summary>
        private void ProcessRBufList(ILockReleaseToken releaseToken)
        {
            while (_rbufList.Count > 0)
            {
                try
                {
                    // Try to create msg from rbufList.
                    // If there remain some unhandled data in the first buffer '_startIdx' points to it, otherwise '-1'.
                    InMsgStream msg = TryCreateMsgStream(_rbufList, _startIdx < 0 ? _rbufList[0].offset : _startIdx);
                    if (msg != null)
                    {
                        // Reset start time of the candidate message
                        _currMsgStartTime = DateTime.MaxValue;

                        // complete buffer - go on to dispatch;
                        _msgQueue.Enqueue(msg);

                        // Dispose full used buffers, calc start index of remains
                        int bufNum = msg._bufList.Length;
                        // Example: a 20-byte buffer at offset 0 holding a message with a 4-byte
                        // body gives endIdx 11. That is not the buffer's last byte, 19, so the
                        // buffer stays and _startIdx becomes 12 for the next message.
                        IBuffer lastBuf = msg._bufList[bufNum - 1];
                        // Every spanned buffer except the last is fully consumed and is released
                        // from the front of _rbufList; only the last can hold the start of the
                        // next message.
                        for (int i = 0; i < bufNum; i++)
                        {
                            if (i == bufNum - 1)
                            {
                                // handle last one
                                if (msg._endIdx == (lastBuf.offset + lastBuf.data_size - 1))
                                {
                                    _rbufList[0].Release();
                                    _rbufList.RemoveAt(0);
                                    _startIdx = -1;
                                }
                                else
                                {
                                    _startIdx = msg._endIdx + 1;
                                }
                            }
                            else
                            {
                                _rbufList[0].Release();
                                _rbufList.RemoveAt(0);
                            }
                        }
                    }
                    else
                    {
                        // Verify if current message candidate is timed out
                        if (_currMsgStartTime == DateTime.MaxValue)
                        {
                            // Start timing current message candidate
                            _currMsgStartTime = DateTime.Now;
                            // The first time an incomplete message is seen, the clock starts and
                            // parsing waits for more data. The timeout is checked only when later
                            // data arrives, since this method runs only from OnDataArrived.
                            break;
                        }

                        // Once the candidate has waited longer than TimeoutBadMsgSeconds, buffers
                        // up to a recognisable boundary are dropped and parsing retries. The start
                        // time is not reset here, so a still-incomplete remainder is judged
                        // against the same clock.
                        TimeSpan ts = DateTime.Now - _currMsgStartTime;
                        if (ts.TotalSeconds > this.TimeoutBadMsgSeconds)
                        {
                            // Current message candidate timed out -> discard current buffers
                            int bufDiscarded = DropBadBuffers(_rbufList);
                            // If no message tail can be found, nothing is dropped; breaking out
                            // avoids spinning on the same data.
                            if (bufDiscarded == 0)
                                break;

                            _startIdx = -1;
                            Trace.WriteLine(String.Format("{0} - {1} buffer dropped because of timed out in {2} sec (limit is {3} sec)",
                                                    Name, bufDiscarded, ts.TotalSeconds, this.TimeoutBadMsgSeconds));
                        }
                        else
                        {
                            break;
                        }
                    }
                }
                catch (BadMsgFormatException ex)
                {
                    // In fatal mode the stream is closed and the exception rethrown, so
                    // ProcessMsgQueue is skipped for this call and already-parsed messages stay in
                    // _msgQueue.
                    if (TreatBadMsgAsFatal)
                    {
                        if (Stream.IsOpen)
                        {
                            Trace.WriteLine(String.Format("{0} - close connection because of {1}",
                                Name, ex.ToString()));
                            Stream.Close();
                        }
                        throw;
                    }

                    // Otherwise the same boundary search as the timeout path trims the front. Zero
                    // dropped buffers ends the loop; a successful drop resets _startIdx and
                    // parsing resumes.
                    int bufDropped = DropBadBuffers(_rbufList);
                    if (bufDropped == 0)
                        break;
                    _startIdx = -1;
                    Trace.WriteLine(String.Format("{0} - {1} buffer dropped because of {2}",
                        Name, bufDropped, ex.ToString()));
                }
            }
            ProcessMsgQueue(releaseToken);
        }

        /// <summary>
        /// Hands every queued message to the dispatcher as a work item carrying this connection and
        /// the message.
        /// </summary>
        private void ProcessMsgQueue(ILockReleaseToken releaseToken)
        {
            bool dispatchRequest = false;
            while (_msgQueue.Count > 0)
            {
                // Dispatch
                dispatchRequest = true;
                InMsgStream msg = _msgQueue.Dequeue();
                _cbDispatcher.EnqueueCallback(new CallbackWorkItem()
                {
                    Sender = this,
                    Callback = _dispatchMsgArrivedCallback,
                    UserState = msg
                });
            }
            // To defend against a race condition we acquired the dispatcher lock
            // prior to enqueueing our callbacks so that the dispatcher will wait
            // for us to finish dispatching.  Therefore we must now give up the
            // lock itself by releasing our lock token so that the dispatcher can
            // proceed to carry out our requests.
            if (dispatchRequest)
            {
                // When nothing was queued, this method leaves the token unreleased.
                releaseToken.Release();
                _cbDispatcher.Dispatch();
            }
        }

        /// <summary>
        /// Runs on the dispatcher and wraps the message with the dispatcher's lock token. The using
        /// block disposes the message when the listener returns or throws, and also when no
        /// listener is set.
        /// </summary>
        private void DispatchMsgArrivedCallback(object sender, CallbackArgs args)
        {
            MsgStreamArrivedEventArgs arg = new MsgStreamArrivedEventArgs((InMsgStream)args.UserState, args.DispatcherLockReleaseToken);
            using (arg.MsgStream)
            {
                // Read once into a local, so a concurrent clear by ImmediateDispose cannot make it
                // null between the check and the call.
                IConnectionEventListener listener = EventListener;
                if (listener != null)
                    listener.OnMsgStreamArrived(this, arg);
            }
        }

        // Try to create a complete MsgStream from a queue of raw buffers
        // On success, the completed input message stream is returned with rbufList unchanged.
        // If the message is not complete yet, null is returned.
        // Otherwise, BadMsgFormatException is thrown.
        internal static InMsgStream TryCreateMsgStream(List<IBuffer> rbufList, int startIdx)
        {
            // Example frame: length field 4, four body bytes and four tail bytes give dataSize 4
            // and a total size of dataSize + 8 = 12.
            int bodySize = 0;
            int dataSize = 0;
            int endIdx = -1;

            // tailBytes accumulates either the length field or the tail, little-endian, with byte
            // k shifted left by 8*k.
            int tailBytes = 0;
            int tailIdx = -1; // non-negative value indicates partial length or tail pattern was obtained

            // bufList collects every buffer visited and becomes the message's buffer list;
            // rbufList itself is not modified here.
            List<IBuffer> bufList = new List<IBuffer>();
            for (int i = 0; i < rbufList.Count; i++)
            {
                IBuffer buf = rbufList[i];
                bufList.Add(buf);
                byte[] rawData = buf.buf;
                // Only the first buffer starts at startIdx; later ones start at their own offset.
                // rawDataSize counts bytes from that point to the end of the buffer's data.
                int offset = (i == 0) ? startIdx : buf.offset;
                int rawDataSize = buf.offset + buf.data_size - offset;

                // dataSize 0 means the length field has not been fully read yet.
                if (dataSize == 0)
                {
                    if (i != 0)
                    {
                        if (!(tailIdx >= 0 && tailIdx < 4)) // previous buffer couldn't had left more than 3 bytes unchecked (at tail)
                        {
                            throw new BadMsgFormatException("Internal error");
                        }
                        // Need to read missing length data from current buffer
                        for (int k = tailIdx; k < 4; k++)
                        {
                            // Reads the remaining length bytes from this buffer. For example, if
                            // the previous buffer ended with 2 length bytes, tailIdx is 2, and
                            // bytes 2 and 3 come from here, advancing offset by 2.
                            int b = rawData[offset++];
                            tailBytes |= (b << (k * 8));
                            rawDataSize--;
                        }
                        dataSize = tailBytes;
                        tailIdx = -1;// Reset flag
                    }
                    else
                    {
                        // Initialize and check data size part
                        // The high data bytes most probably are contained in first buffer.
                        int tailbytesRead = (rawDataSize < 4) ? rawDataSize : 4;
                        // Reads up to four length bytes; with fewer available, the partial value
                        // stays in tailBytes and tailIdx records how many were read.
                        for (int k = 0; k < tailbytesRead; k++)
                        {
                            int b = rawData[offset + k];
                            tailBytes |= (b << (k * 8));
                        }
                        if (rawDataSize < 4)
                        {
                            // partial length found at the end of buffer, continue to next buffer
                            tailIdx = rawDataSize;
                            continue;
                        }

                        // A length field of 0 leaves dataSize 0, which matches neither body branch
                        // below and ends in BadMsgFormatException.
                        dataSize = tailBytes;

                        // Skip the data size part
                        offset += 4;
                        rawDataSize -= 4;
                    }
                }

                if (bodySize < dataSize)
                {
                    // Need more data
                    int dataMissing = dataSize - bodySize;
                    // A body that runs past this buffer only adds this buffer's bytes to bodySize,
                    // and parsing moves to the next buffer.
                    if (rawDataSize < dataMissing)
                    {
                        // The whole body wasn't found for now, get more
                        bodySize += rawDataSize;
                        continue;
                    }
                    // The whole msg body was found
                    bodySize = dataSize;

                    // skip the already parsed body part in the buffer
                    offset += dataMissing;
                    rawDataSize -= dataMissing;
                    // Initialize and validate tail pattern
                    tailBytes = 0;
                    // As with the length, a tail cut off by the buffer end is stored partially and
                    // finished in the next buffer by the branch below.
                    int tailbytesRead = (rawDataSize < 4) ? rawDataSize : 4;
                    for (int k = 0; k < tailbytesRead; k++)
                    {
                        int b = rawData[offset + k];
                        tailBytes |= (b << (k * 8));
                    }
                    if (rawDataSize < 4)
                    {
                        // partial tail found at the end of buffer, continue to next buffer
                        tailIdx = rawDataSize;
                        continue;
                    }
                    
                    if (tailBytes != MSG_TAIL_PATTERN)
                    {
                        throw new BadMsgFormatException("Invalid msg tail");
                    }

                    // found full message tail
                    endIdx = offset + 3;
                    break;
                }
                else if (bodySize == dataSize && tailIdx >= 0 && tailIdx < 4)
                {
                    // Need to read the rest of the expected tail
                    int k = tailIdx;
                    // Completes a tail split across buffers by reading bytes tailIdx through 3
                    // from this buffer; the bytes read earlier stay in tailBytes.
                    tailIdx = -1;
                    for (; k < 4; k++)
                    {
                        int b = rawData[offset++];
                        tailBytes |= (b << (k * 8));
                        rawDataSize--;
                    }
                    if (tailBytes != MSG_TAIL_PATTERN)
                    {
                        throw new BadMsgFormatException("Invalid msg tail");
                    }
                    // offset has moved past the tail, so the last tail byte is at offset - 1.
                    endIdx = offset - 1;
                    break;
                }
                else
                {
                    // Any other state is reported as bad format, including a zero length or
                    // reaching a new buffer with no partial field pending.
                    throw new BadMsgFormatException("Internal error");
                }
            }

            // Construct successfully completed inMsgStream
            if (endIdx >= 0)
                return new InMsgStream(bufList, startIdx, endIdx, dataSize + 8);
            // null means more data is needed; the caller keeps rbufList and retries when more
            // arrives.
            return null;
        }

        /// <summary>
        /// Finds the first buffer whose last four bytes equal the tail pattern. It then walks back
        /// for a buffer whose first four bytes equal the summed data_size up to that tail minus 8.
        /// Buffers before that head are released; with no head, everything through the tail buffer
        /// goes; with no tail, nothing goes. Returns the count removed.
        /// </summary>
        internal static int DropBadBuffers(List<IBuffer> rbufList)
        {
            int bufsDiscarded = 0;
            bool bodyTailFound = false;
            int bufWithBodyTail = -1;
            for (int i = 0; i < rbufList.Count; i++)
            {
                IBuffer buf = rbufList[i];
                // Buffers shorter than four bytes cannot hold a whole tail and are skipped.
                if (buf.data_size >= 4)
                {
                    int value = 0;
                    int tailIdx = buf.offset + buf.data_size - 4;
                    for (int j = 0; j < 4; j++)
                    {
                        int b = buf.buf[tailIdx + j];
                        value |= (b << (j * 8));
                    }
                    if (value == MSG_TAIL_PATTERN)
                    {
                        // found len4 tail
                        bodyTailFound = true;
                        bufWithBodyTail = i;
                        break;
                    }
                }
            }

            bool msgStartFound = false;
            int bufWithBodyHead = -1;
            if (bodyTailFound) // move ahead only if end of body was found
            {
                int bufFrom = bufWithBodyTail;
                int sizeSum = 0;
                // Example: buffers of 10, 6 and 12 bytes, with the tail ending the third. At i=2,
                // sizeSum is 12, so a first word of 4 marks it as the head, and buffers 0 and 1
                // are dropped.
                for (int i = bufFrom; i >= 0; i--)
                {
                    IBuffer buf = rbufList[i];
                    sizeSum += buf.data_size;
                    if (buf.data_size >= 4)
                    {
                        int value = 0;
                        int headIdx = buf.offset;
                        for (int j = 0; j < 4; j++)
                        {
                            int b = buf.buf[headIdx + j];
                            value |= (b << (j * 8));
                        }
                        if (value == sizeSum - 8)
                        {
                            // found body len4
                            msgStartFound = true;
                            bufWithBodyHead = i;
                            break;
                        }
                    }
                }
            }

            // Erase bufs only if msg body tail was found at least
            if (bodyTailFound)
            {
                // When the head is buffer 0, retireBufTo is -1 and nothing is dropped, so callers
                // stop rather than retry.
                int retireBufTo = (msgStartFound) ? bufWithBodyHead - 1 : bufWithBodyTail;
                for (int i = 0; i <= retireBufTo; i++)
                {
                    // Removal always takes the front element, matching the contiguous range 0
                    // through retireBufTo.
                    rbufList[0].Release();
                    rbufList.RemoveAt(0);
                    bufsDiscarded++;
                }
            }
            return bufsDiscarded;
        }

        private void WriteCallback(System.IAsyncResult ar)
        {
            // The state is the message that WriteAsync passed to BeginWrite.
            OutMsgStream msg = ((OutMsgStream)ar.AsyncState);
            try
            {
                EndWrite(ar);
            }
            catch (Exception ex)
            {
                // Failures of writes started by WriteAsync are only traced, since no caller waits
                // on them.
                Trace.WriteLine(String.Format("{0} - write msg failed{1}{2}", Name, Environment.NewLine, ex.ToString()));
            }
            finally
            {
                // Releases the reference taken in WriteAsync whether the write succeeded or
                // failed.
                msg.Release();
            }
        }

        private void OnDispatcherDelayAlert(object sender, DispatcherPerformanceMonitor.DelayAlertEventArgs e)
        {
            // Traces a warning in the WARN category that names this connection.
            Trace.WriteLine(
                String.Format(
                    "{0} - dispatcher delay ({1} ms) is above watermark ({2} ms)",
                    Name,
                    e.DelayMilliseconds,
                    e.DelayMillisecondsWatermark),
                "WARN");
        }

        private void OnDispatcherQueueDepthAlert(object sender, DispatcherPerformanceMonitor.QueueDepthAlertEventArgs e)
        {
            Trace.WriteLine(
                String.Format(
                    "{0} - dispatcher queue depth ({1}) is above watermark ({2})",
                    Name,
                    e.QueueDepth,
                    e.QueueDepthWatermark),
                "WARN");
        }

        /// <summary>
        /// Used by Connect and EndConnect after the stream opens.
        /// </summary>
        private void SetStatusOnAllEndPoints(EndPointStatus status)
        {
            _channelMultiplexer.SetStatusOnAllEndPoints(status);
        }
    }

    /*!
    * \brief Defines a connection accepter
    */
    public class ConnectionAccepter
    {
        /*!
         * \brief Create a stream accepter given connection info
         * \param connInfo connection information
         */
        public ConnectionAccepter(ConnectionInfo connInfo)
        {
            // The factory picks the stream accepter for connInfo; its listener is wired here, but
            // accepting begins only in Start.
            _streamAccepter = StreamAccepterFactory.CreateStreamAccepter(connInfo);
            _streamAccepterEventListener = new StreamAccepterEventListener(this);
            _streamAccepter.EventListener = _streamAccepterEventListener;
        }
        /*!
         * \brief Set the connection accepter event listener (required before Start)
         */
        public IConnectionAccepterEventListener EventListener
        {
            private get;
            set;
        }
        /*!
         * \brief Start accepting new connections
         * \throws InvalidOperationException thrown if EventListener isn't set
         */
        public void Start()
        {
            if (EventListener == null)
                throw new InvalidOperationException("EventListener must be set before Start");
            
            _streamAccepter.Start();
        }
        /*!
         * \brief Stop accepting new connections
         */
        public void Stop()
        {
            // The listener is cleared before stopping, so streams accepted or errors raised during
            // shutdown are ignored.
            EventListener = null;
            _streamAccepter.Stop();
        }

        private readonly IStreamAccepter _streamAccepter;

        #region nested classes
        private class StreamAccepterEventListener : IStreamAccepterEventListener
        {
            private ConnectionAccepter _me;

            public StreamAccepterEventListener(ConnectionAccepter me)
            {
                _me = me;
            }

            public void OnError(IStreamAccepter accepter, Exception error)
            {
                // Read once into a local, so a concurrent Stop cannot make it null between the
                // check and the call.
                IConnectionAccepterEventListener listener = _me.EventListener;
                if (listener != null)
                    listener.OnError(_me, error);

            }

            /// <summary>
            /// Each accepted stream is wrapped in a new Connection that owns the stream and uses
            /// the default read limit. When no listener is set, the stream is neither wrapped nor
            /// handed on.
            /// </summary>
            public void OnStreamAccepted(IStreamAccepter accepter, IStream stream)
            {
                IConnectionAccepterEventListener listener = _me.EventListener;
                if (listener != null)
                {
                    // The new connection is not started; the receiver has to set its EventListener
                    // and call Start before messages are read.
                    Connection conn = new Connection(stream);
                    listener.OnConnectionAccepted(_me, conn);
                }
            }
        }

        #endregion
        private readonly StreamAccepterEventListener _streamAccepterEventListener;
    }
}

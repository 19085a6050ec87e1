using System;
using System.Diagnostics;

namespace Talrotro.Messaging
{
    using SchemaElementIdType = System.Int32;
    using HandleType = System.Int32;

    /// <summary>
    /// Represents a message endpoint
    /// </summary>
    class MsgEndPoint : IMsgEndPoint, IMsgStreamEndPointEventListener
    {
        #region Public

        /// <summary>
        /// Constructs an uninitialized instance of MsgEndPoint
        /// </summary>
        public MsgEndPoint()
        {
        }

        /// <summary>
        /// Initialize endpoint
        /// </summary>
        /// <param name="msgStreamEndPoint">the endpoint providing underneath msg stream interface</param>
        /// <param name="msgFactory">endpoint-specific message factory</param>
        /// <param name="eventListener">msg event listener</param>
        public void Init(IMsgStreamEndPoint msgStreamEndPoint, IMsgFactory msgFactory, IMsgEndPointEventListener eventListener)
        {
            // The listener may be null; incoming messages are then dropped in OnMsgStreamArrived.
            if (null == msgStreamEndPoint || null == msgFactory)
            {
                throw new ArgumentNullException();
            }

            // Must be set before Channel, SendMsg or incoming messages are used, since all of them
            // go through it.
            MsgStreamEndPoint = msgStreamEndPoint;
            MsgFactory = msgFactory;
            EventListener = eventListener;

            _bInit = true;
        }

        #endregion

        #region IMsgEndPoint Members

        /// <summary>
        /// Gets core endpoint
        /// </summary>
        public IMsgStreamEndPoint MsgStreamEndPoint { get; private set; }

        /// <summary>
        /// Gets access to the associated channel
        /// </summary>
        public IChannel Channel { get { return MsgStreamEndPoint.Channel; } }

        /// <summary>
        /// Gets or sets the message factory used by the endpoint to create the app-level msg.
        /// </summary>
        public IMsgFactory MsgFactory { get; set; }

        /// <summary>
        /// Gets or sets the message event listener.
        /// </summary>
        public IMsgEndPointEventListener EventListener { get; set; }

        /// <summary>
        /// Sets msg trace enable
        /// </summary>
        public bool EnableMsgTrace { get; set; }

        #endregion

        #region IMsgEndPoint Members

        /// <summary>
        /// Sends an app-level msg
        /// </summary>
        /// <param name="msg">app-level msg</param>
        public void SendMsg(IMsg msg)
        {
            // The message is dumped only when tracing is on; Trace.WriteLineIf still builds the
            // text each time.
            Trace.WriteLineIf(EnableMsgTrace, Channel.Connection.Name + " send " + msg.dump(), LogCategory);

            // The out stream is disposed after sending, so SendMsg must finish using it before it
            // returns.
            using (Talrotro.Util.OutMsgStream outMsg = MsgStreamEndPoint.AllocateOutMsgStream())
            {
                msg.Serialize(outMsg);
                MsgStreamEndPoint.SendMsg(outMsg);
            }
        }

        #endregion

        #region IMsgStreamEndPointEventListener Members

        /// <summary>
        /// Is called when new msg stream is arrived
        /// </summary>
        /// <param name="sender">msg stream endpoint</param>
        /// <param name="args">msg-stream arrived event parameter</param>
        public void OnMsgStreamArrived(IMsgStreamEndPoint sender, MsgStreamArrivedEventArgs args)
        {
            // Both are read once into locals so a change during the call cannot cause a null call
            // partway through.
            IMsgFactory factory = MsgFactory;
            IMsgEndPointEventListener listener = EventListener;
            if (null == listener || null == factory)
            {
                Trace.WriteLine("msg dropped because MsgFactory or MsgProcessor not set");
                return;
            }
            
            // An exception from the factory or listener is not caught here and goes back to the
            // stream endpoint.
            IMsg msg = factory.CreateMsg(args.MsgStream);
            Trace.WriteLineIf(EnableMsgTrace, Channel.Connection.Name + " received " + msg.dump(), LogCategory);

            listener.OnMsgArrived(this, new MsgArrivedEventArgs(msg, args.DispatcherLockReleaseToken));
        }

        /// <summary>
        /// Endpoint status change event
        /// </summary>
        /// <param name="sender">endpoint whose status has changed</param>
        /// <param name="args">endpoint state change event parameters</param>
        public void OnEndPointStatusChanged(IMsgStreamEndPoint sender, EndPointStatusChangedEventArgs args)
        {
            // leave no-op
        }

        #endregion

        //-------------------------------
        // MsgEndPoint Members
        //-------------------------------
        #region Private Members

        private bool _bInit = false;

        #endregion

        private const string LogCategory = "Messaging";
    }
}

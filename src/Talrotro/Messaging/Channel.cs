/*
 * Represents one named channel on a ChannelMultiplexer and lets exactly one endpoint be created on
 * it, once. Each Create method claims the channel through Finalize, then builds a chain of layers:
 * a MsgEndPoint that becomes the channel's stream listener, optionally wrapped by a
 * ServiceMsgEndPoint and then a ServiceEndPoint. Incoming streams arrive from the multiplexer
 * through RaiseMsgStreamArrivedEvent and go to EventListener, while outgoing streams are allocated
 * and sent through the multiplexer. Status changes go to the listener of the outermost layer that
 * was created.
 */
using System.Diagnostics;
using System.Threading;
using Talrotro.Util;

namespace Talrotro.Messaging
{
    internal class Channel : IChannel, IMsgStreamEndPoint
    {
        #region Constructors

        public Channel(string name, ChannelMultiplexer multiplexer)
        {
            Name = name;
            _multiplexer = multiplexer;
        }
        #endregion

        #region Public methods
        
        /// <summary>
        /// Only a service message endpoint is reset; for the other endpoint kinds, or before any
        /// endpoint exists, this does nothing.
        /// </summary>
        public void Reset()
        {
            if (_serviceMsgEndPoint != null)
            {
                _serviceMsgEndPoint.Reset();
            }
        }

        public string Name { get; private set; }

        public bool IsConnected
        {
            // Reads through the multiplexer's connection, so it throws if Bind has not been called
            // there yet.
            get { return Connection.IsConnected; }
        }
        
        public IConnection Connection
        {
            get { return _multiplexer.Connection; }
        }

        public EndPointType EndPointType
        {
            get { return _endPointType; }
        }

        public EndPointStatus EndPointStatus
        {
            get { return _endPointStatus; }
            // A status assigned before any endpoint exists is stored but raises nothing, because
            // RaiseEndPointStatusEvent returns until the channel is finalized.
            set
            {
                // only raise event on change
                if (_endPointStatus == value)
                {
                    return;
                }
                _endPointStatus = value;
                RaiseEndPointStatusEvent(value);
            }
        }
        /// <summary>
        /// Each accessor below throws InvalidOperationException unless an endpoint of exactly its
        /// type was created; for example, after CreateServiceEndPoint, MsgEndPoint throws even
        /// though an inner MsgEndPoint exists.
        /// </summary>
        public IMsgStreamEndPoint MsgStreamEndPoint
        {
            get
            {
                Validate(EndPointType.MsgStreamEndPoint);
                return this;
            }
        }

        public IMsgEndPoint MsgEndPoint
        {
            get
            {
                Validate(EndPointType.MsgEndPoint);
                return _msgEndPoint;
            }
        }

        public IServiceMsgEndPoint ServiceMsgEndPoint
        {
            get
            {
                Validate(EndPointType.ServiceMsgEndPoint);
                return _serviceMsgEndPoint;
            }
        }

        public IServiceEndPoint ServiceEndPoint
        {
            get
            {
                Validate(EndPointType.ServiceEndPoint);
                return _serviceEndPoint;
            }
        }

        /// <summary>
        /// The channel itself serves as the raw stream endpoint; EventListener stays unset until
        /// the caller assigns it, and streams arriving before then are dropped with a trace.
        /// </summary>
        public IMsgStreamEndPoint CreateMsgStreamEndPoint()
        {
            Finalize(EndPointType.MsgStreamEndPoint);
            return this;
        }

        public IMsgEndPoint CreateMsgEndPoint(IMsgFactory msgFactory)
        {
            Finalize(EndPointType.MsgEndPoint);
            _msgEndPoint = new MsgEndPoint();
            // The new endpoint becomes the stream listener, and null goes in the dest argument,
            // whereas the service variants pass the layer they build above it.
            EventListener = _msgEndPoint;
            _msgEndPoint.Init(this, msgFactory, /* dest: */ null);
            return _msgEndPoint;
        }
        
        public IServiceMsgEndPoint CreateServiceMsgEndPoint(IServiceMsgFactory serviceMsgFactory)
        {
            Finalize(EndPointType.ServiceMsgEndPoint);
            _serviceMsgEndPoint = new ServiceMsgEndPoint();
            _msgEndPoint = new MsgEndPoint();
            EventListener = _msgEndPoint;

            // The inner MsgEndPoint gets the service layer's own MsgFactory rather than the
            // caller's; the caller's serviceMsgFactory goes to the ServiceMsgEndPoint on the next
            // line.
            _msgEndPoint.Init(this, _serviceMsgEndPoint.MsgFactory, _serviceMsgEndPoint);
            _serviceMsgEndPoint.Init(_msgEndPoint, serviceMsgFactory, /* dest: */null);
            return _serviceMsgEndPoint;
        }

        public IServiceEndPoint CreateServiceEndPoint(IServiceMsgFactory serviceMsgFactory)
        {
            Finalize(EndPointType.ServiceEndPoint);
            _serviceEndPoint = new ServiceEndPoint();
            _serviceMsgEndPoint = new ServiceMsgEndPoint();
            _msgEndPoint = new MsgEndPoint();
            EventListener = _msgEndPoint;

            // Same layering as CreateServiceMsgEndPoint with one more level: each Init gets the
            // layer below it, and the ServiceEndPoint becomes the dest of the service message
            // endpoint.
            _msgEndPoint.Init(this, _serviceMsgEndPoint.MsgFactory, _serviceMsgEndPoint);
            _serviceMsgEndPoint.Init(_msgEndPoint, serviceMsgFactory, _serviceEndPoint);
            _serviceEndPoint.Init(_serviceMsgEndPoint, null);
            return _serviceEndPoint;
        }

        IChannel IMsgStreamEndPoint.Channel
        {
            get { return this; }
        }

        #endregion

        #region Implementation of IMsgStreamEndPoint
        public IMsgStreamEndPointEventListener EventListener { private get; set; }

        public OutMsgStream AllocateOutMsgStream()
        {
            // Target is this channel's Name and no source is given, so the header carries only the
            // target address, or nothing at all in passthrough mode.
            return _multiplexer.AllocateOutMsgStream(Name, null);
        }

        public void SendMsg(OutMsgStream msgStream)
        {
            // The stream must come from AllocateOutMsgStream; the multiplexer rejects any other
            // stream with ArgumentException.
            _multiplexer.SendMsg(msgStream);
        }
        #endregion
        #region Internal methods

        internal void RaiseMsgStreamArrivedEvent(MsgStreamArrivedEventArgs args)
        {
            // The listener is read once into a local so a concurrent reassignment can't change it
            // between the null check and the call.
            IMsgStreamEndPointEventListener listener = EventListener;
            if (listener == null)
            {
                Trace.WriteLine("msg dropped because MsgStreamEndPointEventListener not set", LogCategory);
                return;
            }
            listener.OnMsgStreamArrived(this, args);
        }

        /// <summary>
        /// Routes the status to the listener of the layer chosen in Finalize, null-checking each
        /// one because a layer may exist without a listener. Exceptions from a listener are caught
        /// and traced, so a caller looping over channels, such as SetStatusOnAllEndPoints, keeps
        /// going.
        /// </summary>
        internal void RaiseEndPointStatusEvent(EndPointStatus status)
        {
            // no need to try-catch if we have no endpoint yet (we may end up raising
            // the event on empty shell, which will crash)
            if (_finalized == 0)
            {
                return;
            }
           
            try
            {
                var args = new EndPointStatusChangedEventArgs(status);
                switch(_endPointType)
                {
                    case EndPointType.MsgStreamEndPoint:
                        if (EventListener != null)
                            EventListener.OnEndPointStatusChanged(this, args);
                        break;
                    case EndPointType.MsgEndPoint:
                        if (_msgEndPoint.EventListener != null)
                            _msgEndPoint.EventListener.OnEndPointStatusChanged(_msgEndPoint, args);
                        break;
                    case EndPointType.ServiceMsgEndPoint:
                        if (_serviceMsgEndPoint.EventListener != null)
                            _serviceMsgEndPoint.EventListener.OnEndPointStatusChanged(_serviceMsgEndPoint, args);
                        break;
                    case EndPointType.ServiceEndPoint:
                        if (_serviceEndPoint.EventListener != null)
                            _serviceEndPoint.EventListener.OnEndPointStatusChanged(_serviceEndPoint, args);
                        break;
                }
            }
            catch(System.Exception e)
            {
                Trace.WriteLine(string.Format("Errror in RaiseEndPointStatusEvent: {0}", e.ToString()));
            }
        }
        #endregion

        #region Private methods

        protected void Validate(EndPointType endPointType)
        {
            if (_finalized == 0)
            {
                throw new System.InvalidOperationException("EndPoint hasn't been created");
            }
            if (_endPointType != endPointType)
            {
                throw new System.InvalidOperationException("EndPoint type mismatch");
            }
        }

        protected void Finalize(EndPointType endPointType)
        {
            // CompareExchange lets only the first caller move _finalized from 0 to 1, even when
            // threads race, so any second Create call of any type throws.
            if (Interlocked.CompareExchange(ref _finalized, 1, 0) != 0)
            {
                throw new System.InvalidOperationException("only one endpoint is allowed on a channel");
            }
            _endPointType = endPointType;
        }
        #endregion

        #region Data Members

        readonly ChannelMultiplexer _multiplexer;
        /// <summary>
        /// 0 until an endpoint is created, then 1 for good; it is volatile so Validate and
        /// RaiseEndPointStatusEvent on other threads see the change.
        /// </summary>
        volatile int _finalized;
        EndPointStatus _endPointStatus;
        EndPointType _endPointType;
        /// <summary>
        /// These hold the layers built by the Create methods, and which of them are set depends on
        /// _endPointType: all three for ServiceEndPoint, none for MsgStreamEndPoint.
        /// </summary>
        MsgEndPoint _msgEndPoint;
        ServiceMsgEndPoint _serviceMsgEndPoint;
        ServiceEndPoint _serviceEndPoint;

        private const string LogCategory = "Messaging";
        #endregion
    }
}

using System;

namespace Talrotro.Messaging
{
    using SchemaElementIdType = System.Int32;
    using HandleType = System.Int32;
    using Talrotro.Util;

    /// <summary>
    /// Event parameters for IMsgStreamEndpoint state change event
    /// </summary>
    public class EndPointStatusChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Construct an instance of EndPointStatusChangedEventArgs
        /// </summary>
        /// <param name="status">endpoint`s new status</param>
        public EndPointStatusChangedEventArgs(EndPointStatus status)
        {
            // Holds the status the endpoint changed to.
            Status = status;
        }

        /// <summary>
        /// Gets IMsgStreamEndpoint`s new status for the state change event
        /// </summary>
        public EndPointStatus Status { get; private set; }
    }

    /// <summary>
    /// Event parameters for MsgStreamArrivedEvent
    /// </summary>
    public class MsgStreamArrivedEventArgs : CallbackArgs
    {
        /// <summary>
        /// Constructs an instance of MsgStreamArrivedEventArgs
        /// </summary>
        /// <param name="msgStream">arrived msg stream</param>
        /// <param name="dispatcherLockReleaseToken">the dispatcher lock release token</param>
        public MsgStreamArrivedEventArgs(InMsgStream msgStream, ILockReleaseToken dispatcherLockReleaseToken)
        {
            // The release token is passed on so the handler can release the dispatcher lock.
            MsgStream = msgStream;
            DispatcherLockReleaseToken = dispatcherLockReleaseToken;
        }

        /// <summary>
        /// Gets arrived msg stream
        /// </summary>
        public InMsgStream MsgStream { get; private set; }
    }

    /// <summary>
    /// Event parameters for msg-arrived event
    /// </summary>
    public class MsgArrivedEventArgs : CallbackArgs
    {
        /// <summary>
        /// Constructs an instance of MsgArrivedEventArgs
        /// </summary>
        /// <param name="msg">arrived msg</param>
        /// <param name="dispatcherLockReleaseToken">the dispatcher lock release token</param>
        public MsgArrivedEventArgs(IMsg msg, ILockReleaseToken dispatcherLockReleaseToken)
        {
            // The token is handed on unchanged from the stream event that produced this message.
            Msg = msg;
            DispatcherLockReleaseToken = dispatcherLockReleaseToken;
        }

        /// <summary>
        /// Gets arrived app-level msg
        /// </summary>
        public IMsg Msg { get; private set; }
    }

    /// <summary>
    /// Event parameters for RequestArrived event
    /// </summary>
    public class RequestArrivedEventArgs : CallbackArgs
    {
        /// <summary>
        /// Constructs an instance of RequestArrivedEventArgs
        /// </summary>
        /// <param name="request">request arrived</param>
        /// <param name="dispatcherLockReleaseToken">the dispatcher lock release token</param>
        public RequestArrivedEventArgs(IRequest request, ILockReleaseToken dispatcherLockReleaseToken)
        {
            Request = request;
            DispatcherLockReleaseToken = dispatcherLockReleaseToken;
        }

        /// <summary>
        /// Gets the request
        /// </summary>
        public IRequest Request { get; private set; }
    }

    /// <summary>
    /// Event parameters for ResponseArrived event
    /// </summary>
    public class ResponseArrivedEventArgs : CallbackArgs
    {
        /// <summary>
        /// Constructs an instance of ResponseArrivedEventArgs
        /// </summary>
        /// <param name="response">response arrived</param>
        /// <param name="request">correlated request</param>
        /// <param name="dispatcherLockReleaseToken">the dispatcher lock release token</param>
        public ResponseArrivedEventArgs(IResponse response, IRequest request, ILockReleaseToken dispatcherLockReleaseToken)
        {
            // The request is the one the response was matched to.
            Response = response;
            Request = request;
            DispatcherLockReleaseToken = dispatcherLockReleaseToken;
        }

        /// <summary>
        /// Gets the response arrived
        /// </summary>
        public IResponse Response { get; private set; }

        /// <summary>
        /// Gets the request corresponding to the response
        /// </summary>
        public IRequest Request { get; private set; }
    }
}

using System;
using System.Runtime.InteropServices;
using PrideMex.Util;
using System.Collections.Generic;

namespace PrideMex.Hosting
{
    /// <summary>
    /// This class acts as a façade, ferrying calls from an externally-defined IProcessSCMessage 
    /// implementation to an Application Domain-hosted one.
    /// </summary>
    /// <remarks>
    /// One way or another, the service host arranges to call this object's InitScServiceProviderWrapper
    /// with a pointer to the code in it's background appdomain.  From that point onwards, we simply funnel
    /// any call to IProcessSCMessage through to that implementation.
    /// </remarks>
    [ComVisible(true),
    ClassInterface(ClassInterfaceType.AutoDual)]
    public class ProcessSCMessageWrapper
        : MarshalByRefObject, ISCServiceProvider, IProcessSCMessage
    {
        #region Private members

        /// <summary>
        /// Queue of (otherwise useless) processImageById calls that came to us early.
        /// </summary>
        protected Queue<ProcessImageByIdArgs> _processImageIdQueue = new Queue<ProcessImageByIdArgs>();

        /// <summary>
        /// Message handling object for the service layer that backs us.
        /// </summary>
        protected IProcessSCMessage _provider;

        /// <summary>
        /// Queue of (otherwise useless) ProcessSCMessage calls that came to us early.
        /// </summary>
        protected Queue<ProcessSCMessageArgs> _processSCMessageQueue = new Queue<ProcessSCMessageArgs>();

        /// <summary>
        /// Synchronisation object for our queues of early calls
        /// </summary>
        protected object _synch = new object();

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="ProcessSCMessageWrapper"/> class.
        /// </summary>
        public ProcessSCMessageWrapper()
        {
        }

        #region ISCServiceProvider members

        /// <summary>
        /// Initialises the wrapper with the facility to find the real ISCServiceProvider
        /// </summary>
        /// <param name="provider">A COM pointer an unmanaged object that will do the work.</param>
        /// <remarks>
        /// Only unmanaged code can supply us with an appropriate object via "managed code to
        /// unmanaged code" marshalling.  We take support any already-received messages and
        /// throw them in to the pot for processing.
        /// </remarks>
        public void InitScServiceProviderWrapper(ISCServiceProvider provider)
        {
            try
            {
                // A null provider is ignored and calls keep queueing.
                if (provider == null)
                    return;

                // Get service and send any outstanding messages
                _provider = (IProcessSCMessage)provider.GetService("IProcessSCMessage");
            }
            catch (Exception ex)
            {
                // If the lookup fails, _provider stays null and calls keep queueing.
                Logger.LogException(ex);
            }

            // The backlog is drained on a pool thread so this call returns at once.
            if (_provider != null)
            {
                // pull any messages out of the background Q
                System.Threading.ThreadPool.QueueUserWorkItem(ProcessPendingRequests, null);
            }
        }

        /// <summary>
        /// Process pending requests
        /// </summary>
        protected virtual void ProcessPendingRequests(object param)
        {
            // _provider is checked without the lock, so a call that found it null can enqueue
            // after this drain has finished; that call then drains again itself.
            if (_provider != null)
            {
                lock (_synch)
                {
                    // Messages are replayed before image replies, whatever order they arrived in.
                    while (_processSCMessageQueue.Count > 0)
                    {
                        var args = _processSCMessageQueue.Dequeue();
                        _provider.ProcessSCMessage(args.Header, args.Data);
                    }

                    while (_processImageIdQueue.Count > 0)
                    {
                        var args = _processImageIdQueue.Dequeue();
                        _provider.ProcessImageById(args.ImageId, args.Cookie, args.ImagePath, args.ErrorMessage);
                    }
                }
            }
        }

        /// <summary>
        /// Fetches the core service hosting object.
        /// </summary>
        /// <param name="service"> Name of the service to fetch.</param>
        /// <returns>
        /// The facility requested.
        /// </returns>
        [return: MarshalAs(UnmanagedType.IDispatch)]
        public object GetService(string service)
        {
            // Exact, case-sensitive name match; any other name gets null.
            if (service == "IProcessSCMessage")
                return this;

            return null;
        }

        #endregion

        #region IProcessSCMessage  members

        /// <summary>
        /// Processes the Smart Client message passing it on to the service layer that
        /// we've interfaced to.
        /// </summary>
        /// <param name="header">The message header.</param>
        /// <param name="data">The inbound data.</param>
        public virtual void ProcessSCMessage(byte[] header, byte[] data)
        {
            // Are we stacking up?
            if (_provider == null)
            {
                lock (_synch)
                {
                    _processSCMessageQueue.Enqueue(new ProcessSCMessageArgs(header, data));
                }

                if (_provider != null)
                    ProcessPendingRequests(null);
            }
            else
            {
                _provider.ProcessSCMessage(header, data);
            }
        }

        /// <summary>
        /// Process returning image data back to the host for a previous GetImageById request.
        /// </summary>
        public virtual void ProcessImageById(uint imageId, uint cookie, string imagePath, string errorMessage)
        {
            // Are we stacking up?
            if (_provider == null)
            {
                lock (_synch)
                {
                    _processImageIdQueue.Enqueue(new ProcessImageByIdArgs(imageId, cookie, imagePath, errorMessage));
                }

                if (_provider != null)
                    ProcessPendingRequests(null);
            }
            else
            {
                _provider.ProcessImageById(imageId, cookie, imagePath, errorMessage);
            }
        }
        #endregion

        /// <summary>
        /// Function args to ProcessSCMessage that are awaiting processing.
        /// </summary>
        /// <remarks>
        /// Data only, we just provide storage for the properties.
        /// </remarks>
        protected class ProcessSCMessageArgs
        {

            /// <summary>
            /// Initializes a new instance of the <see cref="ProcessSCMessageWrapper.ProcessSCMessageArgs"/> class.
            /// using the arguments supplied.
            /// </summary>
            /// <param name="header">The header.</param>
            /// <param name="data">The data.</param>
            public ProcessSCMessageArgs(byte[] header, byte[] data)
            {
                Header = header;
                Data = data;
            }

            /// <summary>
            /// Gets the header data.
            /// </summary>
            /// <value>The header.</value>
            public byte[] Header { get; private set; }

            /// <summary>
            /// Gets the data.
            /// </summary>
            /// <value>The data.</value>
            public byte[] Data { get; private set; }
        }

        /// <summary>
        /// Function args to ProcessImageById that are awaiting processing;
        /// </summary>
        /// <remarks>
        /// Data only, we just provide storage for the properties.
        /// </remarks>
        protected class ProcessImageByIdArgs
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="ProcessSCMessageWrapper.ProcessImageByIdArgs"/> class.
            /// </summary>
            public ProcessImageByIdArgs(uint imageId, uint cookie, string imagePath, string errorMessage)
            {
                ImageId = imageId;
                Cookie = cookie;
                ImagePath = imagePath;
                ErrorMessage = errorMessage;
            }

            public uint ImageId { get; private set; }

            public uint Cookie { get; private set; }

            public string ImagePath { get; private set; }

            public string ErrorMessage { get; private set; }
            
        }
    }
}

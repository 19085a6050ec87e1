using System;
using System.Threading;
using System.Security.Principal;
using System.Collections;
using PrideMex.Util;
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;

namespace PrideMex.Hosting
{
    /// <summary>
    /// Class for passing data to the message handler for implementing IProcessSCMessage.
    /// </summary>
    [ComVisible(true),
    ClassInterface(ClassInterfaceType.AutoDual)]
    public sealed class ProcessSCMessageIn :
       MarshalByRefObject,
       PrideMex.Util.IProcessSCMessage,
       IDisposable
    {
        /// <summary>
        /// Image replies go through this helper, not the message queue, so they are not held back
        /// until BeginProcessing is called.
        /// </summary>
        readonly GetImageByIdHelper _getImageByIdHelper;
        readonly Hashtable _subscriptions;
        readonly Queue _queue;
        readonly IPrincipal _principal;
        readonly Thread _processingThread;
        volatile bool _run;
        volatile bool _disposed;
        volatile bool _process;

        public ProcessSCMessageIn()
        {            
            _disposed = false;
            _getImageByIdHelper = new GetImageByIdHelper();                        
            _subscriptions = Hashtable.Synchronized(new Hashtable());
            _queue = Queue.Synchronized(new Queue());            
            // Captured on the creating thread so image callbacks run under the same principal as
            // the creator, whatever thread delivers them.
            _principal = Thread.CurrentPrincipal;            
            // Background thread, so a missed Dispose does not keep the process alive.
            _processingThread = new Thread(ProcessProc) { IsBackground = true };

            _processingThread.Name = "ProcessSCMessageIn - " + _processingThread.GetHashCode();                 
            _run = true;                        
            _processingThread.Start();                       
        }

        /// <summary>
        /// The finalizer passes false, so it never stops the worker thread; only an explicit
        /// Dispose does.
        /// </summary>
        ~ProcessSCMessageIn()
        {                        
            Dispose(false);                        
        }

        public void Dispose()
        {                                                                
            Dispose(true);
            GC.SuppressFinalize(this);
        } 

        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                // A second Dispose throws rather than being ignored.
                if (_disposed)
                    throw new ObjectDisposedException("ProcessSCMessageIn");

                // Cleared before the pulse so the woken worker sees it and leaves its loop.
                _run = false;
                lock (_queue.SyncRoot)
                {
                    Monitor.Pulse(_queue.SyncRoot);
                }

                // The worker gets one second to finish the message in hand before it is aborted.
                if (!_processingThread.Join(TimeSpan.FromSeconds(1)))
                    _processingThread.Abort();

                _disposed = true;
            }
        }


        [ComVisible(false)]
        public void RegisterProcessImageByIdCallback(uint imageId, uint correlationId, InternalScGetImageEventHandler callback)
        {            
            _getImageByIdHelper.RegisterProcessImageByIdCallback(imageId, correlationId, callback);
        }

        /// <summary>
        /// Start (or re-start) sending the messages we recieved to the externally-facing API.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1806")]
        [ComVisible(false)]
        public void BeginProcessing()
        {
            // Simple case of already processing.
            if (_process)
                return;

            // The flag is set under the queue lock so the worker cannot check it and start waiting
            // between the set and the pulse.
            lock (_queue.SyncRoot)
            {
                _process = true;
                Monitor.Pulse(_queue.SyncRoot);
            }
        }

        /// <summary>
        /// Internal method for processing a message from the Sc server.
        /// </summary>
        /// <param name="header">Serialized header of the message.</param>
        /// <param name="data">Data of the message.</param>
        public void ProcessSCMessage(byte[] header, byte[] data)
        {
            // Consumer expects this kind of thing to be reckoned as an exception
            // and to be thrown synchronously.
            if (header == null)
                throw new ArgumentNullException("header");
            if (data == null)
                throw new ArgumentNullException("data");

            // Only queued here; the worker thread parses and delivers it, so the caller is not
            // blocked by subscribers.
            QueueSCMessage(header, data);
        }

        /// <summary>
        /// Internal method for processing a message from the Sc server.
        /// </summary>
        public void ProcessImageById(uint imageId, uint correlationId, string imagePath, string errorMessage)
        {
            try
            {
                // The helper's callbacks run under the creator's principal; the previous one is
                // restored on exit.
                using (new SetPrincipal(_principal))
                {
                    _getImageByIdHelper.ProcessImageById(imageId, correlationId, imagePath, errorMessage);
                }
            }
            catch (Exception ex)
            {
                // Failures are logged and swallowed, so the caller on the far side of COM never
                // sees them.
                Logger.LogException(ex);
            }
        }

        //don't actually execute delegates here as it would block the caller...
        private void QueueSCMessage(byte[] header, byte[] data)
        {
            lock (_queue.SyncRoot)
            {
                _queue.Enqueue(new RawMessageHolder(header, data));
                Monitor.Pulse(_queue.SyncRoot);
            }
        }

        private void ProcessSCMessage(RawMessageHolder rawMsg)
        {
            // Create the message instance (This cracks the raw header message,
            // create a managed object and cast it to an SCMessage where possible)
            SCMessage scMsg = new SCMessage(rawMsg.Header, rawMsg.Payload);

            // Delivery holds the subscriptions lock, so Subscribe and Unsubscribe wait while a
            // handler runs.
            lock (_subscriptions.SyncRoot)
            {
                // A subject nobody subscribed to still gets an entry created here.
                GetInfo(scMsg.Subject).ProcessMessage(scMsg);
            }
        }

        #region subscription handling

        [ComVisible(false)]
        public void Subscribe(string subject, MessageHandler callback)
        {
            if (subject == null)
                throw new ArgumentNullException("subject");
            if (subject.Length < 1)
                throw new ArgumentException("The subject is empty", "subject");
            if (callback == null)
                throw new ArgumentNullException("callback");

            try
            {
                lock (_subscriptions.SyncRoot)
                {
                    // Repeat subscriptions to one subject are combined, not replaced.
                    GetInfo(subject).Combine(callback);
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
                throw;
            }
        }

        [ComVisible(false)]
        public void Unsubscribe(string subject)
        {
            if (string.IsNullOrEmpty(subject))
                return;

            try
            {
                lock (_subscriptions.SyncRoot)
                {
                    if (!_subscriptions.Contains(subject))
                        return;

                    // Removes every handler for the subject at once.
                    _subscriptions.Remove(subject);
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
                throw;
            }
        }
        /// <summary>
        /// Callers must hold the subscriptions lock; the check and insert are not atomic on their
        /// own.
        /// </summary>
        private SubscriptionInfo GetInfo(string subject)
        {
            SubscriptionInfo rc = _subscriptions[subject] as SubscriptionInfo;
            if (rc == null)
                _subscriptions[subject] = rc = new SubscriptionInfo(subject);

            return rc;
        }

        #endregion

       
        private void ProcessProc()
        {
            while (_run)
            {
                try
                {
                    RawMessageHolder msg;

                    lock (_queue.SyncRoot)
                    {
                        // The worker waits while processing is off or the queue is empty; messages
                        // keep piling up until BeginProcessing.
                        if (!_process || _queue.Count < 1)
                        {
                            Monitor.Wait(_queue.SyncRoot);

                            // We've been signalled by another thread, we may need to quit processing.
                            if (!_run || !_process || _queue.Count < 1)
                                continue;
                        }

                        msg = _queue.Dequeue() as RawMessageHolder;
                    }

                    // A message already dequeued is dropped if Dispose has begun.
                    if (msg != null && _run)
                    {
                        ProcessSCMessage(msg);
                    }
                }
                catch (ThreadAbortException)
                {
                    // This exception will be ignored when it reaches the top of the thread 
                    // and at this point we've got nothing left to clean up, so that's really it..
                }
                catch (Exception ex)
                {
                    // Other failures are logged and the loop continues, so one bad message does
                    // not stop delivery.
                    Logger.LogException(ex);
                }
            }  
        }

        /// <summary>
        /// Stub to enable us to pass messages to the thread..
        /// </summary>
        private class RawMessageHolder
        {
            public RawMessageHolder(byte[] header, byte[] data)
            {
                Header = header;
                Payload = data;
            }

            public byte[] Header { get; private set; }
            public byte[] Payload { get; private set; }
        }
    }
}

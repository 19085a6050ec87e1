/*
 * Unloads application domains away from the caller's thread. Callers hand a domain to the single
 * shared instance, which queues it and signals an event. One background thread, started when that
 * instance is built, drains the queue and unloads each domain in turn. The queue is synchronized
 * because callers and the worker use it from different threads. The event is auto-reset, so one
 * wakeup drains everything queued so far rather than one domain per signal.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Threading;
using PrideMex.Util;

namespace PrideMex.Hosting
{
    internal sealed class DomainUnloadThread
    {
        // Singleton instance
        private static readonly DomainUnloadThread _instance = new DomainUnloadThread();
        private readonly Thread _thread = null;
        private readonly Queue  _queue = null;
        private readonly AutoResetEvent _eventUnload = null;

        // Constructor
        private DomainUnloadThread()
        {
            _eventUnload = new AutoResetEvent(false);
            // The synchronized wrapper lets callers Enqueue while the worker Dequeues; 5 is only
            // the starting capacity.
            _queue = Queue.Synchronized(new Queue(5));
            _thread = new Thread(new ThreadStart(Run))
                                  {
                                    IsBackground = true,
                                    Name = "DomainUnloadThread"
                                  };
            // Apartment state must be set before Start. IsBackground above lets the process exit
            // without waiting for this loop.
            _thread.SetApartmentState(ApartmentState.MTA);
            _thread.Start();
        }

        // Instance
        public static DomainUnloadThread Instance { get { return _instance; } }

        // Thread
        private void Run()
        {
            while ( _eventUnload.WaitOne() )
            {
                AppDomain domain = null;
                try
                {
                    // While a debugger is attached nothing is unloaded, and domains stay queued
                    // until a later signal arrives with no debugger attached.
                    while (_queue.Count > 0 && !Debugger.IsAttached)
                    {
                        domain = (AppDomain) _queue.Dequeue();
                        string friendlyName = domain.FriendlyName;
                        AppDomain.Unload(domain);
                        Logger.WriteLine(ILoggingLevel.DETAIL, "Domain unloaded asynchronously: " + friendlyName);
                    }
                }
                catch ( CannotUnloadAppDomainException ex )
                {
                    // A domain that fails only because a thread in it cannot be unwound goes back
                    // on the queue. Any other unload failure is logged and that domain is dropped.
                    if ( domain != null && ex.Message.IndexOf("can not be unwound", StringComparison.Ordinal) != -1 )
                    {
                        _queue.Enqueue(domain);
                    }
                    else
                    {
                        IDictionary data = new System.Collections.Specialized.ListDictionary();
                        data["Exception"] = ex.ToString();
                        Logger.WriteLine( ILoggingLevel.ERROR, data );
                    }
                }
                catch ( ThreadAbortException )
                {
                    // ResetAbort keeps the worker alive so it returns to waiting on the event.
                    Thread.ResetAbort();
                }
                catch (Exception ex)
                {
                    IDictionary data = new System.Collections.Specialized.ListDictionary();
                    data["Exception"] = ex.ToString();
                    Logger.WriteLine(ILoggingLevel.ERROR, data);
                }
            }
        }

        // Queue the domain for later unloading
        public void QueueUnload( System.AppDomain domain )
        {
            // Enqueue comes before Set so the woken worker finds the domain in the queue.
            _queue.Enqueue(domain);
            _eventUnload.Set();
        }
    }
}

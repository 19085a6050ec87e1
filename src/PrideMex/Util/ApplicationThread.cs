using System;
using System.Threading;
using System.Windows.Forms;
using PrideMex.Hosting;

namespace PrideMex.Util
{
    /// <summary>
    /// An application's UI thread: a single-threaded apartment running a message loop in the
    /// application's domain, and the queue of work the host hands to it.
    /// </summary>
    public sealed class ApplicationThread : MarshalByRefObjectNoLifetime, IDisposable
    {
        public delegate void Work();

        /// <summary>The end of one piece of work.</summary>
        public sealed class Completion : MarshalByRefObjectNoLifetime
        {
            private readonly ManualResetEvent _done = new ManualResetEvent(false);
            private Exception _error;

            internal void Finish(Exception error)
            {
                _error = error;
                _done.Set();
            }

            /// <summary>
            /// Whether the work finished within the time (-1 waits for ever); an exception of the
            /// work is thrown here.
            /// </summary>
            public bool WaitFor(int timeoutMilliseconds)
            {
                if (!_done.WaitOne(timeoutMilliseconds))
                {
                    return false;
                }
                if (_error != null)
                {
                    throw new ApplicationException("Work on the application thread failed", _error);
                }
                return true;
            }
        }

        private readonly Thread _thread;
        private readonly ManualResetEvent _started = new ManualResetEvent(false);
        private Control _marshaler;

        public ApplicationThread(string name)
        {
            _thread = new Thread(Run) { Name = name, IsBackground = true };
            _thread.SetApartmentState(ApartmentState.STA);
            _thread.Start();
            _started.WaitOne();
        }

        /// <summary>
        /// Queues the work to the thread; on the thread itself it runs at once.
        /// </summary>
        public Completion Perform(Work work)
        {
            var completion = new Completion();
            if (Thread.CurrentThread == _thread)
            {
                Execute(work, completion);
            }
            else
            {
                _marshaler.BeginInvoke((MethodInvoker)delegate { Execute(work, completion); });
            }
            return completion;
        }

        public BackgroundInvoker CreateBackgroundInvoker()
        {
            return new FormsBackgroundInvoker(_marshaler);
        }

        /// <summary>
        /// Closes the windows of the thread and ends its message loop, and waits (up to 10
        /// seconds) for the thread to end, so that its domain is not unloaded under it.
        /// </summary>
        public void Dispose()
        {
            if (!_marshaler.IsDisposed)
            {
                Perform(delegate
                {
                    ThreadControlsCleanup.Cleanup();
                    _marshaler.Dispose();
                    Application.ExitThread();
                });
            }
            if (Thread.CurrentThread != _thread)
            {
                _thread.Join(10000);
            }
        }

        private static void Execute(Work work, Completion completion)
        {
            try
            {
                work();
                completion.Finish(null);
            }
            catch (Exception e)
            {
                Logger.LogException(e);
                completion.Finish(e);
            }
        }

        private void Run()
        {
            Application.ThreadException += UnhandledExceptions.Application_ThreadException;
            _marshaler = new Control();
            _marshaler.CreateControl();
            _started.Set();
            Application.Run();
        }
    }
}

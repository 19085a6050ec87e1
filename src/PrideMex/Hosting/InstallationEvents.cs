using System;
using System.Runtime.Remoting.Lifetime;
using PrideMex.Util;

namespace PrideMex.Hosting
{
    /// <summary>
    /// Allows listeners to attach and register for publishing completion events.
    /// </summary>
    public class InstallationEvents : MarshalByRefObject, IInstallationProgress
    {
        #region Private members

        /// <summary>
        /// Stored but never read.
        /// </summary>
        private bool _fireAppOnProgressStart;

        #endregion

        #region IInstallationProgress

        /// <summary>
        /// This function gets called by the InstallationProgressSource to
        /// mark the Installation events
        /// </summary>
        void IInstallationProgress.Started()
        {
            // The flag is set before firing, so a handler that checks state sees it.
            IsStarted = true;
            FireAsync(Started);
        }

        /// <summary>
        /// This function gets called by the InstallationProgressSource to
        /// mark the Installation events
        /// </summary>
        void IInstallationProgress.Completed()
        {
            IsCompleted = true;
            FireAsync(Completed);
        }

        /// <summary>
        /// This function gets called by the InstallationProgressSource to
        /// mark the Installation events
        /// </summary>
        void IInstallationProgress.Failed()
        {
            IsFailed = true;
            FireAsync(Failed);
        }

        bool IInstallationProgress.FireAppOnProgressStart
        {
            set
            {
                _fireAppOnProgressStart = value;
            }
        }

        #endregion

        private void FireAsync(EventHandler handler)
        {
            // BeginInvoke on a delegate with several subscribers throws, so each
            // subscriber is invoked on its own.
            if (handler != null)
                foreach (EventHandler single in handler.GetInvocationList())
                    single.BeginInvoke(this, EventArgs.Empty,
                                       AsyncCallback, single);
        }

        /// <summary>
        /// EndInvoke brings out any handler exception so it can be logged instead of lost.
        /// </summary>
        private static void AsyncCallback(IAsyncResult result)
        {
            try
            {
                ((EventHandler)result.AsyncState).EndInvoke(result);
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
        }

        #region Events

        /// <summary>
        /// This event gets fires to notify that installation has started
        /// </summary>
        public event EventHandler Started;

        /// <summary>
        /// This event gets fires to notify that installation has completed succesfully
        /// </summary>
        public event EventHandler Completed;

        /// <summary>
        /// This event gets fires to notify that installation has failed
        /// </summary>
        public event EventHandler Failed;

        #endregion
        
        /// <summary>
        /// This returns true if the inprogress notification has been sent
        /// but there is some delay from the ImageInstaller
        /// </summary>
        /// <returns><c>true</c> if this instance is started; otherwise, <c>false</c>.</returns>
        public bool IsStarted { get; set; }

        /// <summary>
        /// Determines whether this instance is completed.
        /// </summary>
        /// <returns><c>true</c> if this instance is completed; otherwise, <c>false</c>.</returns>
        public bool IsCompleted { get; set; }

        /// <summary>
        /// Determines whether this instance is failed.
        /// </summary>
        /// <returns><c>true</c> if this instance is failed; otherwise, <c>false</c>.</returns>
        public bool IsFailed { get; set; }

        /// <summary>
        /// This returns true if this object was newly created and nobody fired any
        /// event till yet. This will be used by the consumer to decide whether there
        /// is a need to register install progress.
        /// </summary>
        /// <returns><c>true</c> if this instance is never started; otherwise, <c>false</c>.</returns>
        public bool NeverStarted
        {
            get
            {
                // True only while none of Started, Completed or Failed has been reported.
                return !IsStarted && !IsCompleted && !IsFailed;
            }
        }

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="InstallationEvents"/> class.
        /// </summary>
        public InstallationEvents()
        {
            IsStarted = false;
            IsCompleted = false;
            IsFailed = false;
        }

        #endregion
    }
}

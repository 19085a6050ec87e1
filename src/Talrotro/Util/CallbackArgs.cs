using System;

namespace Talrotro.Util
{
    /// <summary>
    /// you should not pass the _user_ as event, instead use this argument
    /// to pass other context together with it: so that we can add information
    /// without changing interface
    /// </summary>
    public class CallbackArgs : EventArgs
    {
        public object UserState { get; set; }
        /// <summary>
        /// Lets a callback give up the dispatcher lock from within, so other threads can dispatch
        /// while it keeps running.
        /// </summary>
        public ILockReleaseToken DispatcherLockReleaseToken { get; protected internal set; }
    }
}

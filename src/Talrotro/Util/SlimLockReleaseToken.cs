/*
 * Lets a callback give up a SlimLock early, once, from the thread that created the token. Release
 * forwards to SlimLock.Release and raises ReleasedWithPending if the lock's pending flag was set,
 * so the owner can schedule more work; Dispose stops further releases and drops the subscribers.
 */
using System;
using System.Threading;

namespace Talrotro.Util
{
    internal class SlimLockReleaseToken : ILockReleaseToken, IDisposable
    {
        #region Public methods

        public SlimLockReleaseToken(SlimLock owner)
        {
            owner.AssertLocked();
            _owner = owner;
            _threadId = Thread.CurrentThread.ManagedThreadId;
        }

        public bool IsReleased
        {
            get { return _releaseCount > 0; }
        }

        public void Release()
        {
            // Calls from any other thread, and any repeated call, are ignored; only the increment
            // that reaches 1 releases the lock.
            if (Thread.CurrentThread.ManagedThreadId != _threadId)
            {
                return;
            }

            if (_disposed)
            {
                return;
            }

            if (Interlocked.Increment(ref _releaseCount) == 1)
            {
                bool hasPending;
                _owner.Release(out hasPending);
                if (hasPending && ReleasedWithPending != null)
                {
                    ReleasedWithPending(this, EventArgs.Empty);
                }
            }
        }

        public void Dispose()
        {
            _disposed = true;
            ReleasedWithPending = null;
        }
        
        public event EventHandler ReleasedWithPending;

        #endregion

        #region Data Members

        readonly SlimLock _owner;
        readonly int _threadId;

        volatile int _releaseCount;
        volatile bool _disposed;

        #endregion
    }
}

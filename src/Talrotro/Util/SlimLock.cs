using System;
using System.Threading;

namespace Talrotro.Util
{
    /// <summary>
    /// Very lightweight lock mechanism for high concurrent cases:
    /// 1. when it's done, the thread that's doing the work has the
    ///    lock, all other threads won't have it
    /// 2. if it's busy, some other thread will have the lock, the
    ///    work will be done on that thread, but that thread will NOT
    ///    acquire the lock pending flag is set; if a third thread
    ///    comes in while the worker thread hasn't finish work yet,
    ///    it will acquire the lock
    /// 3. when work is done, a thread comes in after finishing work
    ///    and lock is free is will acquire the lock and do the work
    ///    on its own thread
    /// </summary>
    public class SlimLock
    {
        #region Public Methods

        /// <summary>
        /// try to get lock: if lock is free, it succeeds immediately;
        /// if lock is busy it will set pending flag
        /// </summary>
        /// <param name="setPendingFlag">set pending flag if needed,
        /// client thread should always set pending flag when call
        /// TryLock from enqueue, should set pending flag only under
        /// certain circumstance when call from dispatch thread</param>
        /// <returns></returns>
        public bool TryLock(bool setPendingFlag)
        {
            while (true)
            {
                // States: 0 free, 1 held, 3 held with pending, 2 pending left behind after a
                // release.
                int init = Interlocked.CompareExchange(ref _lock, 1, 0);
                if (init == 0)
                {
                    // lock is acquired
                    return true;
                }
                // A free lock with a stale pending bit: clear it and retry so the free lock can be
                // taken.
                if (init == 2)
                {
                    // hasLock is released, try again
                    Interlocked.CompareExchange(ref _lock, 0, 2);
                    continue;
                }
                // A caller that does not ask for pending gives up at once on a busy lock, leaving
                // no trace.
                if (!setPendingFlag)
                {
                    return false;
                }

                // Setting bit1 tells the holder more work arrived; if the CAS loses to a change of
                // state, loop and look again.
                int hasPending = init | 2;
                int fin = Interlocked.CompareExchange(ref _lock, hasPending, init);
                if (fin == init)
                {
                    // we successfully set pending flag
                    break;
                }
            }
            return false;
        }

        /// <summary>
        /// try to release lock: will determine if lock is free
        /// using cheap interlocked operation, not necessarily
        /// right according to the latest queue; call this method
        /// after dequeue failed
        /// </summary>
        /// <returns>true if lock released; false if lock is not released using
        /// this method; caller then should re-dequeue
        /// </returns>
        public bool TryRelease()
        {
            // Only the holder may call this; the lock value is 1 or 3 here.
            AssertLocked();
            int init = Interlocked.CompareExchange(ref _lock, 0, 1);
            if (init == 1)
            {
                // lock with no pending flag, release and succeeded quickly
                return true;
            }
            // Pending was set after the holder's last dequeue: clear it but keep the lock, so the
            // caller dequeues again instead of leaving items with no owner.
            if (init == 3)
            {
                // lock with has pending flag, release fails, but user can
                // query the pending flag and release altogether
                int fin = Interlocked.CompareExchange(ref _lock, 1, 3);
                if (fin == 3)
                {
                    // pending flag cleared, release fails
                    return false;
                }
                // Only the holder clears the pending bit while held, so a change between the two
                // CASes means the state is corrupt.
                throw new ApplicationException("internal error");
            }
            // Other values mean the lock bit is already clear; this is treated as released.
            return true;
        }

        /// <summary>
        /// release lock and query if pending flag set at the same time:
        /// use atomic operation to set bit0 of lock value to 0, so that
        /// old pending flag can be accurately queried
        /// </summary>
        /// <param name="hasPending"></param>
        public void Release(out bool hasPending)
        {
            AssertLocked();
            hasPending = false;
            int init, fin;
            do
            {
                init = _lock;
                // Clears only the lock bit; a pending bit stays, so the next TryLock sees value 2
                // and clears it.
                fin = init & ~1;
            } while (Interlocked.CompareExchange(ref _lock, fin, init) != init);
            // The pending flag is read from the same value the CAS replaced, so the answer belongs
            // to this release.
            hasPending = (init & 2) != 0;
        }

        internal void AssertLocked()
        {
        }

        #endregion

        #region Data Members

        /// <summary>
        /// layout of _lock:
        ///
        /// bit31 .... bit2    bit1             bit0
        /// |      | | pending flag |  | has lock flag |
        /// ( not used )
        /// </summary>
        private volatile int _lock;

        #endregion
    }
}

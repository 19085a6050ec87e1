using System;
using System.Threading;

namespace Talrotro.Util
{
    /// <summary>
    /// Base for objects whose final cleanup waits until every holder has called Release; Dispose
    /// drops the owner's own reference.
    /// </summary>
    public class RefCountedDisposable : IDisposable
    {
        /// <summary>
        /// remk: instance initialization to 1 is important, assuming N
        /// object instances of T (derived from this) globally exist, there
        /// are N+1 references to this: by the T objects + by the external reference
        /// </summary>
        protected volatile int _refCount = 1;

        protected volatile bool _disposed;

        public virtual void Dispose()
        {
            // Repeat calls return here, so the owner's reference is released at most once.
            if(_disposed)
            {
                return;
            }
            _disposed = true;
            ImmediateDispose();
            Release();
        }

        protected virtual void ImmediateDispose() { }
        protected virtual void FinalDispose() { }

        protected int AddRef()
        {
            int refCount;
            int newRefCount;
            do
            {
                refCount = _refCount;
                // Once the count has reached zero the object is finished and cannot be revived;
                // callers get 0 and must not use it.
                if (refCount <= 0)
                {
                    return 0;
                }
                newRefCount = refCount + 1;
            } while (Interlocked.CompareExchange(ref _refCount, newRefCount,
                refCount) != refCount);
            return newRefCount;
        }

        protected void Release()
        {
            // Only the call that takes the count from 1 to 0 runs FinalDispose, so it runs at most
            // once.
            if (Interlocked.Decrement(ref _refCount) == 0)
            {
                FinalDispose();
            }
        }

        protected void CheckDisposed()
        {
            if (_disposed)
            {
                throw new ObjectDisposedException(ToString());
            }
        }
    }
}

using System;
using System.Threading;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using Talrotro.Util.Collections.FineGrained;

namespace Talrotro.Util
{
    public class ThreadNeutralDispatcher : IDisposable
    {
        #region Nested types

        /// <summary>
        /// Queue entry with timestamps, filled only when a monitor is set.
        /// </summary>
        private class CallbackWorkItemInternal
        {
            public CallbackWorkItem Item;
            public long tsEnqueue;
            public long tsCallbackBegin;
            public CallbackWorkItemInternal(CallbackWorkItem item)
            {
                Item = item;
               
            }
        }

        public interface IPerformanceMonitor
        {
            void CheckQueueDepth(int queueDepth);
            /// <summary>
            /// Receives raw Stopwatch ticks, not time units.
            /// </summary>
            void CheckDelay(long from, long to);
        }

        #endregion

        #region Constructors

        public ThreadNeutralDispatcher(bool enqueueHasLock)
            : this(enqueueHasLock, null)
        {}

        public ThreadNeutralDispatcher(bool enqueueHasLock, IPerformanceMonitor monitor)
        {
            _monitor = monitor;

            // if enqueue doesn't happen in multi-thread, we can safely turn off head lock
            _queue = new ConcurrentQueue<CallbackWorkItemInternal>(enqueueHasLock, false);
            // Runs when a callback released the lock while another thread had flagged new work;
            // that thread returned, so dispatch resumes on the thread pool.
            _onReleasedWithPending = delegate
            {
                if (_disposed)
                {
                    return;
                }

                //Note: we need to dispatch even if there's no new item
                //      (because the ItemIsReady flag could change on the waiting thread)
                //      that's why we pass hasNewItemInQueue = false 
                ThreadPool.QueueUserWorkItem(delegate
                {
                    DispatchImpl(false);
                }
                );
            };
            _isWorkItemReady = delegate(CallbackWorkItemInternal item)
            {
                return item.Item.IsReady;
            };
        }
        #endregion

        #region Public methods

        private readonly SlimLock _lock = new SlimLock();

        public void EnqueueCallback(CallbackWorkItem callback)
        {
            var internalItem = new CallbackWorkItemInternal(callback);
            if (_monitor != null)
            {
                internalItem.tsEnqueue = Stopwatch.GetTimestamp();
            }

            int queueDepth = _queue.Enqueue(internalItem);
            if (_monitor != null)
            {
                _monitor.CheckQueueDepth(queueDepth);
            }
        }

        public void Dispatch()
        {
            DispatchImpl(true);
        }

        public void Dispatch(CallbackWorkItem callback)
        {
            EnqueueCallback(callback);
            DispatchImpl(true);
        }

        public void DispatchAsync()
        {
            ThreadPool.QueueUserWorkItem(delegate { DispatchImpl(true); });
        }
        public void DispatchAsync(CallbackWorkItem callback)
        {
            EnqueueCallback(callback);
            // The enqueue comes before scheduling, so the pool thread can see the item.
            ThreadPool.QueueUserWorkItem(delegate { DispatchImpl(true); });
        }

        /// <summary>
        /// this method implements the thread-neutral algorithm: as the calling thread
        /// could be either from a multithreaded context or a singled threaded contex,
        /// and it can be either internal thread (e.g. NRT thread) or external thread
        /// (e.g. UI thread), we design the data structure to dispatch the call in a
        /// way that works efficiently in all above cases and is always correct!
        /// 
        /// service threads steals calling thread only when the queue is found empty,
        /// they don't continue dispatching the pending items in queue
        /// </summary>
        private void DispatchImpl(bool hasNewItemInQueue)
        {
            bool doItOnNextRound = true;

            // Entering with pending set makes the current holder loop again, so an item queued
            // during its last dequeue is not stranded.
            while (!_disposed && doItOnNextRound && _lock.TryLock(hasNewItemInQueue))
            {
                doItOnNextRound = false;
                bool hasBeenReleased = false;

                CallbackWorkItemInternal cb;

                do
                {
                    // Stops at the first item not yet ready, keeping queue order.
                    while (!_disposed && _queue.Dequeue(out cb, _isWorkItemReady))
                    {
                        // Disposing the token detaches the event, so a late Release from the
                        // callback raises nothing.
                        using (SlimLockReleaseToken token = new SlimLockReleaseToken(_lock))
                        {
                            token.ReleasedWithPending += _onReleasedWithPending;

                            CallbackArgs args = new CallbackArgs
                            {
                                DispatcherLockReleaseToken = token,
                                UserState = cb.Item.UserState,                            
                            };

                            // An exception from a callback is traced and swallowed so later items
                            // still run.
                            try
                            {
                                if (_monitor != null)
                                {
                                    cb.tsCallbackBegin = Stopwatch.GetTimestamp();
                                    _monitor.CheckDelay(cb.tsEnqueue, cb.tsCallbackBegin);
                                }

                                cb.Item.Callback(cb.Item.Sender, args);
                            }
                            catch (Exception e)
                            {
                                Trace.WriteLine(e.ToString());
                            }

                            // The callback released the lock, so this thread no longer owns the
                            // queue and must stop dequeuing.
                            if (token.IsReleased)
                            {
                                // this thread no longer have the lock: back off
                                doItOnNextRound = true;
                                hasBeenReleased = true;
                                break;
                            }
                        }
                    }
                } while (!_disposed && !hasBeenReleased && !_lock.TryRelease());
            }
        }

        public void Dispose()
        {
            if (_disposed)
            {
                return;
            }
            _disposed = true;

            CallbackWorkItemInternal cb;
            // Items left in the queue are dropped; only a disposable UserState is disposed, the
            // callback never runs.
            while (_queue.Dequeue(out cb))
            {
                IDisposable d = cb.Item.UserState as IDisposable;
                if (d != null)
                {
                    d.Dispose();
                }
            }
        }
        #endregion

        #region Data Members

        private readonly ConcurrentQueue<CallbackWorkItemInternal> _queue;
        private readonly EventHandler _onReleasedWithPending;
        private readonly Predicate<CallbackWorkItemInternal> _isWorkItemReady;

        /// <summary>
        /// performance monitor, will use Stopwatch if it isn't NULL
        /// </summary>
        private IPerformanceMonitor _monitor;
        private volatile bool _disposed;
        #endregion
    }
}

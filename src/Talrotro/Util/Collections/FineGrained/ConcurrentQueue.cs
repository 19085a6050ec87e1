/*
 * Provides a FIFO queue as a singly linked list with a sentinel head node, so producers touch only
 * _tail and consumers only _head, and each side can have its own lock. Either lock can be turned
 * off in the constructor for a side used by one thread only; ACQUIRE_LOCK and RELEASE_LOCK do
 * nothing for a null lock. Count is kept with Interlocked operations because enqueuers and
 * dequeuers hold different locks.
 */
using System;
using System.Threading;

namespace Talrotro.Util.Collections.FineGrained
{
    public class ConcurrentQueue<T>
    {
        #region Nested types

        class Node
        {
            public T		Value;
            public Node	  Next;
        }
        #endregion

        #region Constructors

        public ConcurrentQueue() : this(true, true)
        {
            
        }

        /// <summary>
        /// An empty queue has _head and _tail on the same empty sentinel node.
        /// </summary>
        public ConcurrentQueue(bool enqueueHasLock, bool dequeueHasLock)
        {
            if (dequeueHasLock)
            {
                _headLock = new object();
            }
            if (enqueueHasLock)
            {
                _tailLock = new object();
            }
            _head = _tail = new Node();
        }
        #endregion

        #region Public methods

        public int Count
        {
            get { return _count; }
        }

        public void Clear()
        {
            // Takes the head lock before the tail lock and releases them in reverse; this is the
            // only method that holds both.
            ACQUIRE_LOCK(_headLock);
            ACQUIRE_LOCK(_tailLock);
            try
            {
                // The last node becomes the new sentinel, and its value is cleared so the dropped
                // item isn't kept reachable.
                _head = _tail;
                _head.Value = default(T);
                _count = 0;
            }
            finally
            {
                RELEASE_LOCK(_tailLock);
                RELEASE_LOCK(_headLock);
            }
        }

        public int Enqueue(T item)
        {
            Node newTail = new Node { Value = item };
            ACQUIRE_LOCK(_tailLock);
            try
            {
                _tail.Next = newTail;
                _tail = newTail;
                // Returns the depth after this item, e.g. 1 for the first item into an empty
                // queue; because dequeuers change the counter too, the value may already be
                // outdated when read.
                return Interlocked.Increment(ref _count);
            }
            finally
            {
                RELEASE_LOCK(_tailLock);
            }
        }


        public bool Dequeue(out T item)
        {
            item = default(T);
            ACQUIRE_LOCK(_headLock);
            try
            {
                Node first = _head.Next;
                if (first != null)
                {
                    item = first.Value;
                    first.Value = default(T);
                    // The dequeued node becomes the new sentinel; clearing its Value first keeps
                    // the sentinel from holding the item.
                    _head = first;
                    Interlocked.Decrement(ref _count);
                    return true;
                }
            }
            finally
            {
                RELEASE_LOCK(_headLock);
            }
            return false;
        }

        /// <summary>
        /// Only the front item is tested: if condition rejects it, false is returned even when
        /// later items would pass, and the predicate runs while the head lock is held.
        /// </summary>
        public bool Dequeue(out T item, Predicate<T> condition)
        {
            item = default(T);
            ACQUIRE_LOCK(_headLock);
            try
            {
                Node first = _head.Next;
                if (first != null)
                {
                    if (condition(first.Value))
                    {
                        item = first.Value;
                        first.Value = default(T);
                        _head = first;
                        Interlocked.Decrement(ref _count);
                        return true;
                    }
                    return false;
                }
            }
            finally
            {
                RELEASE_LOCK(_headLock);
            }
            return false;
        }

        /// <summary>
        /// Returns the front item without removing it, or false with default(T) when the queue is
        /// empty.
        /// </summary>
        public bool Peek(out T item)
        {
            item = default(T);
            ACQUIRE_LOCK(_headLock);
            try
            {
                Node first = _head.Next;
                if (first != null)
                {
                    item = first.Value;
                    return true;
                }
            }
            finally
            {
                RELEASE_LOCK(_headLock);
            }
            return false;
        }
        #endregion

        #region Private methods

        private void ACQUIRE_LOCK(object o)
        {
            if (o != null)
            {
                Monitor.Enter(o);												
            }
        }

        private void RELEASE_LOCK(object o)
        {
            if (o != null)
            {
                Monitor.Exit(o);				
            }
        }
        #endregion

        #region Data Members

        private int				_count;
        /// <summary>
        /// _head is always the sentinel, and the first real item is _head.Next.
        /// </summary>
        private Node		  _head;
        private Node		  _tail;
        private readonly object _headLock;
        private readonly object	_tailLock;
        #endregion
    }
}

using System.Collections.Generic;

namespace PrideMex.Hosting
{
    /// <summary>
    /// Object for queuing "work" for subsequent delivery.
    /// </summary>
    /// <remarks>
    /// The class starts off in "closed" mode; adding "work" items (as of type T) invokes no delegate call
    /// but rather queues them.  In due course, you can call
    /// OpenGate to deliver all those queued items (quite possibly none at all) to the handler.
    /// 
    /// As the name implies this is a "one off" queue; we don't consume from it - the conceit
    /// is that the supply of items eventually stops (and begins to feed directly) but
    /// rather we effectively opt to bypass it from there on in.
    /// 
    /// By dint of the OpenGate call, undelivered "work" is fed immediately and at that point
    /// only delegate calls the delivery method is used.
    /// </remarks>
    /// <typeparam name="T">Item Type</typeparam>
    class GatedQueue<T>
    {
        public delegate void DeliveryHandler(T item);
        private DeliveryHandler _handler;

        /// <summary>
        /// The list is never cleared after opening; items stay held but are not delivered twice.
        /// </summary>
        private readonly List<T> _queue = new List<T>();
        private bool _isOpen;

        /// <summary>
        /// Recieve all pending objects and move on to immediate mode.
        /// </summary>
        public void OpenGate(DeliveryHandler handler)
        {
            // Items are delivered while the lock is held, so an Enqueue racing this waits and then
            // goes straight to the handler, never after the queue has been drained.
            lock (_queue)
            {
                foreach (T item in _queue)
                {
                    handler(item);
                }
                _handler = handler;
                _isOpen = true;
            }
        }

        public void Enqueue(T item)
        {
            // Reading without the lock saves locking after the gate opens; the check is repeated
            // under the lock.
            if (_isOpen)
            {
                _handler(item);
            }
            else
                lock (_queue)
                    if (_isOpen)
                        _handler(item);
                    else
                        _queue.Add(item);
        }
    }
}

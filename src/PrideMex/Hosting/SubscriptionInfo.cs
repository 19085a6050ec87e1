using System;
using PrideMex.Util;

namespace PrideMex.Hosting {
    /// <summary>
    /// Contains information about a callback. Mainly there to provide locking
    /// facilities.
    /// </summary>
    class SubscriptionInfo {

        /// <summary>
        /// Read without the lock by the Callback getter; Combine, the setter and ProcessMessage
        /// hold _lock.
        /// </summary>
        private MessageHandler _callback;
        private readonly string _subject;
        private readonly object _lock;

        /// <summary>
        /// Constructor.
        /// </summary>
        public SubscriptionInfo(string subject) {
            // An empty or null subject is rejected here, so Subject is always at least one
            // character long.
            if(subject == null) {
                throw new ArgumentNullException("subject");
            }
            if(subject.Length < 1) {
                throw new ArgumentException("subject");
            }
            _subject = subject;
            _lock = new object();
        }
			
        /// <summary>
        /// Combines delegates (multicast delegates)
        /// </summary>
        public void Combine(MessageHandler handler) {
            if(handler == null) {
                throw new ArgumentNullException("handler");
            }
            // The first handler is stored as it is; later ones are chained, so each message calls
            // every handler in the order they were added.
            lock(_lock) {
                _callback = _callback == null ? handler
                    : Delegate.Combine(_callback, handler) as MessageHandler;
            }
        }
			
        /// <summary>
        /// Gets/sets the callback.
        /// </summary>
        public MessageHandler Callback {
            get { return _callback; }
            set { 
                lock(_lock) {
                    _callback = value;
                }
            }
        }
			
        /// <summary>
        /// Gets the subject.
        /// </summary>
        public string Subject {
            get { return _subject; }
        }
			
        /// <summary>
        /// Calls the callback, if any. lock to protect Reset then Callback() check-n-do
        /// </summary>
        public void ProcessMessage(SCMessage message) {
            // The null check and the invocation sit under one lock, so a concurrent set of
            // Callback to null cannot land between them. Handlers run while the lock is held, so a
            // handler that sets Callback from another thread and waits for it will deadlock.
            lock(_lock) {
                if(_callback != null) {
                    _callback(message.Subject, message.Headers, message.Payload);
                }
            }
        }
    };
}

/*
 * Actions run on the caller's thread while the queue lock is held. OpenGate runs the held items in
 * the order they were queued. An exception from an action is traced and swallowed, so one failure
 * does not stop the remaining items. RouterProxy uses it to hold sends until its pipe connection
 * completes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace PrideMex.Hosting
{
    /// <summary>
    /// Holds queued actions until the gate is opened, then invokes them;
    /// once the gate is open, actions are invoked right away.
    /// </summary>
    internal class GatedDispatcher<T>
    {
        private class WorkItem
        {
            public Action<T> action;
            public T state;
        }

        public GatedDispatcher() { }

        public GatedDispatcher(Action<T> action)
        {
            _defaultAction = action;
        }

        public void OpenGate()
        {
            lock (_queue)
            {
                foreach (var item in _queue)
                {
                    Invoke(item.action, item.state);
                }
                // The flag is set inside the same lock after the queue is drained, so an Enqueue
                // from another thread waits and then runs after every item held before it.
                _isOpen = true;
            }
        }

        public void Enqueue(T state)
        {
            Enqueue(_defaultAction, state);
        }

        public void Enqueue(Action<T> action, T state)
        {
            // A per-call action overrides the default. When both are null the call throws before
            // taking the lock, so nothing is queued.
            action = action ?? _defaultAction;
            if (action == null)
            {
                throw new InvalidOperationException("Default action is not set");
            }
            lock (_queue)
            {
                if (_isOpen)
                {
                    Invoke(action, state);
                }
                else
                {
                    _queue.Add(new WorkItem { action = action, state = state });
                }
            }
        }

        private void Invoke(Action<T> action, T state)
        {
            try
            {
                action(state);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
            }
        }

        private bool _isOpen;
        private Action<T> _defaultAction;
        private readonly List<WorkItem> _queue = new List<WorkItem>();
    }
}

using System;
using System.Collections.Generic;
using System.Threading;

namespace PrideMex.Hosting
{
    /// <summary>
    /// A pool that keeps one work queue per thread.
    /// Requests may be processed out of order.
    /// </summary>
    internal class QueuePerThreadPool : IDisposable
    {
        private Thread[] threads;
        private Queue<WaitCallback>[] queues;
        private int nextQueueIndex;
        private int threadCount;
        private object poolLock = new object();

        public QueuePerThreadPool(int threadCount)
        {
            this.threadCount = threadCount;
            this.threads = new Thread[threadCount];
            this.queues = new Queue<WaitCallback>[threadCount];
            for (int i = 0; i < threadCount; i++)
            {
                // Each thread owns one queue, so items sent to different threads may run out of
                // order.
                Thread newThread = new Thread(ThreadFunction);
                this.threads[i] = newThread;
                newThread.IsBackground = true;
                newThread.Name = String.Format("QueuePerThreadPoolThread{0}", i);

                Queue<WaitCallback> newQueue = new Queue<WaitCallback>();
                this.queues[i] = newQueue;
                newThread.Start(newQueue);
            }
        }

        private static void ThreadFunction(object data)
        {
            Queue<WaitCallback> queue = data as Queue<WaitCallback>;
            while (true)
            {
                WaitCallback workItem;
                lock (queue)
                {
                    // The wait is released by a pulse from QueueWorkItem or Dispose, both of which
                    // enqueue first, so the Dequeue never finds the queue empty.
                    if (queue.Count == 0)
                    {
                        Monitor.Wait(queue);
                    }

                    workItem = queue.Dequeue();
                }

                if (workItem == null)
                {
                    // We got a null work item, which is our signal to exit
                    return;
                }

                // A throwing work item is not caught and ends this thread.
                workItem(null);
            }
        }

        /// <summary>
        /// Enqueue a work item to the pool
        /// </summary>
        public void QueueWorkItem(WaitCallback workItem)
        {
            // Round robin: with 3 threads, items go to queues 0, 1, 2, 0, and so on.
            lock (poolLock)
            {
                Queue<WaitCallback> queue = this.queues[nextQueueIndex];
                lock (queue)
                {
                    queue.Enqueue(workItem);
                    Monitor.Pulse(queue);
                }

                nextQueueIndex++;
                if (nextQueueIndex == threadCount)
                {
                    nextQueueIndex = 0;
                }
            }
        }

        /// <summary>
        /// As soon as the caller is finished, the QueuePerThreadPool is destroyed.
        /// Any un-executed tasks will be dropped. If the caller wants to wait for
        /// all tasks to complete before going it needs to wait for all tasks
        /// to complete before calling this method.
        /// </summary>
        public void Dispose()
        {
            foreach (Queue<WaitCallback> queue in this.queues)
            {
                lock (queue)
                {
                    // Pass null as the work item. This tells our threads
                    // to exit the main work loop
                    queue.Enqueue(null);
                    // The null sits behind any items already queued, so those still run before the
                    // thread exits.
                    Monitor.Pulse(queue);
                }
            }
        }

    }

}

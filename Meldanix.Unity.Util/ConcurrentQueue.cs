using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Unity.Util
{
    /// <summary>
    /// Implements a realistically concurrent queue.
    /// </summary>
    internal class ConcurrentQueue<T>
    {
        /// <summary>
        /// The underlying queue
        /// </summary>
        private readonly Queue<T> queue;

        /// <summary>
        /// Used to synchronize access
        /// </summary>
        private readonly object lockObject = new object();

        /// <summary>
        /// Constructs a <see cref="ConcurrentQueue{T}"/> instance.
        /// </summary>
        internal ConcurrentQueue()
        {
            queue = new Queue<T>();
        }

        /// <summary>
        /// Constructs a <see cref="ConcurrentQueue{T}"/> instance.
        /// </summary>
        internal ConcurrentQueue(int capacity)
        {
            queue = new Queue<T>(capacity);
        }

        /// <summary>
        /// Constructs a <see cref="ConcurrentQueue{T}"/> instance.
        /// </summary>
        internal ConcurrentQueue(IEnumerable<T> items)
        {
            queue = new Queue<T>(items);
        }

        /// <summary>
        /// Add the supplied item to the queue.
        /// </summary>
        internal void Enqueue(T item)
        {
            // Every operation takes the same lock, which makes each call atomic. A Count or Peek
            // followed by Dequeue is still two separate steps, and another thread can act in
            // between.
            lock (lockObject)
            {
                queue.Enqueue(item);
            }
        }

        /// <summary>
        /// Remove the next item from the queue and return it.
        /// </summary>
        internal T Dequeue()
        {
            lock (lockObject)
            {
                // An empty queue yields default(T) instead of throwing, so for reference types a
                // null result can mean either empty or a stored null.
                if (queue.Count <= 0)
                    return default(T);
                return queue.Dequeue();
            }
        }

        /// <summary>
        /// Get the number of items in the queue.
        /// </summary>
        internal int Count()
        {
            lock (lockObject)
            {
                return queue.Count;
            }
        }

        /// <summary>
        /// Return the next item on the queue without removing it.
        /// </summary>
        internal T Peek()
        {
            lock (lockObject)
            {
                if (queue.Count <= 0)
                    return default(T);
                return queue.Peek();
            }
        }

        /// <summary>
        /// Empty the queue.
        /// </summary>
        internal void Clear()
        {
            lock (lockObject)
            {
                queue.Clear();
            }
        }

        /// <summary>
        /// Get the entire queue as a list (leaving the queue contents intact)
        /// </summary>
        internal IEnumerable<T> ToList()
        {
            lock (lockObject)
            {
                // Returns a snapshot copy, and later changes to the queue do not show up in it.
                return queue.ToList();
            }
        }

        /// <summary>
        /// Dequeue the entire queue contents as a list.
        /// </summary>
        internal IEnumerable<T> DequeueAsList()
        {
            lock (lockObject)
            {
                // The copy and the Clear run under a single lock, so an item enqueued concurrently
                // is never lost between them.
                var list = queue.ToList();
                queue.Clear();
                return list;
            }
        }
    }
}

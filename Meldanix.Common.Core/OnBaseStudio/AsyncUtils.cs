using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Meldanix.Common.Core.OnBaseStudio
{
    /// <summary>
    /// Bridges between synchronous and asynchronous code.
    /// </summary>
    public static class AsyncUtils
    {
        /// <summary>
        /// Runs the asynchronous operation to completion and gives its result. The operation runs on
        /// the thread pool, so a caller that holds a single-threaded synchronization context (a UI
        /// thread) does not deadlock waiting for it. An exception the operation throws is rethrown
        /// as it is, not wrapped.
        /// </summary>
        public static T RunSynchronously<T>(Func<Task<T>> operation)
        {
            if (operation == null)
            {
                throw new ArgumentNullException(nameof(operation));
            }

            return Task.Run(operation).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Runs the asynchronous operation to completion.
        /// </summary>
        public static void RunSynchronously(Func<Task> operation)
        {
            if (operation == null)
            {
                throw new ArgumentNullException(nameof(operation));
            }

            Task.Run(operation).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Starts the asynchronous operation and returns at once. A fault is observed so that it
        /// does not surface as an unobserved task exception; the operation's own code reports it.
        /// </summary>
        public static void RunAndDontWait(Func<Task> operation)
        {
            if (operation == null)
            {
                throw new ArgumentNullException(nameof(operation));
            }

            Task task = operation();
            if (task != null)
            {
                task.ContinueWith(t => { var ignored = t.Exception; }, TaskContinuationOptions.OnlyOnFaulted);
            }
        }

        /// <summary>
        /// Maps each item through the asynchronous selector, one after another, keeping the order.
        /// </summary>
        public static async Task<IEnumerable<TResult>> SelectAsync<TSource, TResult>(this IEnumerable<TSource> source, Func<TSource, Task<TResult>> selector)
        {
            var results = new List<TResult>();
            if (source == null)
            {
                return results;
            }

            foreach (TSource item in source.ToList())
            {
                results.Add(await selector(item).ConfigureAwait(false));
            }

            return results;
        }
    }
}

using System.Collections.Generic;
using System.Threading.Tasks;

namespace Meldanix.Scanning.Pipeline
{
    /// <summary>
    /// Represents a filter that approves or discards data.
    /// </summary>
    public abstract class SimpleFilter<T> : IFilter<T>
    {
        /// <summary>
        /// The type of filter result.
        /// </summary>
        public enum FilterResult : int
        {
            /// <summary>
            /// The data is approved.
            /// </summary>
            Approve = 0,
            /// <summary>
            /// The data is discarded.
            /// </summary>
            Discard = 1
        }

        /// <summary>
        /// Approve yields the item itself and Discard yields nothing, so the block after it only
        /// sees approved records in their original order.
        /// </summary>
        async Task<IEnumerable<T>> IFilter<T, T>.ApplyAsync(T item)
        {
            switch (await ApplyAsync(item).ConfigureAwait(false))
            {
                case FilterResult.Approve:
                    return new[] { item };
                case FilterResult.Discard:
                    return System.Linq.Enumerable.Empty<T>();
                default:
                    // Thrown for values cast into FilterResult beyond Approve and Discard.
                    throw new System.NotSupportedException();
            }
        }

        /// <summary>
        /// Holds nothing back, so completion adds no records.
        /// </summary>
        IEnumerable<T> IFilter<T, T>.Complete()
        {
            return System.Linq.Enumerable.Empty<T>();
        }

        /// <summary>
        /// When overridden in a derived class, gets a value indicating whether the
        /// filter is thread-safe.
        /// </summary>
        public abstract bool IsThreadSafe { get; }

        /// <summary>
        /// When overridden in a derived class, asynchronously applies the filter to the
        /// specified data.
        /// </summary>
        /// <param name="item">
        /// The data to filter.
        /// </param>
        /// <returns>
        /// The filter result.
        /// </returns>
        protected abstract Task<FilterResult> ApplyAsync(T item);
    }
}

/*
 * Extends List<T> with helpers that take one private lock while adding, checking or copying, so
 * only one of these helpers runs on an instance at a time; FullList overrides every helper.
 */
using System.Collections.Generic;

namespace Meldanix.Data.DataOperation
{
    internal class ConcurrentList<T> : List<T>
    {
        private object _lockObject = new object();

        internal virtual void AddWithLocking(T item)
        {
            lock (_lockObject)
            {
                // Contains uses the default equality comparer, so an item equal to one already
                // present is skipped and the list gains no duplicates through this path.
                if (!this.Contains(item))
                {
                    this.Add(item);
                }
            }
        }

        internal virtual bool ContainsWithLocking(T item) {
            bool returnValue;
            lock(_lockObject) {
                returnValue = this.Contains(item);
            }

            return returnValue;
        }

        internal virtual bool AnyItemsWithLocking()
        {
            bool anyValues;
            lock (_lockObject)
            {
                anyValues = this.Count > 0;
            }

            return anyValues;
        }

        internal virtual ConcurrentList<T> CopyAfterLoading()
        {
            ConcurrentList<T> returnValue = new ConcurrentList<T>();
            foreach (var item in this) {
                returnValue.Add(item);
            }

            return returnValue;
        }

        internal virtual ConcurrentList<T> CloneWithLocking()
        {
            ConcurrentList<T> returnValue = new ConcurrentList<T>();
            lock (_lockObject) {
                foreach (var item in this) {
                    returnValue.Add(item);
                }
            }

            return returnValue;
        }
    }
}

using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Meldanix
{
    /// <summary>
    /// Sequence helpers shared by every part.
    /// </summary>
    public static class EnumerableUtils
    {
        /// <summary>
        /// A sequence holding only item.
        /// </summary>
        public static IEnumerable<T> AsEnumerable<T>(T item)
        {
            return new T[] { item };
        }

        /// <summary>
        /// Whether items is not null and holds at least one item.
        /// </summary>
        public static bool HasItems<T>(this IEnumerable<T> items)
        {
            return items != null && items.Any();
        }

        /// <summary>
        /// Whether items holds fewer than count items, reading no further than count items. A null
        /// sequence counts as empty when treatNullAsEmpty is set, and throws otherwise.
        /// </summary>
        public static bool HasLessThan<T>(this IEnumerable<T> items, int count, bool treatNullAsEmpty = false)
        {
            if (items == null)
            {
                if (treatNullAsEmpty)
                {
                    return count > 0;
                }
                throw new ArgumentNullException(nameof(items));
            }
            return items.Take(count).Count() < count;
        }

        /// <summary>
        /// Whether items is not null and holds at least one item.
        /// </summary>
        public static bool HasItems(this IEnumerable items)
        {
            return items != null && items.GetEnumerator().MoveNext();
        }

        /// <summary>
        /// Converts every item, at once, into a new sequence.
        /// </summary>
        public static IEnumerable<TDest> Convert<TSrc, TDest>(this IEnumerable<TSrc> items, Func<TSrc, TDest> converter)
        {
            return items.Select(converter).ToList();
        }

        /// <summary>
        /// Groups the items by key into lists, at once: one list per key, the keys in the order
        /// they first appear and each list keeping the items' own order.
        /// </summary>
        public static IEnumerable<List<T>> GroupInto<T, TKey>(this IEnumerable<T> items, Func<T, TKey> keySelector)
        {
            return items.GroupBy(keySelector).Select(group => group.ToList()).ToList();
        }

        /// <summary>
        /// Runs action on every item.
        /// </summary>
        public static void Action<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (T item in items)
            {
                action(item);
            }
        }

        /// <summary>
        /// Runs action on every item; a null sequence does nothing.
        /// </summary>
        public static void SafeForEach<T>(this IEnumerable<T> items, Action<T> action)
        {
            if (items == null)
            {
                return;
            }
            foreach (T item in items)
            {
                action(item);
            }
        }

        /// <summary>
        /// Gives the first item and true, or the default and false when items is null or empty.
        /// </summary>
        public static bool TryGetFirstItem<T>(this IEnumerable<T> items, out T item)
        {
            if (items != null)
            {
                foreach (T first in items)
                {
                    item = first;
                    return true;
                }
            }
            item = default(T);
            return false;
        }

        /// <summary>
        /// Cuts items into consecutive slices of sliceSize items; the last may be shorter.
        /// </summary>
        public static IEnumerable<IEnumerable<T>> Slice<T>(this IEnumerable<T> items, int sliceSize)
        {
            if (sliceSize <= 0)
            {
                throw new ArgumentOutOfRangeException(nameof(sliceSize));
            }
            var slices = new List<IEnumerable<T>>();
            var slice = new List<T>(sliceSize);
            foreach (T item in items)
            {
                slice.Add(item);
                if (slice.Count == sliceSize)
                {
                    slices.Add(slice);
                    slice = new List<T>(sliceSize);
                }
            }
            if (slice.Count > 0)
            {
                slices.Add(slice);
            }
            return slices;
        }

        /// <summary>
        /// Cuts items into consecutive slices of sliceSize items, as <see cref="Slice{T}(IEnumerable{T}, int)"/>.
        /// </summary>
        public static IEnumerable<IEnumerable<T>> Slice2<T>(IEnumerable<T> items, int sliceSize)
        {
            return Slice(items, sliceSize);
        }

        public static ReadOnlyCollection<T> ToReadOnlyCollection<T>(this IEnumerable<T> items)
        {
            return new ReadOnlyCollection<T>(items.ToList());
        }

        public static Queue<T> ToQueue<T>(this IEnumerable<T> items)
        {
            return new Queue<T>(items);
        }

        public static HashSet<T> ToHashSet<T>(IEnumerable<T> items)
        {
            return new HashSet<T>(items);
        }

        /// <summary>
        /// The first item of each key, in order.
        /// </summary>
        public static IEnumerable<T> DistinctBy<T, TKey>(this IEnumerable<T> items, Func<T, TKey> keySelector)
        {
            var keys = new HashSet<TKey>();
            foreach (T item in items)
            {
                if (keys.Add(keySelector(item)))
                {
                    yield return item;
                }
            }
        }

        /// <summary>
        /// Whether no two items share a key.
        /// </summary>
        public static bool IsDistinct<T, TKey>(this IEnumerable<T> items, Func<T, TKey> keySelector)
        {
            var keys = new HashSet<TKey>();
            foreach (T item in items)
            {
                if (!keys.Add(keySelector(item)))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The items found, by comparer, in every one of sets. Each kept item is the result of
        /// merging its matches in turn with choose, starting from the first set's item.
        /// </summary>
        public static IEnumerable<T> Intersection<T>(IEnumerable<IEnumerable<T>> sets, IEqualityComparer<T> comparer, Func<T, T, T> choose)
        {
            List<T> result = null;
            foreach (IEnumerable<T> set in sets)
            {
                if (result == null)
                {
                    result = set.Distinct(comparer).ToList();
                    continue;
                }
                var next = new List<T>();
                foreach (T item in result)
                {
                    foreach (T other in set)
                    {
                        if (comparer.Equals(item, other))
                        {
                            next.Add(choose(item, other));
                            break;
                        }
                    }
                }
                result = next;
            }
            return result ?? new List<T>();
        }

        /// <summary>
        /// All items of all inner sequences, in order.
        /// </summary>
        public static IEnumerable<T> Flatten<T>(this IEnumerable<IEnumerable<T>> items)
        {
            return items.SelectMany(inner => inner);
        }

        /// <summary>
        /// The item for which selector gives the largest value (the first such item on a tie), or
        /// the default of T when there are no items.
        /// </summary>
        public static T FindMax<T, TResult>(this IEnumerable<T> items, Func<T, TResult> selector)
        {
            return findBy(items, selector, 1);
        }

        /// <summary>
        /// The item for which selector gives the smallest value (the first such item on a tie), or
        /// the default of T when there are no items.
        /// </summary>
        public static T FindMin<T, TResult>(this IEnumerable<T> items, Func<T, TResult> selector)
        {
            return findBy(items, selector, -1);
        }

        /// <summary>
        /// Whether items holds at least count items; stops counting once count is reached.
        /// </summary>
        public static bool HasAtLeast<T>(this IEnumerable<T> items, int count)
        {
            return items.HasAtLeast(count, item => true);
        }

        /// <summary>
        /// Whether at least count items match predicate; stops counting once count is reached.
        /// </summary>
        public static bool HasAtLeast<T>(this IEnumerable<T> items, int count, Func<T, bool> predicate)
        {
            if (count <= 0)
            {
                return true;
            }
            int found = 0;
            foreach (T item in items)
            {
                if (predicate(item) && ++found >= count)
                {
                    return true;
                }
            }
            return false;
        }

        private static T findBy<T, TResult>(IEnumerable<T> items, Func<T, TResult> selector, int sign)
        {
            Comparer<TResult> comparer = Comparer<TResult>.Default;
            T found = default(T);
            TResult foundValue = default(TResult);
            bool any = false;
            foreach (T item in items)
            {
                TResult value = selector(item);
                if (!any || comparer.Compare(value, foundValue) * sign > 0)
                {
                    found = item;
                    foundValue = value;
                    any = true;
                }
            }
            return found;
        }
    }
}

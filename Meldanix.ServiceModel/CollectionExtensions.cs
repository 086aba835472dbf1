using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.ServiceModel
{
	/// <summary>
	/// Extension methods for interfaces in the <see cref="System.Collections"/> or <see
	/// cref="System.Collections.Generic"/> namespaces.
	/// </summary>
	public static class CollectionExtensions
	{
		/// <summary>
		/// Adds all the items in the specified <paramref name="things"/> to the specified <paramref
		/// name="collection"/>.
		/// </summary>
		/// <typeparam name="T">The type of the elements in the <paramref name="collection"/>.</typeparam>
		/// <param name="collection">
		/// The collection in which to place the specified <paramref name="things"/>. Cannot be null.
		/// </param>
		/// <param name="things">The items to be added. Cannot be null.</param>
		public static void AddRange<T>(this ICollection<T> collection, IEnumerable<T> things)
		{
			RContract.RequiresNotNull(collection, nameof(collection));
			RContract.RequiresNotNull(things, nameof(things));

			foreach (T thing in things)
			{
				collection.Add(thing);
			}
		}

		/// <summary>
		/// Transforms a sequence of key/value pairs into a dictionary.
		/// </summary>
		/// <typeparam name="TKey">The type of key stored in the source sequence.</typeparam>
		/// <typeparam name="TValue">The type of value stored in the source sequence.</typeparam>
		/// <param name="source">
		/// The sequence to transform into a dictionary. Cannot be null.
		/// </param>
		/// <returns>A new dictionary containing the key/value pairs in the source sequence.</returns>
		public static Dictionary<TKey, TValue> ToDictionary<TKey, TValue>(
			this IEnumerable<KeyValuePair<TKey, TValue>> source)
		{
			RContract.RequiresNotNull(source, nameof(source));

			// Because the keys go straight into a Dictionary, a duplicate key throws instead of
			// overwriting the earlier value.
			return source.ToDictionary(kvp => kvp.Key, kvp => kvp.Value);
		}

		/// <summary>
		/// Removes any items from the specified list that exceed the specified maximum count.
		/// </summary>
		/// <typeparam name="T">The type of the elements in the list.</typeparam>
		/// <param name="list">
		/// The list whose excess items should be removed. Cannot be null.
		/// </param>
		/// <param name="maxCount">The desired count of items in the list.</param>
		/// <exception cref="ArgumentOutOfRangeException">
		/// The <paramref name="maxCount"/> was less than 0.
		/// </exception>
		public static void TrimTo<T>(this List<T> list, int maxCount)
		{
			RContract.RequiresNotNull(list, nameof(list));
			if (maxCount < 0)
			{
				throw new ArgumentOutOfRangeException(nameof(maxCount));
			}

			// Example: Count 10 and maxCount 4 give an excess of 6, so RemoveRange(4, 6) drops the
			// items at indexes 4 to 9. When the list is already short enough, excess is zero or
			// negative and nothing is removed.
			int excess = list.Count - maxCount;
			if (excess > 0)
			{
				// The items at the front are kept and the tail is dropped, so the list's order
				// decides which items survive.
				list.RemoveRange(maxCount, excess);
			}
		}

		/// <summary>
		/// True when every item of <paramref name="items"/> is in <paramref name="source"/>; an empty
		/// <paramref name="items"/> is contained in any source.
		/// </summary>
		public static bool ContainsAll<T>(this IEnumerable<T> source, IEnumerable<T> items)
		{
			RContract.RequiresNotNull(source, nameof(source));
			RContract.RequiresNotNull(items, nameof(items));

			HashSet<T> set = new HashSet<T>(source);
			return items.All(set.Contains);
		}

		/// <summary>
		/// Returns the element that has the smallest value as determined by the specified selector.
		/// </summary>
		/// <typeparam name="T">The type of the elements to consider.</typeparam>
		/// <param name="source">The sequence whose smallest element should be returned. Cannot be
		/// null.</param>
		/// <param name="selector">Indicates the value whose magnitude should be evaluated. Cannot
		/// be null.</param>
		/// <returns>The element with the smallest value as determined by the specified <paramref
		/// name="selector"/>; or the default value for <typeparamref name="T"/> if the specified
		/// <paramref name="source"/> had no elements.</returns>
		public static T MinBy<T>(this IEnumerable<T> source, Func<T, IComparable> selector)
		{
			RContract.RequiresNotNull(source, nameof(source));
			RContract.RequiresNotNull(selector, nameof(selector));

			// An empty source never enters the loop, so the default of T comes back, which is null
			// for reference types.
			T bestItem = default;
			IComparable bestValue = null;

			foreach (T item in source)
			{
				IComparable value = selector(item);
				// The comparison is strict, so on a tie the earliest element wins. A null from the
				// selector leaves bestValue null, and the next element then replaces it.
				if ((null == bestValue) || (bestValue.CompareTo(value) > 0))
				{
					bestItem = item;
					bestValue = value;
				}
			}

			return bestItem;
		}

		/// <summary>
		/// Returns the element that has the largest value as determined by the specified selector.
		/// </summary>
		/// <typeparam name="T">The type of the elements to consider.</typeparam>
		/// <param name="source">The sequence whose largest element should be returned. Cannot be
		/// null.</param>
		/// <param name="selector">Indicates the value whose magnitude should be evaluated. Cannot
		/// be null.</param>
		/// <returns>The element with the largest value as determined by the specified <paramref
		/// name="selector"/>; or the default value for <typeparamref name="T"/> if the specified
		/// <paramref name="source"/> had no elements.</returns>
		public static T MaxBy<T>(this IEnumerable<T> source, Func<T, IComparable> selector)
		{
			RContract.RequiresNotNull(source, nameof(source));
			RContract.RequiresNotNull(selector, nameof(selector));

			T bestItem = default;
			IComparable bestValue = null;

			foreach (T item in source)
			{
				IComparable value = selector(item);
				// This mirrors MinBy with the comparison reversed. Ties keep the first element,
				// and an empty source yields default.
				if ((null == bestValue) || (bestValue.CompareTo(value) < 0))
				{
					bestItem = item;
					bestValue = value;
				}
			}

			return bestItem;
		}
	}
}

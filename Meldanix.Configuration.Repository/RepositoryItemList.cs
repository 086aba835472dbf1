using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;

namespace Meldanix.Configuration.Repository
{
	/// <summary>
	/// Represents a list that maintains both sort and search capabilities.
	/// </summary>
	/// <typeparam name="T">The type of the objects in this list, which must implement <see cref="IRepositoryItem" />.</typeparam>
	public class RepositoryItemList<T> : IEnumerable<T> where T : class, IRepositoryItem
	{
		#region Private Fields

		/// <summary>
		/// The sorted list decides uniqueness and order; the dictionary only gives fast lookup by
		/// database ID.
		/// </summary>
		private readonly RepositoryItemSortedList _list = new RepositoryItemSortedList();
		private readonly Dictionary<long, T> _databaseId2Item = new Dictionary<long, T>();

		#endregion

		#region Constructor

		/// <summary>
		/// Initializes an empty instance of the <see cref="RepositoryItemList{T}" /> class.
		/// </summary>
		public RepositoryItemList()
		{
		}

		/// <summary>
		/// Initializes an instance of the <see cref="RepositoryItemList{T}" /> class, populating it with the given
		/// enumerable.
		/// </summary>
		/// <param name="list">An enumerable collection used to populate this list.</param>
		public RepositoryItemList(IEnumerable<T> list)
		{
			AddRange(list);
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets the number of objects in this list.
		/// </summary>
		public int Count => _list.Count;

		#endregion

		#region Public Methods

		/// <summary>
		/// Inserts an object into the list.
		/// </summary>
		/// <param name="item">The item to add to this list; this cannot be <c>null</c>.</param>
		/// <returns>Returns <c>true</c> if successful; if an item already exists with the same identifier, this method will return
		/// <c>false</c> without adding the item to this list.</returns>
		public bool Add(T item)
		{
			// The item is indexed only if the sorted list accepts it, so rejected duplicates never
			// replace the entry in the dictionary.
			if (!_list.Add(item))
			{
				return false;
			}

			// The indexer overwrites, so two accepted items with the same database ID leave only
			// the later one findable by Find.
			_databaseId2Item[item.ID.DatabaseID] = item;
			return true;
		}

		/// <summary>
		/// Attempts to insert all object in the enumerable collection.
		/// </summary>
		/// <param name="list">An enumerable collection to enter into this list.</param>
		public void AddRange(IEnumerable<T> list)
		{
			foreach (T item in list)
			{
				Add(item);
			}
		}

		/// <summary>
		/// Removes an object at a particular place.
		/// </summary>
		/// <param name="item">The item to remove.</param>
		public bool Remove(T item)
		{
			if (_list.Remove(item))
			{
				// Removing by database ID could drop a different item indexed under that ID; see
				// the overwrite note in Add.
				_databaseId2Item.Remove(item.ID.DatabaseID);
				return true;
			}

			return false;
		}

		/// <summary>
		/// Removes all objects in the enumerable collection.
		/// </summary>
		/// <param name="list">A collection used in removal.</param>
		public void RemoveRange(IEnumerable<T> list)
		{
			foreach (T item in list)
			{
				Remove(item);
			}
		}

		/// <summary>
		/// Finds an item by id.
		/// </summary>
		/// <param name="databaseId">The databaseId of the item you are trying to find.</param>
		/// <returns>If the definition is found, the instance of the definition of type T.
		/// Otherwise, <code>null</code>.</returns>
		public T Find(long databaseId)
		{
			T result;
			if(_databaseId2Item.TryGetValue(databaseId, out result))
			{
				return result;
			}
			return null;
		}

		/// <summary>
		/// Finds an item by ItemID.
		/// </summary>
		/// <param name="id">The ItemID of the item you are trying to find.</param>
		/// <returns>If the definition is found, the instance of the definition of type T.
		/// Otherwise, <code>null</code>.</returns>
		public T Find(ItemID id)
		{
			RepositoryItemType type;
			if (RepositoryReflectionUtils.TryGetRepositoryItemTypeForType(typeof(T), out type))
			{
				RepositoryItemType idType = id.Type;
				// Computed IDs are treated as Folder, so Find works for generated primary
				// components.
				if (idType == RepositoryItemType.Computed)
				{
					// The ItemIds for generated primary components will have a type of Computed, which is not what they should be.
					idType = RepositoryItemType.Folder;
				}
				// A mismatched type returns null even if the database ID exists, and so does a T
				// with no mapped repository type.
				if (type != idType)
				{
					// Do not look for IDs that are not of the correct type.
					return null;
				}

				return Find(id.DatabaseID);
			}

			return null;
		}

		/// <summary>
		/// Finds components equal to this filter criteria.
		/// </summary>
		/// <param name="filter">The filter criteria to use in the search.</param>
		/// <returns>Returns a list of items fufilling this criteria.</returns>
		public RepositoryItemList<T> Where(Predicate<T> filter)
		{
			var newList = new RepositoryItemList<T>();
			// The result is a new list holding the same item instances, so it goes through Add and
			// duplicates are rejected again.
			foreach (T item in _list.Cast<T>())
			{
				if (filter(item))
				{
					newList.Add(item);
				}
			}
			return newList;
		}

		/// <summary>
		/// Finds components equal to this filter criteria.
		/// </summary>
		/// <param name="filterAsync">The filter criteria to use in the search.</param>
		/// <returns>Returns a list of items fufilling this criteria.</returns>
		public async Task<RepositoryItemList<T>> WhereAsync(Func<T, Task<bool>> filterAsync)
		{
			var newList = new RepositoryItemList<T>();
			foreach (T item in _list.Cast<T>())
			{
				// Filters run one after another, not in parallel, so the total time is the sum of
				// all the filter calls.
				if (await filterAsync(item))
				{
					newList.Add(item);
				}
			}
			return newList;
		}

		/// <summary>
		/// Sorts components based upon this sort function.
		/// </summary>
		/// <param name="keySelector">The function that selects the key to use in the sorting.</param>
		/// <returns>Returns a list of items in sorted order.</returns>
		public async Task<IEnumerable<T>> SortAsync<Tkey>(Func<T, Task<Tkey>> keySelector)
        {
			var keyAndItemList = new List<Tuple<Tkey, T>>();
			foreach (T item in _list.Cast<T>())
			{
				// Keys are computed once per item up front, because OrderBy needs synchronous
				// keys.
				keyAndItemList.Add(Tuple.Create(await keySelector(item), item));
			}
			// OrderBy is stable and runs lazily, but the keys have already been computed, so
			// enumerating the result again does not call the selector again.
			return keyAndItemList.OrderBy(o => o.Item1).Select(o => o.Item2);
		}

        /// <summary>
        /// Sorts components based upon this sort function.
        /// </summary>
        /// <typeparam name="Tkey">The type of the key.</typeparam>
        /// <param name="list">Repository List</param>
        /// <param name="keySelector">The function that indicates the key to use in the sorting.</param>
        /// <returns>Returns a list of items in sorted order.</returns>
        public static async Task<IEnumerable<T>> SortAsync<Tkey>(IEnumerable<T> list, Func<T, Task<Tkey>> keySelector) 
        {
            var keyAndItemList = new List<Tuple<Tkey, T>>();
            foreach (T item in list)
            {
                keyAndItemList.Add(Tuple.Create(await keySelector(item), item));
            }

            return keyAndItemList.OrderBy(o => o.Item1).Select(o => o.Item2);
        }

        /// <summary>
        /// Sorts components by name.
        /// </summary>
        /// <returns>Returns a list of items in sorted order.</returns>
        public Task<IEnumerable<T>> SortByNameAsync()
        {
            return SortAsync(o => o.GetNameAsync());
        }

        /// <summary>
        /// Sorts components by display name.
        /// </summary>
        /// <returns>Returns a list of items in sorted order.</returns>
        public Task<IEnumerable<T>> SortByDisplayNameAsync()
        {
            return SortAsync(o => o.GetDisplayNameAsync());
        }

		#endregion

		#region IEnumerable<T> Implementation

		/// <summary>
		/// Returns an enumerator that iterates through this list.
		/// </summary>
		public IEnumerator<T> GetEnumerator()
		{
			return _list.Cast<T>().GetEnumerator();
		}

		/// <summary>
		/// Returns an enumerator that iterates through this list.
		/// </summary>
		IEnumerator IEnumerable.GetEnumerator()
		{
			// Goes straight to the inner list without the cast; its items are the same as those
			// from the generic enumerator.
			return _list.GetEnumerator();
		}
		#endregion
	}
}

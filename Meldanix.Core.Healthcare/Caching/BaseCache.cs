/*
 * Concurrent ID-keyed cache that loads missing items on demand. GetItemByID reads the dictionary
 * and, on a miss, asks the subclass through OnCacheMiss. A non-null result is stored; a null
 * result is returned without being cached, so the next call for that ID asks again.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace Meldanix.Core.Healthcare.Caching
{
	interface ILookupOnFailureCache<TKey, TValue>
	{
		IEnumerable<TValue> GetAllItems();
		TValue GetItemByID(TKey ID);
	}

	internal abstract class BaseCache<TKey, TValue> : ILookupOnFailureCache<TKey, TValue> where TValue : class
	{
		protected readonly ConcurrentDictionary<TKey, TValue> _itemByIDLookup = new ConcurrentDictionary<TKey, TValue>();

		public IEnumerable<TValue> GetAllItems()
		{
			return _itemByIDLookup.Values;
		}

		public TValue GetItemByID(TKey ID)
		{
			TValue item = null;
			if (!_itemByIDLookup.TryGetValue(ID, out item))
			{
				item = OnCacheMiss(ID);
				if (item != null)
				{
					_itemByIDLookup.TryAdd(ID, item);
				}
			}
			return item;
		}

		protected abstract TValue OnCacheMiss(TKey ID);

		protected abstract TKey GetIndexForItem(TValue item);
	}
}

/*
 * Caches coded entries by ID on top of BaseCache, fetching single entries or whole types from
 * ICodedEntryDataAccess. A single miss goes through OnCacheMiss. GetCodedEntriesByType loads a
 * type's full list once, adds each entry under its ID and records the type in _loadedTypes, so
 * later calls filter the cached values instead.
 */
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Core.Healthcare.Data;

namespace Meldanix.Core.Healthcare.Caching
{
	internal sealed class CodedEntryCache : BaseCache<long, CodedEntry>
	{
		readonly ICodedEntryDataAccess _dataAccess;
		/// <summary>
		/// Types whose full list has been fetched; only the presence of the key is checked.
		/// </summary>
		readonly System.Collections.Concurrent.ConcurrentDictionary<CodedEntryType, bool> _loadedTypes = new System.Collections.Concurrent.ConcurrentDictionary<CodedEntryType, bool>();

		public CodedEntryCache(ICodedEntryDataAccess dataAccess)
		{
			Guard.VerifyArgumentNotNull(dataAccess, "dataAccess");
			_dataAccess = dataAccess;
		}

		protected override CodedEntry OnCacheMiss(long ID)
		{
			return _dataAccess.GetCodedEntriesByID(ID);
		}

		protected override long GetIndexForItem(CodedEntry item)
		{
			return item.ID;
		}

		/// <summary>
		/// If the full list of this type was loaded before, the cached entries are returned.
		/// Otherwise the full list is loaded and cached.
		/// </summary>
		public System.Collections.Generic.IEnumerable<CodedEntry> GetCodedEntriesByType(CodedEntryType codedEntryType)
		{
			// Entries cached one at a time through GetItemByID also match here, so this list is
			// returned only once the type is marked loaded.
			var localCodedEntries = _itemByIDLookup.Values.Where(c => c.CodedEntryID == codedEntryType).ToList();
			if (_loadedTypes.ContainsKey(codedEntryType))
			{
				return localCodedEntries;
			}
			var entries = _dataAccess.GetCodedEntriesByType(codedEntryType);
			foreach (var entry in entries)
			{
				_itemByIDLookup.TryAdd(GetIndexForItem(entry), entry);
			}
			_loadedTypes.TryAdd(codedEntryType, true);
			return entries;
		}
	}
}

using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Core.Healthcare.Data;

namespace Meldanix.Core.Healthcare.Caching
{
	/// <summary>
	/// Caches coded entries by ID, backed by the coded entry data access.
	/// </summary>
	internal sealed class CodedEntryCache : BaseCache<long, CodedEntry>
	{
		readonly ICodedEntryDataAccess _dataAccess;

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
		/// If any entry of this type is already cached, only the cached entries are returned. If a
		/// single entry was cached earlier by ID, that one entry may hide the other entries of the
		/// same type. Otherwise the full list is loaded and cached.
		/// </summary>
		public System.Collections.Generic.IEnumerable<CodedEntry> GetCodedEntriesByType(CodedEntryType codedEntryType)
		{
			var localCodedEntries = _itemByIDLookup.Values.Where(c => c.CodedEntryID == codedEntryType).ToList();
			if (localCodedEntries.Any())
			{
				return localCodedEntries;
			}
			var entries = _dataAccess.GetCodedEntriesByType(codedEntryType);
			foreach (var entry in entries)
			{
				_itemByIDLookup.TryAdd(GetIndexForItem(entry), entry);
			}
			return entries;
		}
	}
}

/*
 * Adapts a KeySet to the common keyset contract. It resolves the primary keyword type from the
 * data context and wraps keyset data searches in KeysetDataResultsAdapter instances.
 */
using Meldanix.Common.Core.Adapters;
using Meldanix.Common.Core.Keywords;
using Meldanix.Core;
using Meldanix.Disconnected.Core.Data;
using Meldanix.Disconnected.Core.DataContexts;

namespace Meldanix.Disconnected.Core.Adapters
{
	internal class KeysetAdapter : KeysetAdapterBase<KeySet>
	{
		public KeysetAdapter(KeySet keyset) : base(keyset)
		{
		}

		public override Meldanix.Common.Core.Keywords.KeywordType PrimaryKeywordType
		{
			get
			{
				KeywordTypeList ktl = new KeywordTypeList();
				// Loads a keyword type list from the data object found for PrimaryKeywordTypeID,
				// then finds that same ID in it, so a new list is built on every get.
				ktl.Load(new DataObjectLoader(OnBaseDataContext.GetItemByID<Data.Obsolete.KeywordTypeDataObject>(DataObject.PrimaryKeywordTypeID).AsEnumerable()));
				return ktl.Find(DataObject.PrimaryKeywordTypeID);
			}
		}

		public override IKeysetDataResultsAdapter FindData(string normalizedValue)
		{
			// The value is expected in normalized form and is passed on unchanged.
			return new KeysetDataResultsAdapter(DataObject.FindData(normalizedValue));
		}

		public override IKeysetDataResultsAdapter FindDataForKeysetDataInstanceID(string normalizedValue, long keysetDataInstanceID)
		{
			return new KeysetDataResultsAdapter(DataObject.FindDataForKeysetDataInstanceID(normalizedValue, keysetDataInstanceID));
		}
	}
}

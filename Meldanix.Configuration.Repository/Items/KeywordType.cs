/*
 * Wraps a keyword-type record as a repository item and exposes its data type, length, masks and
 * flag bits as properties. Conversions between normalized and localized value strings go to
 * KeywordValueUtility, using a keyword-type object that is built from the record on first use.
 * Lookups by ID check the repository's system keyword types first and then fall back to the
 * general repository. The IKeywordTypeRepositoryItem members forward to the typed methods and turn
 * IRepositoryItem arguments into CurrencyFormat.
 */
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Core;
using Meldanix.Core.Workflow.Common.Flags;
using Meldanix.Data.Legacy.Extensions;
using FenteLor;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using static Meldanix.Common.Guard;
using static Meldanix.Configuration.Repository.Items.Helpers.PropertyHelper;

namespace Meldanix.Configuration.Repository.Items
{
	[RepositoryItem(RepositoryItemType.KeywordType)]
	public class KeywordType : RepositoryItem<keytypetable>, IKeywordTypeRepositoryItem
	{
		#region Locals
		private Lazy<Meldanix.Common.Core.Keywords.KeywordType> _keywordType;
		#endregion

		#region Constructor
		public KeywordType(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData) :
			base(repository, itemType, itemData, keytypetable.Columns.KEYTYPENUM, keytypetable.Columns.KEYTYPE, fnGetID, fnSetID, fnGetName, fnSetName)
		{
			// PublicationOnly lets concurrent first reads each run the conversion while only one
			// result is kept, and an exception from the conversion is not cached, so the next read
			// tries again.
			_keywordType = new Lazy<Meldanix.Common.Core.Keywords.KeywordType>(
				() => this.dataObject.As<Meldanix.Common.Core.Keywords.KeywordType>(),
				LazyThreadSafetyMode.PublicationOnly);
		}
		#endregion

		#region Publics

		public KeywordDataType DataType => (KeywordDataType)this.dataObject.datatype;

		public bool IsAlphanumeric
		{
			get
			{
				// Alphabetic, ASCII, Alphanumeric and DateTime give true; every other data type
				// falls through to false.
				switch (DataType)
				{
					case KeywordDataType.Alphabetic:
					case KeywordDataType.ASCII:
					case KeywordDataType.Alphanumeric:
					case KeywordDataType.DateTime:
						return true;
				}

				return false;
			}
		}

		public long Length => this.dataObject.keytypelen;

		/// <summary>
		/// Each read blocks on an asynchronous lookup, building the ID from the record's currency
		/// format number.
		/// </summary>
		public CurrencyFormat CurrencyFormat => AsyncUtils.RunSynchronously(() => CurrencyFormat.FromIDAsync(this.Repository, new ItemID(RepositoryItemType.CurrencyFormat, this.dataObject.currencyformatnum), CancellationToken.None));

		public bool IsCaseSensitive => this.dataObject.keytypeflags2.IsFlagSet(KeyTypeFlags2.CASE_SENSITIVE);

		public bool IsMasked => !string.IsNullOrEmpty(dataObject.keytypemask);

		public string Mask => this.dataObject.keytypemask;

		public string SecurityMask => this.dataObject.securitymask;

		/// <summary>
		/// Replaces each literal backslash-3-2 sequence with a space; for example, A\32B becomes A
		/// B.
		/// </summary>
		public string StaticMask => this.dataObject.staticstring.Replace("\\32", " ");

		public bool MaskedStored => this.dataObject.keytypeflags.IsFlagSet(KeyTypeFlags.MASKED_STORED);

		public bool FullEntryRequired => this.dataObject.keytypeflags.IsFlagSet(KeyTypeFlags.KEY_VALUES_FULL_ENTRY_REQUIRED);

		public bool UseKeywordDataSet => this.dataObject.keytypeflags.IsFlagSet(KeyTypeFlags.KEY_USE_KEYWORD_DATA_SET);

		public bool IsPadded => this.dataObject.keytypeflags2.IsFlagSet(KeyTypeFlags2.PADDED);

		/// <summary>
		/// An item counts as a system keyword type only when its ID is saved and its record number
		/// is negative.
		/// </summary>
		public bool IsSystemKeywordType => this.ID.IsSaved && this.dataObject.keytypenum < 0;
		#endregion

		#region Publics

		public bool NormalizedString2LocalizedString(string normalizedString, CurrencyFormat currencyFormat, out string localizedString)
		{
			// The currency format is passed on only for Currency data types; every other type gets
			// null.
			return KeywordValueUtility.TryGetLocalizedFromNormalized(_keywordType.Value, DataType == KeywordDataType.Currency ? currencyFormat : null, normalizedString, out localizedString);
		}

		public bool LocalizedString2NormalizedString(string localizedString, CurrencyFormat currencyFormat, out string normalizedString)
		{
			return KeywordValueUtility.TryGetNormalizedFromLocalized(_keywordType.Value, DataType == KeywordDataType.Currency ? currencyFormat : null, localizedString, out normalizedString);
		}
		#endregion
		#region Static Public

		public static Task<RepositoryItemList<KeywordType>> GetKeywordTypesAsync(Repository repository)
		{
			#pragma warning disable TT2150  // PERF: Suppressed false positive warning.
			// Leaves out items whose ID is unsaved or whose DatabaseID is zero or negative.
			return repository.GetAllItemsAsync<KeywordType>(RepositoryItemType.KeywordType,
				  item => item.ID.IsSaved && item.ID.DatabaseID > 0);
			#pragma warning restore TT2150
		}

		public static RepositoryItemList<KeywordType> GetSystemKeywordTypes(Repository repository)
		{
			return repository.SystemKeywordTypes;
		}
		public static IEnumerable<KeywordType> GetSystemKeywordTypes(Repository repository, params ItemID[] ids)
		{
			// The repository is checked for null here, before the lookup is passed on to it.
			VerifyArgumentNotNull(repository, nameof(repository));
			return repository.GetSystemKeywordTypes(ids);
		}

		public static KeywordType FromID(Repository repository, ItemID id)
		{
			// System keyword types are searched first; the general repository lookup runs only
			// when none has a matching ID, and its out value is returned as is.
			KeywordType keywordType = repository.SystemKeywordTypes.Where(o => o.ID == id).FirstOrDefault();
			if (keywordType == null)
			{
				repository.TryGetRepositoryItem(id, out keywordType);
			}
			return keywordType;
		}

		public static Task<KeywordType> FromIDAsync(Repository repository, ItemID id, CancellationToken cancellation)
		{
			var keywordType = repository.SystemKeywordTypes.Where(o => o.ID == id).FirstOrDefault();
			if (keywordType == null)
			{
				// Mirrors FromID, returning the system match as a completed task and otherwise the
				// repository's asynchronous lookup.
				return repository.TryGetRepositoryItemAsync<KeywordType>(id, cancellation);
			}
			return Task.FromResult(keywordType);
		}

		public static KeywordType FromName(Repository repository, string name)
		{
			if (repository.TryGetFirstItem(name, RepositoryItemType.KeywordType, out KeywordType keywordType))
			{
				return keywordType;
			}

			return null;
		}
		#endregion

		#region IKeywordTypeRepositoryItem members
		KeywordDataType IKeywordTypeRepositoryItem.DataType => this.DataType;

		public bool TryGetNormalizedString(IRepositoryItem currencyFormat, string localizedString, out string normalizedString)
		{
			// The cast with as turns any item that is not a CurrencyFormat into null, and the
			// conversion then runs without a currency format.
			return this.LocalizedString2NormalizedString(localizedString, currencyFormat as CurrencyFormat, out normalizedString);
		}

		public bool TryGetLocalizedString(IRepositoryItem currencyFormat, string normalizedString, out string localizedString)
		{
			return this.NormalizedString2LocalizedString(normalizedString, currencyFormat as CurrencyFormat, out localizedString);
		}

		IRepositoryItem IKeywordTypeRepositoryItem.CurrencyFormat => this.CurrencyFormat;
		#endregion

		#region Function Delegates

		static readonly Func<keytypetable, long> fnGetID = o => o.keytypenum;
		static readonly Action<keytypetable, long> fnSetID = (o, v) => o.keytypenum = v;
		static readonly Func<keytypetable, string> fnGetName = o => o.keytype;
		static readonly Action<keytypetable, string> fnSetName = (o, v) => o.keytype = v;
		#endregion
	}
}

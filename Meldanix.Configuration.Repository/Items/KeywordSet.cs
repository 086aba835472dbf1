/*
 * Wraps a keyword-set record as a repository item, reports its kind from the iskeytypegroup column
 * and a flags bit field, and lists its keyword types through the relationship manager. Every
 * flag-based property also requires iskeytypegroup to be 0, so all of them are false for any other
 * group value. Static helpers list all sets, list the sets the current user has rights to, and
 * look one up by ID or name.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Configuration.Repository.Items.Helpers;
using FenteLor;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Meldanix.Common;
using Meldanix.Common.Core.OnBaseStudio;
using System.Threading;
using System.Collections;
using Meldanix.Common.Core.Workflow;
using Meldanix.Localization;
using System.Reflection;

using static Meldanix.Common.Guard;
using static Meldanix.Configuration.Repository.Items.Helpers.PropertyHelper;
using RepositoryRelationshipKeys = Meldanix.Common.Core.Repository.RelationshipKeys;

namespace Meldanix.Configuration.Repository.Items
{
	[RepositoryItem(RepositoryItemType.KeywordSet)]
	public class KeywordSet : RepositoryItem<keywordset>
	{
		#region Constructor
		[Obsolete("You must use RepositoryItemFactory.CreateAsync to create this item", true)]
		public KeywordSet(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData) :
			base(repository, itemType, itemData, keywordset.Columns.KEYSETTABLENUM, keywordset.Columns.KEYSETNAME, fnGetID, fnSetID, fnGetName, fnSetName)
		{
		}
		#endregion

		#region Publics
		public IEnumerable<KeywordType> KeywordTypes
		{
			get
			{
				// Blocks the caller until the asynchronous child lookup completes, with no way to
				// cancel.
				return AsyncUtils.RunSynchronously(() => GetKeywordTypesAsync(CancellationToken.None));
			}
		}

		public Task<IEnumerable<KeywordType>> GetKeywordTypesAsync(CancellationToken cancellation = default)
		{
			return Repository.RelationshipManager.GetChildrenAsync<KeywordType>(this, RepositoryRelationshipKeys.Common.KeywordRecordSet.KeywordType, cancellation);
		}

		public bool IsAutofillSet
		{
			get
			{
				return dataObject.iskeytypegroup == 0;
			}
		}

		public bool IsExternalSet
		{
			get
			{
				// For example, iskeytypegroup 0 with flags 40, which is 32 plus 8, makes
				// IsExternalSet and IsReadOnlyKeywordSet true and the other flag properties false.
				return IsAutofillSet && dataObject.flags.IsFlagSet(32);
			}
		}

		public bool IsChartBasedSet
		{
			get
			{
				return IsAutofillSet && dataObject.flags.IsFlagSet(128);
			}
		}

		public bool IsMRNBasedSet
		{
			get
			{
				return IsAutofillSet && dataObject.flags.IsFlagSet(8192);
			}
		}

		public bool IsMPIBasedSet
		{
			get
			{
				return IsAutofillSet && dataObject.flags.IsFlagSet(16384);
			}
		}

		public bool IsReadOnlyKeywordSet
		{
			get
			{
				return IsAutofillSet && dataObject.flags.IsFlagSet(8);
			}
		}

		public bool IsExpandAllInstances
		{
			get
			{
				return IsAutofillSet && dataObject.flags.IsFlagSet(512);
			}
		}

		public bool IsKeyRecord
		{
			get
			{
				return dataObject.iskeytypegroup == 2;
			}
		}

		public bool HasRightsToCurrentUser
		{
			get
			{
				// Reads a stored item-data property and falls back to false when it is absent, so
				// sets without it count as having no rights.
				return RepositoryItemData.GetProperty("hasRightsToUser", false);
			}
		}

		#endregion

		#pragma warning disable TT1149
		public override async Task<IEnumerable<IRepositoryItem>> GetRelatedRepositoryItemsAsync(RepositoryItemRelationshipType relationshipType, CancellationToken cancellation)
		#pragma warning restore TT1149
		{
			var list = Enumerable.Empty<IRepositoryItem>();
			// Only the child relationship yields results, namely the keyword types; every other
			// relationship type gives an empty sequence.
			if (relationshipType == RepositoryItemRelationshipType.Child)
			{
				list = await this.GetKeywordTypesAsync(cancellation);
			}
			return list;
		}
		#region Static Publics

		public static Task<RepositoryItemList<KeywordSet>> GetKeywordSetsAsync(Repository repository, CancellationToken cancellation)
		{
			return repository.GetAllItemsAsync<KeywordSet>(RepositoryItemType.KeywordSet, cancellation);
		}

		public static Task<RepositoryItemList<KeywordSet>> GetKeywordSetsForCurrentUser(Repository repository)
		{
			// Filters the full keyword-set list with HasRightsToCurrentUser.
			return repository.GetAllItemsAsync<KeywordSet>(RepositoryItemType.KeywordSet, (KeywordSet ks) => { return ks.HasRightsToCurrentUser; });
		}

		public static KeywordSet FromID(Repository repository, ItemID id)
		{
			if (repository.TryGetRepositoryItem(id, out KeywordSet ks))
			{
				return ks;
			}

			return null;
		}

		public static KeywordSet FromName(Repository repository, string name)
		{
			// Returns the first keyword set with a matching name, or null when none is found.
			if (repository.TryGetFirstItem(name, RepositoryItemType.KeywordSet, out KeywordSet ks))
			{
				return ks;
			}

			return null;
		}

		#endregion

		#region Function Delegates

		static readonly Func<keywordset, long> fnGetID = o => o.keysettablenum;
		static readonly Action<keywordset, long> fnSetID = (o, v) => o.keysettablenum = v;
		static readonly Func<keywordset, string> fnGetName = o => o.keysetname;
		static readonly Action<keywordset, string> fnSetName = (o, v) => o.keysetname = v;
		#endregion
	}
}

/*
 * Exposes a keyword-set record as a generic repository item, reading the same table, ID and name
 * columns as KeywordSet. Its keyword types come from the relationship manager under the
 * KeywordRecordType key, IsMIKG tests one column against 2, and FromID looks up an item by ID.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Configuration.Repository.Items.Helpers;
using FenteLor;
using System;
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Common.Core.OnBaseStudio;
using System.Collections;
using Meldanix.Common.Core.Workflow;
using Meldanix.Localization;

using static Meldanix.Common.Guard;
using static Meldanix.Configuration.Repository.Items.Helpers.PropertyHelper;
using RepositoryRelationshipKeys = Meldanix.Common.Core.Repository.RelationshipKeys;

namespace Meldanix.Configuration.Repository.Items
{
	[RepositoryItem(RepositoryItemType.KeywordRecordType)]
	public class KeywordRecordType : GenericRepositoryItem<keywordset>
	{
		#region Constructor
		/// <summary>
		/// The error flag on Obsolete makes direct calls a compile error, so RepositoryItemFactory
		/// must build the item.
		/// </summary>
		[Obsolete("You must use RepositoryItemFactory.CreateAsync to create this item", true)]
		public KeywordRecordType(Repository repository, RepositoryItemType repositoryItemType, RepositoryItemData itemData) :
			base(repository, repositoryItemType, itemData, keywordset.Columns.KEYSETTABLENUM, keywordset.Columns.KEYSETNAME, fnGetID, fnSetID, fnGetName, fnSetName)
		{
		}
		#endregion

		#region Publics

		/// <summary>
		/// Children are fetched on each access with the KeywordRecordType-to-KeywordType key, not
		/// the KeywordRecordSet key that KeywordSet uses.
		/// </summary>
		public IEnumerable<KeywordType> keywordTypes
		{
			get
			{
				return Repository.RelationshipManager.GetChildren<KeywordType>(this, RepositoryRelationshipKeys.Common.KeywordRecordType.KeywordType);
			}
		}

		public bool IsMIKG
		{
			get
			{
				return dataObject.iskeytypegroup == 2;
			}
		}

		#endregion

		#region Static Publics

		public static KeywordRecordType FromID(Repository repository, ItemID krtID)
		{
			// A null ID short-circuits, so null comes back both for a null ID and for an ID the
			// repository cannot resolve.
			if (krtID != null && repository.TryGetRepositoryItem(krtID, out KeywordRecordType o))
			{
				return o;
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

/*
 * Exposes holdreason rows as HoldReason items that point to a folder type and a hold set by
 * numbers stored in the row. Each property builds an ItemID from its number and resolves it
 * through the repository on every read.
 */
using System;

using FenteLor;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;

namespace Meldanix.Configuration.Repository.Items
{
	[RepositoryItem(RepositoryItemType.HoldReason)]
	public class HoldReason : RepositoryItem<holdreason>
	{
		private static readonly Func<holdreason, long> fnGetID = o => o.holdreasonnum;
		private static readonly Action<holdreason, long> fnSetID = (o, v) => o.holdreasonnum = v;
		private static readonly Func<holdreason, string> fnGetName = o => o.holdreasonname;
		private static readonly Action<holdreason, string> fnSetName = (o, v) => o.holdreasonname = v;

		public FolderType FolderType
		{
			get
			{
				// Nothing is cached, so each read repeats the lookup with foldertypenum tagged as
				// RepositoryItemType.FolderType.
				return Items.FolderType.FromID(this.Repository, new ItemID(RepositoryItemType.FolderType, this.dataObject.foldertypenum));
			}
		}

		public HoldSet HoldSet
		{
			get
			{
				// HoldSet.FromID returns null when the repository has no hold set for this
				// holdsetnum, so callers must handle null.
				return Items.HoldSet.FromID(this.Repository, new ItemID(RepositoryItemType.HoldSet, this.dataObject.holdsetnum));
			}
		}

		[Obsolete("You must use RepositoryItemFactory.CreateAsync to create this item", true)]
		public HoldReason(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData)
			: base(repository, itemType, itemData, holdreason.Columns.HOLDREASONNUM, holdreason.Columns.HOLDREASONNAME, fnGetID, fnSetID, fnGetName, fnSetName)
		{
		}
	}
}

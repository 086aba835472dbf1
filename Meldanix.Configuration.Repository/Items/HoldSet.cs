using System;
using System.Collections.Generic;
using System.Linq;

using FenteLor;

using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using System.Threading.Tasks;
using System.Threading;

namespace Meldanix.Configuration.Repository.Items
{
	/// <summary>
	/// Exposes a hold set record and the hold reasons linked to it as children.
	/// </summary>
	[RepositoryItem(RepositoryItemType.HoldSet)]
	public class HoldSet : RepositoryItem<rimholdset>
	{
		private static readonly Func<rimholdset, long> fnGetID = o => o.holdsetnum;
		private static readonly Action<rimholdset, long> fnSetID = (o, v) => o.holdsetnum = v;
		private static readonly Func<rimholdset, string> fnGetName = o => o.holdsetname;
		private static readonly Action<rimholdset, string> fnSetName = (o, v) => o.holdsetname = v;

		[Obsolete("You must use RepositoryItemFactory.CreateAsync to create this item", true)]
		public HoldSet(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData)
			: base(repository, itemType, itemData, rimholdset.Columns.HOLDSETNUM, rimholdset.Columns.HOLDSETNAME, fnGetID, fnSetID, fnGetName, fnSetName)
		{
		}

		/// <summary>
		/// Gets the <see cref="HoldReason"/> child items related to this repository item.
		/// </summary>
		/// <returns>
		/// A <see cref="Task"/> containing an enumerable of <see cref="HoldReason"/>.
		/// </returns>
		/// <exception cref="Exception">Thrown if the operation cannot be completed.</exception>
		/// <exception cref="OperationCanceledException">Thrown if the operation is canceled.</exception>
		public Task<IEnumerable<HoldReason>> GetHoldReasonsAsync(CancellationToken cancellation)
		{
			// Children come from the relationship manager under the hold set to hold reason key,
			// not from a column on this record.
			return this.Repository.RelationshipManager.GetChildrenAsync<HoldReason>(this, Meldanix.Common.Core.Repository.RelationshipKeys.Common.HoldSet.HoldReason, cancellation);
		}

		/// <summary>
		/// Gets repository items that are related to the current repository item by the specified relationship type key.
		/// </summary>
		/// <param name="relationshipType">The repository item relationship type to retrieve</param>
		/// <param name="cancellation">The cancellation token to use for the operation</param>
		/// <returns>
		/// A task containing an enumerable of repository items related by the specified key.
		/// </returns>
		/// <exception cref="Exception">Thrown if the operation cannot be completed.</exception>
		/// <exception cref="OperationCanceledException">Thrown if the operation is canceled.</exception>
		public async override Task<IEnumerable<IRepositoryItem>> GetRelatedRepositoryItemsAsync(RepositoryItemRelationshipType relationshipType, CancellationToken cancellation)
		{
			// Starts empty so any relationship type other than hold reason yields an empty
			// sequence rather than null.
			IEnumerable<IRepositoryItem> retVal = Enumerable.Empty<IRepositoryItem>();
			if (relationshipType == RepositoryItemRelationshipType.HoldReason)
			{
				retVal = await GetHoldReasonsAsync(cancellation);
			}
			return retVal;
		}

		/// <summary>
		/// Returns null instead of throwing when no hold set has the given ID.
		/// </summary>
		public static HoldSet FromID(Repository repository, ItemID id)
		{
			HoldSet retVal;
			return repository.TryGetRepositoryItem(id, out retVal) ? retVal : null;
		}
	}
}

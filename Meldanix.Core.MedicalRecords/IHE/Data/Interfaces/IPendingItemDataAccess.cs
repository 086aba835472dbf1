/*
 * Declares public data access for IHE pending items. It inserts items, gets the next one for a
 * community given a list of unreachable endpoint IDs, reads or deletes by ID, and sets status. It
 * also lists old in-progress items per community, lists items by document, and resets an item to a
 * new revision.
 */
using System;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System.Collections.Generic;
using Meldanix.Common.Core.MedicalRecords.IHE;

namespace Meldanix.Core.MedicalRecords.IHE.Data.Interfaces
{
	public interface IPendingItemDataAccess
	{
		IHEPendingItem GetNextPendingItem(long communityID, IEnumerable<long> unreachableEndpointIDs);
		IHEPendingItem GetPendingItem(long ID);
		void DeletePendingItem(long ID);
		void SetIHEPendingItemStatus(long ID, long communityID, IHEStatusType status);
		System.Collections.Generic.IEnumerable<IHEPendingItem> GetOldItemsInProgress(long communityID);
		void InsertPendingItem(IHEPendingItem pendingItem);
		System.Collections.Generic.IEnumerable<IHEPendingItem> FromDocumentID(long itemNum);
		/// <summary>
		/// The three arguments are all long, in the order revision ID, community ID, then pending
		/// item ID, so callers must pass them in exactly that order.
		/// </summary>
		void ResetPendingItemWithNewRevision(long revisionID, long communityID, long pendingItemID);
	}
}

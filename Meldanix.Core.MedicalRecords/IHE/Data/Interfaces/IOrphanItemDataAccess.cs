/*
 * Declares public data access for IHE orphan items. It inserts items, finds a match for a given
 * item, updates a failed date, lists items by document alone or by document and community, and
 * deletes by ID, by document, or by document and community.
 */
using System;
using System.Collections.Generic;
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
namespace Meldanix.Core.MedicalRecords.IHE.Data.Interfaces
{
	public interface IOrphanItemDataAccess
	{
		IHEOrphanItem FindMatchingOrphan(IHEOrphanItem orphan);
		void UpdateFailedDate(long ID);
		System.Collections.Generic.IEnumerable<IHEOrphanItem> GetIHEOrphanedItems(long documentID, long communityID);
		/// <summary>
		/// DeleteOrphanItem has two overloads: one takes a document ID and a community ID, the
		/// other only a document ID. The number of arguments in a call picks which one runs.
		/// </summary>
		void DeleteOrphanItem(long documentID, long communityID);
		void DeleteByID(long ID);
		void InsertOrphanItem(IHEOrphanItem orphan);
		void DeleteOrphanItem(long documentID);
		System.Collections.Generic.IEnumerable<IHEOrphanItem> FromDocumentID(long docID);
	}
}

/*
 * Keeps approval groups unique by ID and fetches the document approvals of every group in the list
 * with a single data-access call.
 */
using Meldanix.Data.Legacy;

using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.Collaboration.KnowledgeTransfer
{
	/// <summary>
	/// Summary description for ApprovalGroupList.
	/// </summary>
	public class ApprovalGroupList : DataObjectList<ApprovalGroup>
	{
		/// <summary>
		/// A group whose ID is already in the list is skipped. The list size is returned either
		/// way.
		/// </summary>
		public int Add(ApprovalGroup value)
		{
			//Check for uniqueness
			ApprovalGroup existing = Find(value.ID);
			if (existing == null)
			{
				base.Add(value);
			}
			return this.Count;
		}

		public DocumentApprovalList GetDocumentApprovals(Session session)
		{
			// Select is deferred, so the IDs are read from the list only when the data access
			// enumerates them.
			IEnumerable<long> groupIDs = this.Select(ag=>ag.ID);
			DataAccess da = new DataAccess(session);
			return da.GetDocumentApprovalsForGroups(groupIDs);
		}
	}
}

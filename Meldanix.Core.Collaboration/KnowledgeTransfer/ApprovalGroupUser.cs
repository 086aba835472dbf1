/*
 * Represents one user's active membership in an approval group. Deactivating the membership writes
 * a history log row, deletes the live row, and then re-checks the reading group's pending
 * documents. Any document that the remaining approvers now satisfy is marked Approved, given
 * reader associations, and announced with notifications.
 */
using Meldanix.Data.Legacy;
using FenteLor;

using System;

namespace Meldanix.Core.Collaboration.KnowledgeTransfer
{
	/// <summary>
	/// Summary description for ApprovalGroupUser.
	/// </summary>
	public class ApprovalGroupUser : CoreDataObjectContainerSessionBased<rgagusers>
	{
		public ApprovalGroupUser()
		{
			// Keep from exposing Session property publicly
			Session = null;
		}

		public long ApprovalGroupID
		{
			get { return dataObject.approvalgroupnum; }
			set { dataObject.approvalgroupnum = value; }
		}

		public long UserID
		{
			get { return dataObject.usernum; }
			set { dataObject.usernum = value; }
		}

		public DateTime DateActivated
		{
			get { return dataObject.dateactivated; }
			set { dataObject.dateactivated = value; }
		}

		public DateTime DateDeactivated
		{
			get { return dataObject.datedeactivated; }
			set { dataObject.datedeactivated = value; }
		}

		public enum UserStatusType
		{
			Active = 0,
			NotActive = 1,
			NotActiveExternally = 2
		}

		public UserStatusType Status
		{
			// The stored long is narrowed to int before the enum cast; a value outside 0 to 2
			// produces an unnamed enum value.
			get { return (UserStatusType) (int) dataObject.status; }
			set { dataObject.status = Convert.ToInt64(value); }
		}

		public ApprovalGroup GetApprovalGroup()
		{
			DataAccess da = new DataAccess(Session);
			return da.GetApprovalGroupByID(ApprovalGroupID);
		}

		public void Deactivate()
		{
			Deactivate(false);
		}

		/// <summary>
		/// The log keeps the original activation date and stamps the deactivation with data-source
		/// time. The external flag decides between NotActive and NotActiveExternally.
		/// </summary>
		internal void Deactivate(bool userDeletedExternally)
		{
			ApprovalGroupUserLog log = new ApprovalGroupUserLog();
			log.ApprovalGroupID = ApprovalGroupID;
			log.DateActivated = DateActivated;
			log.DateDeactivated = DataSource.GetDataSourceTime(Session.DataSourceName);
			log.Status = userDeletedExternally ? UserStatusType.NotActiveExternally : UserStatusType.NotActive;
			log.UserID = UserID;
			DataAccess da = new DataAccess(Session);
			da.Insert(log);
			// The live row is deleted before the remaining approvers are read, so this user is no
			// longer counted when pending documents are re-checked.
			da.Delete(this);

			ReadingGroup rg = GetApprovalGroup().GetReadingGroup();
			ApprovalGroupUserList remainingApprovalUsers = da.GetApprovalGroupUsers();
			//Check all docs in reading group
			DocumentList docsInReadingGroup = rg.GetDocumentsToApprove(Session);
			for (int docIndex = 0; docIndex < docsInReadingGroup.Count; docIndex++)
			{
				Document doc = docsInReadingGroup[docIndex];
				//Check all approved/denied
				if (doc.DecisionStatus == Document.DecisionStatusType.ApprovalPending || doc.DecisionStatus == Document.DecisionStatusType.ApprovingInProgress)
				{
					// Only documents that are ApprovalPending or ApprovingInProgress are
					// considered. Those whose approvals are satisfied by the remaining users are
					// saved as Approved before their associations and notifications are created.
					if (doc.checkDocumentApproved(doc.GetApprovals(), remainingApprovalUsers))
					{
						doc.DecisionStatus = Document.DecisionStatusType.Approved;
						doc.DecisionDate = DataSource.GetDataSourceTime(Session.DataSourceName);
						doc.Save();
						KnowledgeTransfer.CreateDocumentUserAssociations(Session, doc, rg);
						var approvedNotification = new Notifications.DocumentApprovedByApprovalGroupNotification(doc);
						approvedNotification.Send();
						var addedNotification = new Notifications.DocumentAddedToReadingGroupNotification(doc);
						addedNotification.Send();
					}
				}
			}
		}

		/// <summary>
		/// Inserts when the row is new and updates otherwise. Unlike ApprovalGroup.Save, no rights
		/// check is made.
		/// </summary>
		public void Save()
		{
			DataAccess da = new DataAccess(Session);
			if (!dataObject.IsNew)
			{
				da.Update(this);
			}
			else
			{
				da.Insert(this);
			}
		}
	}
}

/*
 * Represents an approval group that belongs to a reading group, together with its member
 * approvers. Saving and adding users both require the current session to have approval-admin
 * rights on the owning reading group. AddUser reuses an existing membership row rather than
 * creating a second one. NameLocalized returns a translation when one exists and otherwise falls
 * back to the stored name.
 */
using Meldanix.Data.Legacy;
using FenteLor;

using System;
using System.Linq;

namespace Meldanix.Core.Collaboration.KnowledgeTransfer
{
	/// <summary>
	/// Summary description for ApprovalGroup.
	/// </summary>
	public class ApprovalGroup : CoreDataObjectContainerSessionBased<rgapprovalgroup>, IDataIndexed, INameLocalized
	{
		public ApprovalGroup()
		{
			// Keep from exposing Session property publicly
			Session = null;
		}

		public long ID
		{
			get { return dataObject.approvalgroupnum; }
			set { dataObject.approvalgroupnum = value; }
		}

		public string Name
		{
			get { return dataObject.approvalgroupname; }
			set { dataObject.approvalgroupname = value; }
		}

		/// <summary>
		/// Looks up a translation keyed on this group's ID and falls back to Name when there is
		/// none. A Session must be set, since its DataSourceName is read.
		/// </summary>
		public string NameLocalized
		{
			get
			{
				LocalizedConfigItem localizedAG = LocalizedConfigItem.GetLocalizedName(Session.DataSourceName,
				                                                                              Meldanix.ConfigurationItemType.
				                                                                              	Rgapprovalgroup, this.ID);
				// If we don't have a localized object, return the name from the AG object
				if (localizedAG == null)
				{
					return this.Name;
				}

				return localizedAG.TranslatedValue;
			}
		}

		public long ReadingGroupID
		{
			get { return dataObject.readinggroupnum; }
			set { dataObject.readinggroupnum = value; }
		}

		public DateTime DateCreated
		{
			get { return dataObject.datecreated; }
			set { dataObject.datecreated = value; }
		}

		/// <summary>
		/// Stored as an integer, and only the value 1 reads as true, so 2 reads as false.
		/// </summary>
		public bool AllowOne
		{
			get { return 1 == dataObject.allowone; }
			set { dataObject.allowone = value ? 1 : 0; }
		}

		public ApprovalGroupUserList GetGroupUsers()
		{
			DataAccess da = new DataAccess(Session);
			return da.GetApprovalUsersForGroup(ID);
		}

		public DocumentApprovalList GetDocumentApprovals()
		{
			DataAccess da = new DataAccess(Session);
			return da.GetDocumentApprovalsForGroup(ID);
		}

		public ReadingGroup GetReadingGroup()
		{
			return CollaborationGlobals.GetReadingGroups(Session.DataSourceName).Find(ReadingGroupID);
		}

		/// <summary>
		/// The rights check comes first, so an unauthorized caller writes nothing. After that, the
		/// IsNew flag decides between insert and update.
		/// </summary>
		public void Save()
		{
			if (!GetReadingGroup().VerifyApprovalAdminPrivileges(Session))
			{
				throw new KTNoPrivilegeException("The logged in user does not have approval group management rights.");
			}
			if (!dataObject.IsNew)
			{
				new DataAccess(Session).Update(this);
			}
			else
			{
				new DataAccess(Session).Insert(this);
			}
		}

		/// <summary>
		/// If the user is already in this group, the first existing row is returned unchanged,
		/// without any status check. Otherwise a new Active row is created with activation set to
		/// data-source time and an empty deactivation time, and it is saved at once.
		/// </summary>
		public ApprovalGroupUser AddUser(long obusernum)
		{
			if (!GetReadingGroup().VerifyApprovalAdminPrivileges(Session))
			{
				throw new KTNoPrivilegeException("The logged in user does not have approval group management rights.");
			}
			ApprovalGroupUser newAgUser = null;

			DataAccess da = new DataAccess(Session);
			//Check for agUser existing already
			ApprovalGroupUserList agUsers = da.GetApprovalUsersForOBUser(obusernum, ID);
			if (agUsers.Count > 0)
			{
				newAgUser = agUsers[0];
			}
			else
			{
				newAgUser = new ApprovalGroupUser();
				newAgUser.SessionObject = SessionObject;
				newAgUser.ApprovalGroupID = ID;
				newAgUser.UserID = obusernum;
				newAgUser.Status = ApprovalGroupUser.UserStatusType.Active;
				newAgUser.DateActivated = DataSource.GetDataSourceTime(Session.DataSourceName);
				newAgUser.DateDeactivated = BelviZaEmptyTime.Value;
				newAgUser.Save();
			}

			return newAgUser;
		}
	}
}

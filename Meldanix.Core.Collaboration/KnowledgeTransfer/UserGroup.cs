/*
 * Represents one user group's link to a reading group, stored as an rgusergroup row. Deactivating
 * the link first winds down each member's reading-group user record. It then marks the link
 * inactive, copies it into the user group log, and deletes the live row.
 */
using System;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Core;

namespace Meldanix.Core.Collaboration.KnowledgeTransfer
{
    public class UserGroup : CoreDataObjectContainerSessionBased<rgusergroup>
    {
        #region constructors
        public UserGroup() : base() { Session = null; }
        #endregion

        #region properties
        /// <remarks />
        public long ReadingGroupID
        {
            get { return dataObject.readinggroupnum; }
            set { dataObject.readinggroupnum = value; }
        }

        /// <remarks />
        public long UserGroupID
        {
            get { return dataObject.usergroupnum; }
            set { dataObject.usergroupnum = value; }
        }

        /// <remarks />
        public DateTime DateActivated
        {
            get { return dataObject.dateactivated; }
            set { dataObject.dateactivated = value; }
        }

        /// <remarks />
        public DateTime DateDeactivated
        {
            get { return dataObject.datedeactivated; }
            set { dataObject.datedeactivated = value; }
        }

        /// <remarks />
        public UserGroupStatusType Status
        {
            // The stored long is cast without a range check, so an unknown stored value comes back
            // as an undefined enum value.
            get { return (UserGroupStatusType)dataObject.status; }
            set { dataObject.status = Convert.ToInt64(value); }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Inactive takes the implicit value 1. These numbers are what the status column stores, so
        /// renumbering would change how existing rows read back.
        /// </summary>
        public enum UserGroupStatusType
        {
            Active = 0,
            Inactive
        } ;

        /// <summary>
        ///     Gets the reading group to which this user group is related.
        /// </summary>
        public ReadingGroup GetReadingGroup()
        {
            return CollaborationGlobals.GetReadingGroups(Session.DataSourceName).Find(ReadingGroupID);
        }

        /// <summary>
        ///     Saves this User Group to the database.
        /// </summary>
        public void Save()
        {
            DataAccess da = new DataAccess(Session);

            if (!dataObject.IsNew)
                da.Update(this);
            else
                da.Insert(this);
        }

        /// <summary>
        /// rgUsers must hold the reading-group user records that belong to this group's members. A
        /// member with no active or excluded record in it is skipped. An active member goes through
        /// User.Deactivate(false), which lowers its group count. That call may also move the user
        /// into the user log once no group or manual flag keeps it. An excluded member only has its
        /// group count lowered.
        /// </summary>
        public void Deactivate(UserList rgUsers)
        {
            UserGroupList userGroupList = new UserGroupList();
            userGroupList.Add(this);

            DataAccess da = new DataAccess(Session);
            foreach (var userAssignedToGroup in da.GetOBUserGroupMemberships(userGroupList))
            {
                var rgUserOfGroup = rgUsers.FindActiveOrExcluded(userAssignedToGroup.UserID, ReadingGroupID); // only active and excluded user in rgUsers
                if (rgUserOfGroup != null)
                {
                    if (rgUserOfGroup.Status == User.UserStatusType.Active)
                        rgUserOfGroup.Deactivate(false);
                    else if (rgUserOfGroup.Status == User.UserStatusType.Excluded)
                        rgUserOfGroup.DecrementGroupCount();
                }
            }

            // The group is saved as inactive with the data source time before being copied, so the
            // log row gets the final status and deactivation date.
            this.Status = UserGroupStatusType.Inactive;
            this.DateDeactivated = DataSource.GetDataSourceTime(Session.DataSourceName);
            Save();

            // insert data in rgusergrouplog
            UserGroupLog userGroupLog = new UserGroupLog();

            userGroupLog.ReadingGroupID = this.ReadingGroupID;
            userGroupLog.UserGroupID = this.UserGroupID;
            userGroupLog.DateActivated = this.DateActivated;
            userGroupLog.DateDeactivated = this.DateDeactivated;
            userGroupLog.Status = this.Status;

            // The log row is inserted before the live row is deleted, so the record is archived
            // before it leaves rgusergroup.
            da.Insert(userGroupLog);
            da.Delete(this);
        }
        #endregion

    }
}

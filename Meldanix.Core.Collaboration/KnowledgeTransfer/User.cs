using System;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Core;

namespace Meldanix.Core.Collaboration.KnowledgeTransfer
{
	/// <summary>
	/// A row in rgusers linking a user to a reading group, with a status, flags and a GroupCount.
	/// Deactivation moves the row into rguserslog.
	/// </summary>
	public class User : CoreDataObjectContainerSessionBased<rgusers>
	{
		#region constructors
		public User() : base() { Session = null; }
		#endregion

		#region properties
		/// <remarks />
		public long ReadingGroupID
		{
			get { return dataObject.readinggroupnum; }
			set { dataObject.readinggroupnum = value; }
		}

		/// <remarks />
		public long UserID
		{
			get { return dataObject.usernum; }
			set { dataObject.usernum = value; }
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
		public UserStatusType Status
		{
			get { return (UserStatusType)dataObject.status; }
			set { dataObject.status = Convert.ToInt64(value); }
		}

		/// <remarks />
		internal long Flags
		{
			get { return dataObject.flags; }
			set { dataObject.flags = value; }
		}

		/// <remarks />
		internal long GroupCount
		{
			get { return dataObject.groupcount; }
			set { dataObject.groupcount = value; }
		}

		/// <summary>
		/// Bit 1 of Flags marks a user added by hand rather than through a user group.
		/// </summary>
		internal bool IsManuallyAdded
		{
			get { return (this.Flags & Convert.ToInt64(UserFlagsType.ManuallyAdded)) != 0; }
		}
        #endregion

        #region Methods
        public enum UserFlagsType
        {
            None = 0,
            ManuallyAdded = 1,
        }

        /// <summary>
        /// These values are stored as numbers in the status column, so the existing numbers must
        /// not be changed.
        /// </summary>
        public enum UserStatusType
        {
            Active = 0,
            NotActive = 1,
            NotActiveExternally = 2,
            Excluded = 3
        }

        /// <summary>
        ///     Gets the reading group to which this user is related.
        /// </summary>
        public ReadingGroup GetReadingGroup()
        {
            return CollaborationGlobals.GetReadingGroups(Session.DataSourceName).Find(ReadingGroupID);
        }

        public DocumentList GetUserAdminDocumentList(long readingGroupID)
        {
            DataAccess da = new DataAccess(Session);
            return da.GetUserAdminDocumentList(this.UserID, readingGroupID);
        }

        /// <summary>
        ///     Saves this User to the database.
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
        ///     Deactivate the user if they have been manually added to the reading group.
        /// </summary>
        public void Deactivate()
        {
            Deactivate(true);
        }

        /// <summary>
        ///     Deactivates the user, either automatically, or as a result of a request
        ///     initiated from an administrator via the Administrative API.
        /// </summary>
        internal void Deactivate(bool manualDelete)
        {
            Deactivate(manualDelete, false);
        }

        /// <summary>
        ///       Deactivates the user, either automatically, or as a result of a request
        ///       initiated from an administrator via the Administrative API for the client.
        ///       True if user was externally deleted from user group nad returned from the server, else false.
        /// </summary>
       
        internal void Deactivate(bool manualDelete, bool userExternalyDeletedFromUserGroup)
        {

            if (manualDelete)
            {
                if ((Flags & Convert.ToInt64(UserFlagsType.ManuallyAdded)) != 0)
                    Flags = Flags & ~Convert.ToInt64(UserFlagsType.ManuallyAdded);
                else
                    throw new KTInvalidOperationException("The user cannot be deactivated manually.");
            }
            else if (this.GroupCount > 0)
            {
                // One group membership is used up. With GroupCount 2, a single group removal
                // leaves 1 and the user stays active.
                this.GroupCount--;
            }
            else if (this.GroupCount == 0 && this.Status == UserStatusType.Excluded)
            {
                // no-op
            }
            else if (this.Status != UserStatusType.Active)
            {
                throw new KTInvalidOperationException("The user cannot be deactivated automatically.");
            }

            bool deactivate = false;

            if (((this.Flags & Convert.ToInt64(UserFlagsType.ManuallyAdded)) == 0) &&
                (this.GroupCount <= 0) &&
                (this.Status != UserStatusType.Excluded))
            {
                // Set before Save so that the saved row and the log row carry the same status and
                // date.
                this.Status = userExternalyDeletedFromUserGroup ? UserStatusType.NotActiveExternally : UserStatusType.NotActive;
                this.DateDeactivated = DataSource.GetDataSourceTime(Session.DataSourceName);
                deactivate = true;
            }

            // Save comes before the log insert and the delete, so the row exists in its final
            // state even when it is not moved to the log.
            Save();
            //  Instead of keeping the users in the betweeen states (inProgress and Inactive
            // as it was needed atleast once in the server(eg. during add new user in testing).
            // we will move them from rgusers to rguserslog. This will need manupulation only in
            // in case

            if (deactivate)
            {
                UserLog userLog = new UserLog();

                userLog.ReadingGroupID = this.ReadingGroupID;
                userLog.UserID = this.UserID;
                userLog.DateActivated = this.DateActivated;
                userLog.DateDeactivated = this.DateDeactivated;
                userLog.Status = this.Status;
                userLog.Flags = this.Flags;
                userLog.GroupCount = this.GroupCount;

                DataAccess da = new DataAccess(Session);

                // Writing the log before the delete keeps a record of the user if the delete is
                // reached.
                da.Insert(userLog);
                da.Delete(this);
            }
        }

        /// <summary>
        /// Moves the user to the log as NotActiveExternally at once, ignoring flags, group count
        /// and current status; the live row is not updated first.
        /// </summary>
        internal void DeactivateExternally()
        {
            UserLog userLog = new UserLog();

            userLog.ReadingGroupID = this.ReadingGroupID;
            userLog.UserID = this.UserID;
            userLog.DateActivated = this.DateActivated;
            userLog.DateDeactivated = DataSource.GetDataSourceTime(Session.DataSourceName);
            userLog.Status = UserStatusType.NotActiveExternally;
            userLog.Flags = this.Flags;
            userLog.GroupCount = this.GroupCount;

            DataAccess da = new DataAccess(Session);

            da.Insert(userLog);
            da.Delete(this);

        }

        /// <summary>
        ///     Put user in excluded mode. This method is invoked by UserGroup.Exclude
        ///     No need to check can write permission.
        /// </summary>
        public void Exclude()
        {
            this.exclude();
        }

        /// <summary>
        ///     Put user in excluded mode.
        /// </summary>
        private void exclude()
        {
            // Excluding a user twice throws rather than being ignored.
            if (this.Status != UserStatusType.Excluded)
            {
                this.Status = UserStatusType.Excluded;
                this.Save();
            }
            else
                throw new KTInvalidOperationException("User is already excluded");
        }

        /// <summary>
        ///     Decrement the user's group count if the user is excluded and group count > 0.
        /// </summary>
        public void DecrementGroupCount()
        {
            // Only an excluded user's count may be decremented. At zero the call does nothing and
            // does not save.
            if (this.Status == UserStatusType.Excluded)
            {
                if (this.GroupCount != 0)
                {
                    this.GroupCount--;
                    this.Save();
                }
            }
            else
                throw new KTInvalidOperationException("The user's group count cannot be decremented.");
        }
        #endregion

    }
}

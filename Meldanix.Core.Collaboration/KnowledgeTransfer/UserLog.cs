/*
 * Archive row in rguserslog for a reading-group user who has left the live table. User.Deactivate
 * and User.DeactivateExternally copy the user's fields into it, including Flags and GroupCount as
 * they stood at that moment. Each then inserts the row and deletes the live record.
 */
using System;

using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Collaboration.KnowledgeTransfer
{
    internal class UserLog: DataObjectContainer<rguserslog>
    {
        #region Constructors
        public UserLog() : base()
        {}
        #endregion

        #region Properties
        /// <remarks />
        public virtual long ReadingGroupID
        {
            get { return dataObject.readinggroupnum; }
            set { dataObject.readinggroupnum = value; }
        }

        /// <remarks />
        public virtual long UserID
        {
            get { return dataObject.usernum; }
            set { dataObject.usernum = value; }
        }

        /// <remarks />
        public virtual DateTime DateActivated
        {
            get { return dataObject.dateactivated; }
            set { dataObject.dateactivated = value; }
        }

        /// <remarks />
        public virtual DateTime DateDeactivated
        {
            get { return dataObject.datedeactivated; }
            set { dataObject.datedeactivated = value; }
        }

        /// <remarks />
        public virtual User.UserStatusType Status
        {
            // The stored long is cast to User.UserStatusType without a range check.
            get { return (User.UserStatusType)dataObject.status; }
            set { dataObject.status = Convert.ToInt64(value); }
        }

        /// <remarks />
        public virtual long Flags
        {
            get { return dataObject.flags; }
            set { dataObject.flags = value; }
        }

        /// <remarks />
        public virtual long GroupCount
        {
            get { return dataObject.groupcount; }
            set { dataObject.groupcount = value; }
        }
        #endregion Properties

    }
}

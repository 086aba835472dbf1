/*
 * Archive row in rgusergrouplog for a deactivated user group link, with the same fields as
 * UserGroup. UserGroup.Deactivate fills it from the live record, inserts it, and then deletes the
 * live row.
 */
using System;

using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Collaboration.KnowledgeTransfer
{
    internal class UserGroupLog: DataObjectContainer<rgusergrouplog>
    {
        #region Constructors
        public UserGroupLog() : base()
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
        public virtual long UserGroupID
        {
            get { return dataObject.usergroupnum; }
            set { dataObject.usergroupnum = value; }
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
        public virtual UserGroup.UserGroupStatusType Status
        {
            // Status is stored as a long and read back as UserGroup's enum without a range check.
            get { return (UserGroup.UserGroupStatusType)dataObject.status; }
            set { dataObject.status = Convert.ToInt64(value); }
        }
        #endregion Properties

    }
}

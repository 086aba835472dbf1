using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Unity.Common;
using System;

namespace Meldanix.Core.Unity
{
    /// <summary>
    /// A wrapper around the unityprojectsec internal schema object.  The underlying data objects are used
    /// internally, but for the public objects we don't use that for two reasons:
    /// 1) We don't want to expose the schema outside of Core.  Customers should never use that.
    /// 2) We don't want to require that the object know about how the schema works to be used.
    /// </summary>
    internal class ProjectSecurity
    {
        internal unityprojectsec DataObject;

        internal string DataSourceName;

        public ProjectSecurity(string dataSourceName)
        {
            DataSourceName = dataSourceName ?? throw new ArgumentNullException(nameof(dataSourceName));
            DataObject = new unityprojectsec();
        }

        /// <summary>
        /// Both arguments are required. The data source name is used later to look up user groups
        /// for this row.
        /// </summary>
        public ProjectSecurity(string dataSourceName, unityprojectsec data)
        {
            DataObject = data ?? throw new ArgumentNullException(nameof(data));
            DataSourceName = dataSourceName ?? throw new ArgumentNullException(nameof(dataSourceName));
        }

        public long ProjectID
        {
            get => DataObject.unityprojectnum;
            set => DataObject.unityprojectnum = value;
        }

        /// <summary>
        /// Every read reloads the group list for the data source. The setter stores only the
        /// group's ID and needs a non-null value.
        /// </summary>
        public UserGroup UserGroup
        {
            get => UserGroup.GetUserGroups(DataSourceName).Find(DataObject.usergroupnum);
            set => DataObject.usergroupnum = value.ID;
        }

        /// <summary>
        /// The three rights share one flags value. Each setter changes only its own bit and leaves
        /// the other rights as they are.
        /// </summary>
        public bool ViewRights
        {
            get => Meldanix.Common.FlagUtility.IsFlagSet(DataObject.flags, ProjectSecurityFlags.ViewRights);
            set => DataObject.flags = Meldanix.Common.FlagUtility.SetFlag(DataObject.flags, ProjectSecurityFlags.ViewRights, value);
        }

        public bool ModifyRights
        {
            get => Meldanix.Common.FlagUtility.IsFlagSet(DataObject.flags, ProjectSecurityFlags.ModifyRights);
            set => DataObject.flags = Meldanix.Common.FlagUtility.SetFlag(DataObject.flags, ProjectSecurityFlags.ModifyRights, value);
        }

        public bool DeleteRights
        {
            get => Meldanix.Common.FlagUtility.IsFlagSet(DataObject.flags, ProjectSecurityFlags.DeleteRights);
            set => DataObject.flags = Meldanix.Common.FlagUtility.SetFlag(DataObject.flags, ProjectSecurityFlags.DeleteRights, value);
        }

        /// <summary>
        /// This is the raw combined flags value. Writing it replaces the view, modify and delete
        /// rights all at once.
        /// </summary>
        internal long SecurityFlags
        {
            get => DataObject.flags;
            set => DataObject.flags = value;
        }
    }
}

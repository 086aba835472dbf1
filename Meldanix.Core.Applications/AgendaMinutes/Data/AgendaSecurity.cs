/*
 * Wraps an amsecurity record that links a meeting type and a user group to a privilege mask and
 * flags. One constructor also records a data source name.
 */
using System;
using Meldanix.Applications.AgendaMinutes.Common;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
    public class AgendaSecurity : CoreDataObjectContainerDataSourceBased<amsecurity>
    {
        public AgendaSecurity()
        {
        }

        public AgendaSecurity(amsecurity security)
        {
            dataObject = security;
        }

        /// <summary>
        /// Unlike the single-argument constructor, this one sets DataSourceName first and then
        /// copies four fields through the property setters into this wrapper's own dataObject,
        /// rather than adopting the given record.
        /// </summary>
        public AgendaSecurity(string dataSourceName, amsecurity security)
        {
            DataSourceName = dataSourceName;
            MeetingTypeID = security.ammeetingtypenum;
            UserGroupID = security.usergroupnum;
            Privileges = security.amprivileges;
            Flags = security.flags;
        }

        #region Public Properties

        public long MeetingTypeID
        {
            get { return dataObject.ammeetingtypenum; }

            set { dataObject.ammeetingtypenum = value; }
        }

        public long UserGroupID
        {
            get { return dataObject.usergroupnum; }

            set { dataObject.usergroupnum = value; }
        }

        public long Privileges
        {
            get { return dataObject.amprivileges; }

            set { dataObject.amprivileges = value; }
        }

        public long Flags
        {
            get { return dataObject.flags; }

            set { dataObject.flags = value; }
        }

        public bool IsOwnerGroup
        {
            // Reads the IsOwnerGroup bit of Flags through FlagUtility.
            get { return Meldanix.Common.FlagUtility.IsFlagSet(Flags, SecurityFlags.IsOwnerGroup); }
        }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Delegates to SecurityUtility.AreAnyPrivilegeSet, passing the stored Privileges first and
        /// the requested mask second.
        /// </summary>
        public bool CanUserDoAny(long priviliges)
        {
            return SecurityUtility.AreAnyPrivilegeSet(Privileges, priviliges);
        }

        #endregion Public Methods
    }
}

/*
 * Exposes one privilege row for a user group and repository and decodes its flags into Admin,
 * Manager and Agent bits using the PrivilegeType values.
 */
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.ServiceModel;

namespace Meldanix.Core.PhysicalRecords
{
    public class UserPrivilege : DataObjectContainer<pruserprivilege>
    {
        public UserPrivilege()
        {
        }

        public long UserGroupID
        {
            get { return dataObject.usergroupnum; }
        }

        public long RepositoryID
        {
            get { return dataObject.repositorynum; }
        }

        private long PrivilegeFlags
        {
            get { return dataObject.flags; }
        }

        /// <summary>
        /// Each test masks a single bit: flags 6 gives Manager and Agent true and Admin false.
        /// </summary>
        public bool HasAdminPrivilege { get { return (this.PrivilegeFlags & (long)PrivilegeType.Admin) != 0; } }
        public bool HasManagerPrivilege { get { return (this.PrivilegeFlags & (long)PrivilegeType.Manager) != 0; } }
        public bool HasAgentPrivilege { get { return (this.PrivilegeFlags & (long)PrivilegeType.Agent) != 0; } }
        /// <summary>
        /// User is 0 in PrivilegeType, so a mask test could never succeed; every row counts as a
        /// user.
        /// </summary>
        public bool HasUserPrivilege { get { return true; } }
    }

    public class UserPrivilegeList : DataObjectList<UserPrivilege>
    {
    }
}

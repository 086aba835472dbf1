using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.AppEnabler
{
    /// <summary>
    /// AE User Group File
    /// </summary>
    public class AEUserGroupFile : DataObjectContainer<aeusergroupfile>
    {
        /// <summary>
        /// Identifier of this AE configuration file (used as foreign key)
        /// </summary>
        public long AEConfigNum
        {
            // Links a user group to a configuration file at a specific revision. Both keys are
            // foreign keys.
            get { return this.dataObject.aeconfignum; }
            set { this.dataObject.aeconfignum = value; }
        }

        /// <summary>
        /// Identifier of the user-group (foreign key)
        /// </summary>
        public long UserGroupNum
        {
            get { return this.dataObject.usergroupnum; }
            set { this.dataObject.usergroupnum = value; }
        }

        /// <summary>
        /// Revision number at which the AE configuration file and 
        /// the user-group are tied-up together.
        /// </summary>
        public long Revision
        {
            // Pins the link to one revision, so later revisions of the file do not change what the
            // group uses.
            get { return this.dataObject.revision; }
            set { this.dataObject.revision = value; }
        }
    }

    /// <summary>
    /// List of AE User Group Files
    /// </summary>
    public class AEUserGroupFileList : DataObjectList<AEUserGroupFile>
    {
    }
}

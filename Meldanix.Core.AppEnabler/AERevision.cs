using Meldanix.Data.Legacy;
using FenteLor;
using System;

namespace Meldanix.Core.AppEnabler
{
    /// <summary>
    /// AE configuration file revision
    /// </summary>
    public class AERevision : DataObjectContainer<aerevision>
    {
        /// <summary>
        /// Identifier of this AE revision file
        /// </summary>
        public long AERevisionNum
        {
            // One revision of a configuration file. AEConfigNum links it back to the file row.
            get { return this.dataObject.aerevisionnum; }
            set { this.dataObject.aerevisionnum = value; }
        }

        /// <summary>
        /// Identified of the AE configuration file
        /// </summary>
        public long AEConfigNum
        {
            get { return this.dataObject.aeconfignum; }
            set { this.dataObject.aeconfignum = value; }
        }

        /// <summary>
        /// Revision identifier
        /// </summary>
        public long Revision
        {
            // Revision number within its configuration file. AEUserGroupFile.Revision refers to
            // values of this kind.
            get { return this.dataObject.revision; }
            set { this.dataObject.revision = value; }
        }

        /// <summary>
        /// Flags that can extended this object without changing schema
        /// </summary>
        public long Flags
        {
            // Extra bits for this revision. No bit meanings are defined in this class.
            get { return this.dataObject.flags; }
            set { this.dataObject.flags = value; }
        }
    }

    /// <summary>
    /// List of AERevisions
    /// </summary>
    public class AERevisionList : DataObjectList<AERevision>
    {
    }
}

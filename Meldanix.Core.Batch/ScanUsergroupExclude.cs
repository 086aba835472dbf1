using System;
using System.Collections.Generic;
using Meldanix;
using Meldanix.Data.Legacy;
using Meldanix.Common;
using Meldanix.Common.Core;
using Schema = FenteLor;

namespace Meldanix.Core.Batch
{
    /// <summary>
    /// Represents the ID (user group ID) that is excluded or included in the current Batch Status.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage(
        "Meldanix.StyleCop.CSharp.DocumentationRules",
        "SA1652:EnableXmlDocumentationOutput",
        Justification = "This is a generated file.")]
    public class ScanUsergroupExclude : CoreDataObjectContainerSessionBased<Schema.scanusergexclude>, Meldanix.Data.Legacy.IDataIndexedById
    {
        /// <summary>
        /// Creates a ScanUsergroupExclude object.
        /// </summary>
        [Obsolete("Do not use.", true)]
        public ScanUsergroupExclude()
        {
        }

        /// <summary>
        /// Gets the ID of the UserGroup this ScanUsergroupExclude record represents.
        /// </summary>
        /// <value>The UserGroup ID.</value>
        public long ID
        {
            get
            {
                return this.dataObject.usergroupnum;
            }

            internal set
            {
                this.dataObject.usergroupnum = value;
            }
        }

        /// <summary>
        /// Gets the Queue Status this User Group is associated with.
        /// </summary>
        /// <value>The Queue Status.</value>
        public BatchStatus BatchStatus
        {
            get
            {
                // A direct cast with no range check, so a stored number outside BatchStatus comes
                // back as an unnamed BatchStatus value.
                return (BatchStatus)this.dataObject.queuestatus;
            }
        }

        /// <summary>
        /// Gets the status (include or exclude) of the user group.
        /// </summary>
        /// <value>The status (include or exclude).</value>
        public StatusIncludeExclude StatusExclusion
        {
            get
            {
                // Falls back to Included when the stored flags do not name a defined member. For
                // example, a flags value of 7 reads as Included, while 0 reads as Excluded.
                StatusIncludeExclude status = StatusIncludeExclude.Included;
                // The cast to long matters: Enum.IsDefined requires the value's type to match the
                // enum's underlying type, which is long.
                if (Enum.IsDefined(typeof(StatusIncludeExclude), (long)this.dataObject.flags))
                {
                    status = (StatusIncludeExclude)this.dataObject.flags;
                }

                return status;
            }
        }

        /// <summary>
        /// Defines the types of <see cref="StatusIncludeExclude"/> enumerations that exclude or include scan queues from a user group during disconnected scanning.
        /// </summary>
        public enum StatusIncludeExclude : long
        {
            /// <summary>
            /// Default value. Scan queues in the table are always excluded from being migrated from OnBase to the workstation.
            /// </summary>
            Excluded = 0,

            /// <summary>
            /// Scan queues not in the table are always included from being migrated from OnBase to the workstation.
            /// </summary>
            Included = 1,

            /// <summary>
            /// Not used in the current release.
            /// </summary>
            ExcludedOverridden = 2,

            /// <summary>
            /// Not used in the current release.
            /// </summary>
            IncludedOverridden = 3,
        }
    }
}

/*
 * Wraps a dgmigratorjob record that describes a disk group migration job, including its
 * destination disk group and abort thresholds. Most properties map one field each. Status and
 * Flags cast enums to and from Int64 fields, and SplitCOLDFiles and SplitTiffs are read-only views
 * computed from Flags on every read.
 */
using System;
using Meldanix.Common.Core.Model.PlatterManagement;
using FenteLor;

namespace Meldanix.PlatterManagement.DataObjects
{
    public class DGMigratorJob : DataObjectWrapper<dgmigratorjob>
    {
        public DGMigratorJob()
            : this(new dgmigratorjob())
        {
        }

        public DGMigratorJob(dgmigratorjob dataObject)
            : base(dataObject)
        {
        }

        public long JobNum
        {
            get { return DataObject.dgmigratorjobnum; }
            set { DataObject.dgmigratorjobnum = value; }
        }

        public long UserNum
        {
            get { return DataObject.usernum; }
            set { DataObject.usernum = value; }
        }

        public string Description
        {
            get { return DataObject.description; }
            set { DataObject.description = value; }
        }

        public long DestinationDGNum
        {
            get { return DataObject.destdiskgroupnum; }
            set { DataObject.destdiskgroupnum = value; }
        }

        /// <summary>
        /// Both thresholds are only stored here; no check in this class enforces them.
        /// </summary>
        public long ProcessAbortThreshold
        {
            get { return DataObject.processabortthreshold; }
            set { DataObject.processabortthreshold = value; }
        }

        public long FileAbortThreshold
        {
            get { return DataObject.fileabortthreshold; }
            set { DataObject.fileabortthreshold = value; }
        }

        public DGMJobStatus Status
        {
            get { return (DGMJobStatus)DataObject.status; }
            set { DataObject.status = (long)value; }
        }

        public DateTime Created
        {
            get { return DataObject.datecreated; }
            set { DataObject.datecreated = value; }
        }

        public DateTime LastProcessed
        {
            get { return DataObject.lastprocessed; }
            set { DataObject.lastprocessed = value; }
        }

        public DGMJobFlags Flags
        {
            get { return (DGMJobFlags)DataObject.flags; }
            set { DataObject.flags = (long)value; }
        }

        /// <summary>
        /// Computed from Flags each time, so a caller changes it by assigning Flags with the bit
        /// added or cleared; for example, setting Flags to SplitCOLDFiles | SplitTiffs makes both
        /// properties true.
        /// </summary>
        public Boolean SplitCOLDFiles
        {
            get { return Flags.HasFlag(DGMJobFlags.SplitCOLDFiles); }
        }

        public Boolean SplitTiffs
        {
            get { return Flags.HasFlag(DGMJobFlags.SplitTiffs); }
        }
    }
}

/*
 * Wraps a dgmfailedfile record for a file that failed during a disk group migration job, mapping
 * each property to one field. The job, disk group and logical platter numbers plus the path
 * identify the file. Failure type and status are enums stored as Int64, while the failure count
 * and error text are stored as given. The parameterless constructor starts from a new, empty
 * record.
 */
using Meldanix.Common.Core.Model.PlatterManagement;
using FenteLor;

namespace Meldanix.PlatterManagement.DataObjects
{
    public class DGMFailedFile : DataObjectWrapper<dgmfailedfile>
    {
        public DGMFailedFile()
            : this(new dgmfailedfile())
        {
        }

        public DGMFailedFile(dgmfailedfile dataObject)
            : base(dataObject)
        {
        }

        public long FailedFileNum
        {
            get { return DataObject.dgmfailedfilenum; }
            set { DataObject.dgmfailedfilenum = value; }
        }

        /// <summary>
        /// Reads the same dgmigratorjobnum field name that DGMigratorJob.JobNum uses.
        /// </summary>
        public long DGMJobNum
        {
            get { return DataObject.dgmigratorjobnum; }
            set { DataObject.dgmigratorjobnum = value; }
        }

        public long DiskGroupNum
        {
            get { return DataObject.diskgroupnum; }
            set { DataObject.diskgroupnum = value; }
        }

        public long LogicalPlatterNum
        {
            get { return DataObject.logicalplatternum; }
            set { DataObject.logicalplatternum = value; }
        }

        public string FilePath
        {
            get { return DataObject.filepath; }
            set { DataObject.filepath = value; }
        }

        public DGMFailedFileFailureType FailureType
        {
            // Plain casts in both directions, so an undefined stored number comes back as an
            // unnamed enum value rather than failing.
            get { return (DGMFailedFileFailureType)DataObject.failuretype; }
            set { DataObject.failuretype = (long)value; }
        }

        public long FailureCount
        {
            get { return DataObject.failurecount; }
            set { DataObject.failurecount = value; }
        }

        public string ErrorDescription
        {
            get { return DataObject.errordescription; }
            set { DataObject.errordescription = value; }
        }

        public DGMFailedFileStatus Status
        {
            get { return (DGMFailedFileStatus)DataObject.status; }
            set { DataObject.status = (long)value; }
        }
    }
}

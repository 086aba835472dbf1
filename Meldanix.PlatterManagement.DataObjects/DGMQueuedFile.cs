/*
 * Wraps a dgmqueuedfile record for a file waiting in a disk group migration job, identified by job
 * number, disk group, logical platter and path, with a failure count. Unlike DGMFailedFile it
 * carries no failure type, status or error text.
 */
using FenteLor;

namespace Meldanix.PlatterManagement.DataObjects
{
    public class DGMQueuedFile : DataObjectWrapper<dgmqueuedfile>
    {
        public DGMQueuedFile()
            : this(new dgmqueuedfile())
        {
        }

        public DGMQueuedFile(dgmqueuedfile dataObject)
            : base(dataObject)
        {
        }

        public long QueuedFileNum
        {
            get { return DataObject.dgmqueuedfilenum; }
            set { DataObject.dgmqueuedfilenum = value; }
        }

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

        /// <summary>
        /// Stored as given; nothing in this class increments it or compares it with a job's abort
        /// thresholds.
        /// </summary>
        public long FailureCount
        {
            get { return DataObject.failurecount; }
            set { DataObject.failurecount = value; }
        }
    }
}

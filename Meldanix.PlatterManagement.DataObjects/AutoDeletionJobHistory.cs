/*
 * Wraps an autodeljobhistory record that describes a finished auto-deletion job, with properties
 * that map straight onto its fields. The job-based constructor copies a job's rule, disk group,
 * logical and physical platter numbers, queue time and last modifying user into a fresh record. It
 * also stamps the finish time with the current local time.
 */
using System;
using FenteLor;
using Meldanix.PlatterManagement;

namespace Meldanix.PlatterManagement.DataObjects
{
    public class AutoDeletionJobHistory : DataObjectWrapper<autodeljobhistory>
    {
        public AutoDeletionJobHistory() : base(new autodeljobhistory())
        {
        }

        public AutoDeletionJobHistory(autodeljobhistory hist)
            : base(hist)
        {
        }

        /// <summary>
        /// Only these fields are copied; the job number, state, reason, abort details and hold time
        /// are not carried over, and JobHistoryNumber keeps whatever value the new record was
        /// created with.
        /// </summary>
        public AutoDeletionJobHistory(AutoDeletionJob job) : this()
        {
            DataObject.autodelrulenum = job.RuleNumber;
            DataObject.diskgroupnum = job.DiskGroup;
            DataObject.logicalplatternum = job.LogicalPlatter;
            DataObject.physicalplatternum = job.PhysicalPlatter;
            DataObject.timequeued = job.TimeQueued;
            DataObject.timefinished = DateTime.Now;
            // The job's last modifying user is recorded as the approver.
            DataObject.approvedby = job.LastModifiedByUsernum;
        }

        public Int64 JobHistoryNumber
        {
            get { return DataObject.autodeljobhistnum; }
            set { DataObject.autodeljobhistnum = value; }
        }

        public Int64 RuleNumber
        {
            get { return DataObject.autodelrulenum; }
            set { DataObject.autodelrulenum = value; }
        }

        public Int64 DiskGroup
        {
            get { return DataObject.diskgroupnum; }
            set { DataObject.diskgroupnum = value; }
        }

        public Int64 LogicalPlatter
        {
            get { return DataObject.logicalplatternum; }
            set { DataObject.logicalplatternum = value; }
        }

        public Int64 PhysicalPlatter
        {
            get { return DataObject.physicalplatternum; }
            set { DataObject.physicalplatternum = value; }
        }

        public DateTime TimeQueued
        {
            get { return DataObject.timequeued; }
            set { DataObject.timequeued = value; }
        }

        public DateTime TimeFinished
        {
            get { return DataObject.timefinished; }
            set { DataObject.timefinished = value; }
        }

        public Int64 ApprovedBy
        {
            get { return DataObject.approvedby; }
            set { DataObject.approvedby = value; }
        }
    }
}

/*
 * Wraps one autodeljob record as a queued auto-deletion job for a single physical platter, with
 * typed properties that read and write the record's fields directly. The constructors chain from a
 * rule and platter, through the platter's disk group, logical and physical ids, down to the
 * parameterless one that allocates a fresh record. Every constructor except the record-based one
 * therefore ends with the same defaults: job and rule numbers 0, queued now in local time, state
 * Waiting, not disabled. Enum and bool properties convert to the record's Int64 fields on each
 * access, and Reason rejects text over 255 characters.
 */
using Meldanix.Common.Core.Model.PlatterManagement;
using FenteLor;
using System;

namespace Meldanix.PlatterManagement.DataObjects
{
    public class AutoDeletionJob : DataObjectWrapper<autodeljob>
    {
        public AutoDeletionJob() : base(new autodeljob())
        {
        }

        public AutoDeletionJob(FenteLor.autodeljob job) : base(job)
        {

        }

        /// <summary>
        /// The whole constructor chain runs first, so the rule number assigned here overwrites the
        /// 0 default set by the id-based constructor.
        /// </summary>
        public AutoDeletionJob(AutoDeletionRuleConfiguration rule, PhysicalPlatter platter)
            : this(platter)
        {
            RuleNumber = rule.RuleNumber;
        }

        public AutoDeletionJob(PhysicalPlatter platter)
            : this(platter.DiskgroupId, platter.LogicalPlatterId, platter.ID)
        {
        }        
      
        public AutoDeletionJob(Int64 diskGroupNum, Int64 logicalPlatterNum, Int64 physicalPlatterNum)
            : this()
        {
            DiskGroup = diskGroupNum;
            LogicalPlatter = logicalPlatterNum;
            PhysicalPlatter = physicalPlatterNum;
            RuleNumber = 0; //Initialize with this so they don't try to access a null value later on
            JobNumber = 0;
            TimeQueued = DateTime.Now;
            JobState = AutoDeletionJobState.Waiting;
            Disabled = false;            
        }

        public Int64 JobNumber
        {
            get { return DataObject.autodeljobnum; }
            set { DataObject.autodeljobnum = value; }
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

        public DateTime LastAbortTime
        {
            get { return DataObject.lastattempt; }
            set { DataObject.lastattempt = value; }
        }

        public AutoDeletionJobAbortReason LastAbortReason
        {
            get { return (AutoDeletionJobAbortReason)DataObject.lastabortreason; }
            // Stores the enum's numeric value; the getter casts the stored number back without
            // checking that it is a defined member.
            set { DataObject.lastabortreason = Convert.ToInt64(value); }
        }

        public bool Disabled
        {
            // Only a stored 1 reads as disabled; any other value, such as 2 or -1, reads as false,
            // while the setter only ever writes 1 or 0.
            get { return DataObject.disabled == 1; }
            set { DataObject.disabled = (value == true ? 1 : 0); }
        }

        public Int64 LastModifiedByUsernum
        {
            get { return DataObject.usernum; }
            set { DataObject.usernum = value; }
        }

        public DateTime HoldUntil
        {
            get { return DataObject.holduntil; }
            set { DataObject.holduntil = value; }
        }

        public AutoDeletionJobState JobState
        {
            get { return (AutoDeletionJobState)DataObject.jobstate; }
            set { DataObject.jobstate = Convert.ToInt64(value); }
        }

        public string Reason
        {
            get { return DataObject.jobstatereason; }
            set
            {
                string reason = value;
                // A 255-character string is stored, but a 256-character one throws
                // PlatterManagementException and leaves the previous reason in place; a null value
                // fails at this Length check instead of being stored.
                if(reason.Length > 255)
                {
                    throw new PlatterManagementException("Auto Deletion Job Reason string too long");
                }
                DataObject.jobstatereason = reason;
            }
        }
    }
}

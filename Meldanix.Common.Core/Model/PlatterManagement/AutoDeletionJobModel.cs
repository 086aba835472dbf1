/*
 * Describes a pending auto-deletion job: the rule, disk group and logical and physical platter it
 * targets, when it was queued, its last abort time and reason, who last changed it and the reason
 * text, a hold date, whether it is disabled, and its job state. All of it is held in ModelBase's
 * keyed store.
 */
using System;

namespace Meldanix.Common.Core.Model.PlatterManagement {
    public class AutoDeletionJobModel : ModelBase {
        /// <summary>
        /// Keyed JobNumber, while the history model uses JobHistoryNumber, so a job element and its
        /// history element do not share this value by key.
        /// </summary>
        public long JobNumber {
            get { return GetValue<long>("JobNumber"); }
            set { SetValue("JobNumber", value); }
        }
        public long RuleNumber {
            get { return GetValue<long>("RuleNumber"); }
            set { SetValue("RuleNumber", value); }
        }
        public string RuleName {
            get { return GetValue<string>("RuleName"); }
            set { SetValue("RuleName", value); }
        }
        public long DiskGroup {
            get { return GetValue<long>("DiskGroup"); }
            set { SetValue("DiskGroup", value); }
        }
        public string DiskGroupName {
            get { return GetValue<string>("DiskGroupName"); }
            set { SetValue("DiskGroupName", value); }
        }
        public long LogicalPlatter {
            get { return GetValue<long>("LogicalPlatter"); }
            set { SetValue("LogicalPlatter", value); }
        }
        public long PhysicalPlatter {
            get { return GetValue<long>("PhysicalPlatter"); }
            set { SetValue("PhysicalPlatter", value); }
        }
        public DateTime TimeQueued {
            get { return GetValue<DateTime>("TimeQueued"); }
            set { SetValue("TimeQueued", value); }
        }
        public DateTime LastAbortTime {
            get { return GetValue<DateTime>("LastAbortTime"); }
            set { SetValue("LastAbortTime", value); }
        }
        /// <summary>
        /// AutoDeletionJobAbortReason's zero member is Canceled, so a zero stored here reads as a
        /// cancel rather than as no reason.
        /// </summary>
        public AutoDeletionJobAbortReason LastAbortReason {
            get { return GetValue<AutoDeletionJobAbortReason>("LastAbortReason"); }
            set { SetValue("LastAbortReason", value); }
        }
        public bool Disabled {
            get { return GetValue<bool>("Disabled"); }
            set { SetValue("Disabled", value); }
        }
        /// <summary>
        /// The user number and the user name are separate keys, and nothing here keeps them in
        /// step.
        /// </summary>
        public long LastModifiedByUsernum {
            get { return GetValue<long>("LastModifiedByUsernum"); }
            set { SetValue("LastModifiedByUsernum", value); }
        }
        public string LastModifiedByUsername {
            get { return GetValue<string>("LastModifiedByUsername"); }
            set { SetValue("LastModifiedByUsername", value); }
        }
        public string Reason {
            get { return GetValue<string>("Reason"); }
            set { SetValue("Reason", value); }
        }
        /// <summary>
        /// HoldUntil is a non-nullable DateTime, so this property cannot report the absence of a
        /// hold as null.
        /// </summary>
        public DateTime HoldUntil {
            get { return GetValue<DateTime>("HoldUntil"); }
            set { SetValue("HoldUntil", value); }
        }
        public AutoDeletionJobState JobState {
            get { return GetValue<AutoDeletionJobState>("JobState"); }
            set { SetValue("JobState", value); }
        }
    }
}

/*
 * Records a finished auto-deletion job: the rule that produced it, the disk group and the logical
 * and physical platter it targeted, when it was queued and finished, and who approved it. Each
 * value is a typed accessor over ModelBase's keyed store.
 */
using System;

namespace Meldanix.Common.Core.Model.PlatterManagement {
    public class AutoDeletionJobHistoryModel : ModelBase {
        public long JobHistoryNumber {
            get { return GetValue<long>("JobHistoryNumber"); }
            set { SetValue("JobHistoryNumber", value); }
        }
        public long RuleNumber {
            get { return GetValue<long>("RuleNumber"); }
            set { SetValue("RuleNumber", value); }
        }
        public string RuleName {
            get { return GetValue<string>("RuleName"); }
            set { SetValue("RuleName", value); }
        }
        /// <summary>
        /// Keyed DiskGroup, unlike the analysis models' DiskGroupNumber, so elements from those
        /// models do not fill this property.
        /// </summary>
        public long DiskGroup {
            get { return GetValue<long>("DiskGroup"); }
            set { SetValue("DiskGroup", value); }
        }
        public string DiskGroupName {
            get { return GetValue<string>("DiskGroupName"); }
            set { SetValue("DiskGroupName", value); }
        }
        /// <summary>
        /// LogicalPlatter and PhysicalPlatter are separate keys, and setting one leaves the other
        /// as it was.
        /// </summary>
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
        public DateTime TimeFinished {
            get { return GetValue<DateTime>("TimeFinished"); }
            set { SetValue("TimeFinished", value); }
        }
        /// <summary>
        /// ApprovedBy holds a number and ApprovedByUsername a name. They are set separately, and
        /// nothing here keeps them in step.
        /// </summary>
        public long ApprovedBy {
            get { return GetValue<long>("ApprovedBy"); }
            set { SetValue("ApprovedBy", value); }
        }
        public string ApprovedByUsername {
            get { return GetValue<string>("ApprovedByUsername"); }
            set { SetValue("ApprovedByUsername", value); }
        }
    }
}

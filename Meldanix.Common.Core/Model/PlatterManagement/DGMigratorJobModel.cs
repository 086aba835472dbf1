/*
 * Reads and writes one disk group migration job through ModelBase, with each value under its
 * property's name. It records the creating user, a description and the destination disk group. It
 * also holds two abort thresholds, the DGMJobStatus, when the job was created and last processed,
 * and its DGMJobFlags.
 */
using System;

namespace Meldanix.Common.Core.Model.PlatterManagement {
    public class DGMigratorJobModel : ModelBase {
        public long JobNum {
            get { return GetValue<long>("JobNum"); }
            set { SetValue("JobNum", value); }
        }
        public long UserNum {
            get { return GetValue<long>("UserNum"); }
            set { SetValue("UserNum", value); }
        }
        public string UserName {
            get { return GetValue<string>("UserName"); }
            set { SetValue("UserName", value); }
        }
        public string Description {
            get { return GetValue<string>("Description"); }
            set { SetValue("Description", value); }
        }
        public long DestinationDGNum {
            get { return GetValue<long>("DestinationDGNum"); }
            set { SetValue("DestinationDGNum", value); }
        }
        /// <summary>
        /// ProcessAbortThreshold and FileAbortThreshold are kept as plain longs, and this model
        /// never compares them with any count.
        /// </summary>
        public long ProcessAbortThreshold {
            get { return GetValue<long>("ProcessAbortThreshold"); }
            set { SetValue("ProcessAbortThreshold", value); }
        }
        public long FileAbortThreshold {
            get { return GetValue<long>("FileAbortThreshold"); }
            set { SetValue("FileAbortThreshold", value); }
        }
        public DGMJobStatus Status {
            get { return GetValue<DGMJobStatus>("Status"); }
            set { SetValue("Status", value); }
        }
        public DateTime Created {
            get { return GetValue<DateTime>("Created"); }
            set { SetValue("Created", value); }
        }
        public DateTime LastProcessed {
            get { return GetValue<DateTime>("LastProcessed"); }
            set { SetValue("LastProcessed", value); }
        }
        /// <summary>
        /// Holds a DGMJobFlags combination, so SplitCOLDFiles together with SplitTiffs reads back
        /// as 3.
        /// </summary>
        public DGMJobFlags Flags {
            get { return GetValue<DGMJobFlags>("Flags"); }
            set { SetValue("Flags", value); }
        }
    }
}

using System;
using System.Collections.Generic;

namespace Meldanix.Common.Core.Scheduler {
    public class AuditLogFilter {
        public DateTime FromDate { get; set; }
        public DateTime ToDate { get; set; }
        public bool IsAllEventTypes { get; set; }
        public List<AuditLogEventType> EventTypes { get; set; } = new List<AuditLogEventType>();
        public ItemTypeEnum ItemType { get; set; }
        public long ItemID { get; set; }

        /// <summary>
        /// The kind of item the log is filtered to; None keeps entries of every kind.
        /// </summary>
        public enum ItemTypeEnum {
            None = 0,
            Task = 1,
            Schedule = 2,
            ExecutionWindow = 3,
        }
    }
}

using System;

namespace Meldanix.Common.Core.Scheduler {
    public class AuditLogFilter {
        public DateTime FromDate { get; set; }
        public DateTime ToDate { get; set; }
        public bool IsAllEventTypes { get; set; }
        public object EventTypes { get; set; }
        public object ItemType { get; set; }
        public long ItemID { get; set; }
        public static object ItemTypeEnum { get; set; }
    }
}

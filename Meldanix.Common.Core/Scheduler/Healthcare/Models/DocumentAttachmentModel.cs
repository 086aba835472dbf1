using System;

namespace Meldanix.Common.Core.Scheduler.Healthcare.Models {
    public class DocumentAttachmentModel {
        public DocumentAttachmentModel(object arg1) { }
        public object Status { get; set; }
        public long DocumentTypeID { get; set; }
        public bool UseInactiveIdentifiers { get; set; }
        public bool RespectFromDateEnabled { get; set; }
        public bool RespectToDateEnabled { get; set; }
        public object PerformAFKSExpansion { get; set; }
        public DateTime FromDate { get; set; }
        public DateTime ToDate { get; set; }
        public bool AttachmentMode { get; set; }
        public object JobType { get; set; }
        public int ElapsedTime { get; set; }
        public bool ElapsedTimeOverflow { get; set; }
        public DateTime EndTime { get; set; }
        public DateTime StartTime { get; set; }
    }
}

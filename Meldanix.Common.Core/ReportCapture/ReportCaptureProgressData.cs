using System;

namespace Meldanix.Common.Core.ReportCapture {
    public class ReportCaptureProgressData {
        public object State { get; set; }
        public object RequestList { get; set; }
        public object Status { get; set; }
        public int MaxDocumentCount { get; set; }
        public int GoodRequests { get; set; }
        public int ErrorRequests { get; set; }
        public int FoundDocumentCount { get; set; }
        public int LoadedDocumentCount { get; set; }
        public int FailedDocumentCount { get; set; }
        public long ID { get; set; }
        public string Name { get; set; }
    }
}

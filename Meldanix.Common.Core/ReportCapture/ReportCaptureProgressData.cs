using System;
using System.Collections.Generic;

namespace Meldanix.Common.Core.ReportCapture {
    /// <summary>
    /// The progress of a report capture batch, as a whole or for one external system: its state
    /// and status, the requests behind it and the counts of requests and documents.
    /// </summary>
    public class ReportCaptureProgressData {
        public ReportCaptureState State { get; set; }
        public List<ProgressRequest> RequestList { get; set; }
        public ReportCaptureStatus Status { get; set; }
        public long MaxDocumentCount { get; set; }
        public long GoodRequests { get; set; }
        public long ErrorRequests { get; set; }
        public long FoundDocumentCount { get; set; }
        public long LoadedDocumentCount { get; set; }
        public long FailedDocumentCount { get; set; }
        public long ID { get; set; }
        public string Name { get; set; }
    }
}

using System;

namespace Meldanix.Common.Core.ReportCapture {
    /// <summary>
    /// One report capture request as the progress report counts it: its batch, external system,
    /// state and status, and the number of documents the external system announced for it.
    /// </summary>
    public class ProgressRequest {
        public long RequestID { get; set; }
        public long BatchID { get; set; }
        public long ExternalSystemID { get; set; }
        public ReportCaptureState State { get; set; }
        public ReportCaptureStatus Status { get; set; }
        public long ExternalDocumentCount { get; set; }
    }
}

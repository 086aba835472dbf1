using System;

namespace Meldanix.Common.Core.Scheduler {
    public interface IProcessingDocumentTypeTaskConfiguration {
        object AttachmentMode { get; set; }
        object DocumentTypes { get; set; }
        object DocumentAttachmentJobs { get; set; }
        bool UseInactiveIdentifiers { get; set; }
        bool UseFromDate { get; set; }
        bool UseToDate { get; set; }
        object PerformAFKSExpansion { get; set; }
        DateTime FromDate { get; set; }
        DateTime ToDate { get; set; }
    }
}

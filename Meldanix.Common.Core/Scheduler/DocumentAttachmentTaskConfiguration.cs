using System;

namespace Meldanix.Common.Core.Scheduler {
    public class DocumentAttachmentTaskConfiguration {
        public DocumentAttachmentTaskConfiguration() { }
        public DocumentAttachmentTaskConfiguration(object arg1) { }
        public object AttachmentMode { get; set; }
        public object DocumentTypes { get; set; }
        public object DocumentAttachmentJobs { get; set; }
        public bool UseInactiveIdentifiers { get; set; }
        public bool UseFromDate { get; set; }
        public bool UseToDate { get; set; }
        public object PerformAFKSExpansion { get; set; }
        public DateTime FromDate { get; set; }
        public DateTime ToDate { get; set; }
        public bool ExistingConfiguration { get; set; }
    }
}

using System;
using Meldanix.Common.MedicalRecords;

namespace Meldanix.Common.Core.Scheduler {
    public class DocumentAttachmentTaskConfiguration : ISchedulerTaskConfiguration, IProcessingDocumentTypeTaskConfiguration {
        public DocumentAttachmentTaskConfiguration() { }
        public DocumentAttachmentTaskConfiguration(object arg1) { }
        public long TaskID { get; set; }
        public object Fields { get; set; }
        public DocumentAttachmentJobAttachmentMode AttachmentMode { get; set; }
        public ProcessingDocumentTypeListModel DocumentTypes { get; set; }
        public DocumentAttachmentTaskJobListModel DocumentAttachmentJobs { get; set; }
        public bool UseInactiveIdentifiers { get; set; }
        public bool UseFromDate { get; set; }
        public bool UseToDate { get; set; }
        public bool PerformAFKSExpansion { get; set; }
        public DateTime FromDate { get; set; }
        public DateTime ToDate { get; set; }
        public bool ExistingConfiguration { get; set; }
    }
}

/*
 * Settings a task configuration exposes when it processes document types: the attachment mode, the
 * document type and job lists, and options for inactive identifiers, date bounds and AFKS
 * expansion.
 */
using System;
using Meldanix.Common.MedicalRecords;

namespace Meldanix.Common.Core.Scheduler {
    public interface IProcessingDocumentTypeTaskConfiguration {
        DocumentAttachmentJobAttachmentMode AttachmentMode { get; set; }
        ProcessingDocumentTypeListModel DocumentTypes { get; set; }
        DocumentAttachmentTaskJobListModel DocumentAttachmentJobs { get; set; }
        bool UseInactiveIdentifiers { get; set; }
        bool UseFromDate { get; set; }
        bool UseToDate { get; set; }
        bool PerformAFKSExpansion { get; set; }
        DateTime FromDate { get; set; }
        DateTime ToDate { get; set; }
    }
}

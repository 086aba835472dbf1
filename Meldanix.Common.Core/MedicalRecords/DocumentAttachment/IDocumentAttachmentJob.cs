using System;
using Meldanix.Common.MedicalRecords;

namespace Meldanix.Common.Core.MedicalRecords.DocumentAttachment
{
    /// <summary>
    /// A bulk document attachment job: one document type of a scheduler task, with its state and
    /// the settings held in its flags.
    /// </summary>
    public interface IDocumentAttachmentJob : IDocumentAttachmentFlags
    {
        long ID { get; }

        long TaskID { get; }

        long DocumentTypeID { get; }

        DocumentAttachmentJobType JobType { get; }

        DocumentAttachmentJobStatus Status { get; }

        long ProcessedCount { get; }

        DateTime StartTime { get; }

        DateTime EndTime { get; }

        long ElapsedTime { get; }

        DateTime FromDate { get; }

        DateTime ToDate { get; }

        DocumentAttachmentJobAttachmentMode AttachmentMode { get; }

        bool RespectToDateEnabled { get; }

        bool RespectFromDateEnabled { get; }

        bool UseInactiveIdentifiers { get; }

        bool PerformAFKSExpansion { get; }
    }
}

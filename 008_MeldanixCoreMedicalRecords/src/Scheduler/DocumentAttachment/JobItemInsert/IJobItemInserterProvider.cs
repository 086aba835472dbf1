namespace Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.JobItemInsert
{
    /// <summary>
    /// Gives one inserter per attachment kind: batch, document type and orphan documents.
    /// </summary>
    internal interface IJobItemInserterProvider
    {
        /// <summary>
        /// Only the batch inserter needs a parsed queue.
        /// </summary>
        IJobItemInserter CreateBatchAttachmentInserter(IParsedQueue parsedQueue);
        IJobItemInserter CreateDocumentTypeAttachmentInserter();
        IJobItemInserter CreateOrphanDocumentAttachmentInserter();
    }
}

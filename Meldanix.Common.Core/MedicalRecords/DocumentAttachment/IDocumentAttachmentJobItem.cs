namespace Meldanix.Common.Core.MedicalRecords.DocumentAttachment
{
    /// <summary>One document waiting in a bulk document attachment job.</summary>
    public interface IDocumentAttachmentJobItem
    {
        long JobID { get; }

        long DocumentID { get; }
    }
}

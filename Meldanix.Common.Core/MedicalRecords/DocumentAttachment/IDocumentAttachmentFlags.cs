namespace Meldanix.Common.Core.MedicalRecords.DocumentAttachment
{
    /// <summary>An object that carries a document attachment Flags bit set.</summary>
    public interface IDocumentAttachmentFlags
    {
        long Flags { get; }
    }
}

namespace Meldanix.Common.Core.MedicalRecords.DocumentAttachment
{
    public interface IDocumentAttachmentJob
    {
    }
}

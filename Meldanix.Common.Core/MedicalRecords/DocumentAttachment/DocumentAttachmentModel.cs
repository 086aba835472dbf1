namespace Meldanix.Common.Core.MedicalRecords.DocumentAttachment
{
    public class DocumentAttachmentModel
    {
    }
}

/*
 * Document attachment modes, numbered from zero with AttachAfterIndex first.
 */
namespace Meldanix.Common.MedicalRecords
{
    public enum DocumentAttachmentMode
    {
        AttachAfterIndex,
        AttachAfterCommit,
        ExternalMedicalIdentifiers
    }
}

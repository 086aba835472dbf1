/*
 * Attachment kinds; Document is the sole member and so the default value zero.
 */
namespace Meldanix.Core.Collaboration
{
    public enum AttachmentType
    {
        Document
    }
}

/*
 * How attachments are copied with an item; 0 is the default.
 */
namespace Meldanix.Applications.AgendaMinutes.Common {
    public enum AttachmentCopyType {
        DefaultCopyAttachments = 0,
        None = 1,
        Selection = 2,
        AttachmentsOnly = 3,
    }
}

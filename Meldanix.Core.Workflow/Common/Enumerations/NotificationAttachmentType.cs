/*
 * Codes 0 to 6 name what a notification attaches, and each alias shares its target's code.
 */
namespace Meldanix.Core.Workflow.Common.Enumerations
{
    /// <summary>
    /// What a notification attaches.
    /// </summary>
    public enum NotificationAttachmentType : long
    {
        None = 0,
        NoAttachment = None,
        CurrentWorkItem = 1,
        AttachCurrentDocument = CurrentWorkItem,
        /// <summary>
        /// ThisDoc chains through AttachCurrentDocument to CurrentWorkItem, so all three equal 1.
        /// </summary>
        ThisDoc = AttachCurrentDocument,
        AttachDocuments = 2,
        RelatedDocs = 3,
        RelatedDocument = RelatedDocs,
        FolderDocuments = 4,
        AttachReportNames = 5,
        Batch = 6,
    }
}

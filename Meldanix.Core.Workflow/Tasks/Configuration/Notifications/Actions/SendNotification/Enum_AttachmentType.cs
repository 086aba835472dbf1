using Meldanix.Core.Workflow.Common.Enumerations;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Notifications.Actions.SendNotification
{
    /// <summary>
    /// The validation's view of the stored "AttachmentType" (a NotificationAttachmentType): no
    /// attachment, or a batch folder, which needs a folder type.
    /// </summary>
    public enum Enum_AttachmentType : long
    {
        None = NotificationAttachmentType.None,
        Folder = NotificationAttachmentType.Batch,
    }
}

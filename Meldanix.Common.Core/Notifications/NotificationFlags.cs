using System;

namespace Meldanix.Common.Core.Notifications
{
    /// <summary>
    /// The flags of a notification row (how it is sent and archived) and of its recipient rows
    /// (an address or a user group). No code or data gives the bits; each name a caller reads under
    /// another name is the same bit.
    /// </summary>
    [Flags]
    public enum NotificationFlags : long
    {
        None = 0,
        ArchiveOnSend = 0x0001,
        AttachmentsArchiveOnSend = 0x0002,
        OutlookHeader = 0x0004,
        AttachmentsAsUpop = 0x0008,
        AttachmentsAsWorkflowUpop = 0x0010,
        AttachmentsAsUserSecurePackage = 0x0020,
        IsBasedOnCustomDocument = 0x0040,
        IsAddress = 0x0080,
        ToUserGroup = 0x0100,

        // The names the configuration repository's notification (120) reads them under.
        ArchiveAttachments = AttachmentsArchiveOnSend,
        AddOutlookHeader = OutlookHeader,
        SendAttachmentsAsUPop = AttachmentsAsUpop,
        SendAttachmentsAsUPopEx = AttachmentsAsWorkflowUpop,
        SendAttachmentAsDigitalSignaturePackage = AttachmentsAsUserSecurePackage,
    }
}

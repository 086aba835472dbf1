/*
 * Read-only view of an internal mail message; attachments come from a method call, and Close takes
 * a flag that chooses deletion.
 */
using System;

namespace Meldanix.Core.Mail;

/// <summary>
/// Contract for reading an internal mail message.
/// </summary>
public interface IReadInternalMailMessage
{
    /// <summary>
    /// Marked Obsolete; SenderInfo exposes the sender without that mark.
    /// </summary>
    [Obsolete]
    User Sender { get; }

    UserInfo SenderInfo { get; }

    string Subject { get; }

    string Body { get; }

    bool IsRead { get; }

    bool HasAttachments { get; }

    bool RequiresReadReceipt { get; }

    DateTime CreationDate { get; }

    long ID { get; }

    InternalMailAttachmentCollection GetAttachments();

    void Close(bool delete);
}

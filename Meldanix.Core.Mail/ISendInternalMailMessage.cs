namespace Meldanix.Core.Mail;

/// <summary>
/// Contract for composing and sending an internal mail message.
/// </summary>
public interface ISendInternalMailMessage
{
    /// <summary>
    /// Write-only properties: values are only set before Send.
    /// </summary>
    string Subject { set; }

    string Body { set; }

    bool RequiresReadReceipt { set; }

    /// <summary>
    /// The ID is a user or a user group ID, as the type says.
    /// </summary>
    void AddRecipient(RecipientType type, long ID);

    void AttachDocument(long docID);

    void AttachDocument(Document doc);

    void Send();
}

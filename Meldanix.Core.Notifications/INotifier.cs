/*
 * Notification contract: callers set header, scope, sender and language, add recipients for a
 * session, and replace tokens in text. It also gathers translations, mapped keywords, attachments,
 * special recipients and priority, and offers OnNotificationSent for after sending.
 */
using System.Collections.Generic;
using System.Globalization;

namespace Meldanix.Core.Notifications;

/// <summary>
/// Contract for preparing and sending a notification.
/// </summary>
public interface INotifier
{
    string Header { get; set; }

    Meldanix.Common.Core.Notifications.NotificationProcessScope ProcessScope { get; set; }

    long Scope { get; set; }

    string Sender { get; set; }

    CultureInfo Language { get; set; }

    /// <summary>
    /// Internal recipients come as an array, while external and SMS recipients are enumerables of
    /// their own types.
    /// </summary>
    UserInfo[] InternalRecipients { get; }

    IEnumerable<ExternalRecipient> ExternalRecipients { get; }

    IEnumerable<string> SmsRecipients { get; }

    void AddRecipientsToNotifier(Session session, RecipientList recipients);

    /// <summary>
    /// The Try forms return a bool and deliver the replaced text through out parameters.
    /// </summary>
    bool TryReplaceTokens(Notification notification, out string subject, out string message);

    bool TryReplaceTokens(string input, out string output);

    TranslatedNotification HandleTranslation(string datasource, Notification noti);

    Meldanix.Common.Core.Keywords.KeywordRecordList GetMappedKeywords(Notification noti);

    IEnumerable<Document> GetDocAttachments();

    IEnumerable<Meldanix.Core.Distribution.EmailAttachment> GetEmailAttachments();

    IEnumerable<User> GetSpecialRecipients();

    Meldanix.Common.Core.Notifications.NotificationPriority GetPriority();

    void OnNotificationSent();

    /// <summary>
    /// Holds distribution IDs as a read-only collection; the setter swaps in a whole collection.
    /// </summary>
    IReadOnlyCollection<long> DistributionIDs { get; set; }
}

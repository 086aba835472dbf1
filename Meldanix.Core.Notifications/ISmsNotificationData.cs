namespace Meldanix.Core.Notifications;

/// <summary>
/// Data of a text message notification.
/// </summary>
public interface ISmsNotificationData
{
    /// <summary>
    /// The SMS fields apply only when IsSmsNotification is true.
    /// </summary>
    long SmsAccountId { get; set; }

    string FromPhoneNumber { get; set; }

    string StatusCallback { get; set; }

    bool IsSmsNotification { get; set; }
}

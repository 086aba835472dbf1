namespace Meldanix.Core.Notifications;

/// <summary>
/// Result of sending a notification text message.
/// </summary>
public enum TextSendStatus
{
    /// <summary>
    /// Zero is the only success value.
    /// </summary>
    Success = 0,
    SmsRecipientsFailed = 1,
    MmsRecipientsFailed = 2,
    Failed = 3,
}

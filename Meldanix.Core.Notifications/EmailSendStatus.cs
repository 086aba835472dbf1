namespace Meldanix.Core.Notifications;

/// <summary>
/// Result of sending a notification e-mail.
/// </summary>
public enum EmailSendStatus
{
    /// <summary>
    /// The values are ordered so 3 covers both recipient kinds failing.
    /// </summary>
    Success = 0,
    InternalRecipientsFailed = 1,
    ExternalRecipientsFailed = 2,
    BothRecipientTypesFailed = 3,
}

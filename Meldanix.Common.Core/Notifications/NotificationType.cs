namespace Meldanix.Common.Core.Notifications
{
    /// <summary>
    /// The kind of message a notification holds; stored as the notification's notitype number
    /// (a plain notification is written as 0).
    /// </summary>
    public enum NotificationType : long
    {
        /// <summary>A plain text message.</summary>
        Plain = 0,

        /// <summary>A formatted (HTML) message, whose tokens are replaced by the formatted-message replacement.</summary>
        Formatted = 1,

        /// <summary>The formatted message kind, under the name the notifiers use.</summary>
        FormattedMs = Formatted,

        /// <summary>The formatted message kind, under the name the notifiers use.</summary>
        Html = Formatted,
    }
}

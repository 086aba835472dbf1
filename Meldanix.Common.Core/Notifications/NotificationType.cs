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

        /// <summary>The plain kind, under the name the configuration repository's commands use (no client-edited message).</summary>
        None = Plain,

        /// <summary>A formatted (HTML) message, whose tokens are replaced by the formatted-message replacement.</summary>
        Formatted = 1,

        /// <summary>
        /// The formatted kind, under the name the configuration repository's notification data
        /// access uses: its message is a stored document, kept in numbered versions.
        /// </summary>
        Internal = Formatted,

        /// <summary>The formatted kind, under the name the configuration repository's commands use (the message is edited in the client and sent as a blob).</summary>
        Client = Formatted,

        /// <summary>The formatted message kind, under the name the notifiers use.</summary>
        FormattedMs = Formatted,

        /// <summary>The formatted message kind, under the name the notifiers use.</summary>
        Html = Formatted,

        /// <summary>A static alert, whose subject and message are translated and have their tokens replaced.</summary>
        StaticAlert = 2,

        /// <summary>A reminder sent once, translated and with its tokens replaced like a static alert.</summary>
        OneTimeReminder = 3,

        /// <summary>A recurring notification of the results of a preset query.</summary>
        RecurringPresetQuery = 4,
    }
}

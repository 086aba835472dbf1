namespace Meldanix.Common.Core.Notifications
{
    /// <summary>
    /// Helpers for notification rows.
    /// </summary>
    public static class NotificationUtils
    {
        /// <summary>
        /// The name a document tracking notification shows, which comes from its message type
        /// rather than a stored name. A type with no name of its own (NotUsed) gives an empty string.
        /// </summary>
        public static string GetDocTrackingNotificationName(DocTrackNotificationType messageType)
        {
            switch (messageType)
            {
                case DocTrackNotificationType.DocumentChecked:
                    return "Document Checked";
                default:
                    return string.Empty;
            }
        }
    }
}

namespace Meldanix.Core.Workflow.Tasks.Configuration.SMS.Actions.SendSmsNotification
{
    /// <summary>
    /// Keys under which the settings are stored; changing a value makes configurations saved
    /// earlier unreadable.
    /// </summary>
    public static class PropertyNames
    {
        /// <summary>
        /// SMS Profile ID
        /// </summary>
        public static readonly string SmsProfileId = "SmsProfileID";

        /// <summary>
        /// Notification ID
        /// </summary>
        public static readonly string Notification = "Notification";

        /// <summary>
        /// Save Message ID
        /// </summary>
        public static readonly string SaveMessageId = "SaveMessageID";

        /// <summary>
        /// Keyword Type ID
        /// </summary>
        public static readonly string KeywordTypeId = "KeywordTypeID";

        /// <summary>
        /// Property Name Key
        /// </summary>
        public static readonly string PropertyNameKey = "PropertyNameKey";

        /// <summary>
        /// Use Property Name
        /// </summary>
        public static readonly string UsePropertyName = "UsePropertyName";
    }
}

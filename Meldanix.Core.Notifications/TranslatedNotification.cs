#region Using Directives


#endregion

namespace Meldanix.Core.Notifications
{
    /// <summary>
    /// A structure to store a translated notification for a given background process.
    /// </summary>
    public struct TranslatedNotification
    {
        /// <summary>
        /// Localized subject text to Include in Email Message.
        /// </summary>
        public string Subject { get; set; }
        /// <summary>
        /// Localized message text to Include in Email Message.
        /// </summary>
        public string Message { get; set; }
    }
}

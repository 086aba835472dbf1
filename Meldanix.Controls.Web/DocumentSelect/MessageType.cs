namespace Meldanix.Controls.Web.DocumentSelect
{
    /// <summary>
    /// The type of message to be blocked from showing in the journal control.
    /// </summary>
    public enum MessageType
    {
        /// <summary>
        /// No messages will be shown.
        /// </summary>
        None = 0,
        /// <summary>
        /// Will block the results exceeds max message.
        /// </summary>
        ResultsExceedsMax,
        /// <summary>
        /// Will block the results exceeds max before warn message.
        /// </summary>
        ResultsExceedsMaxBeforeWarn
    }
}

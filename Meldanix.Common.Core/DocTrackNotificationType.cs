namespace Meldanix.Common.Core
{
    /// <summary>
    /// The kind of a document tracking notification (messagetype of its row).
    /// </summary>
    public enum DocTrackNotificationType
    {
        NotUsed = 0,
        DocumentChecked = 1,
    }
}

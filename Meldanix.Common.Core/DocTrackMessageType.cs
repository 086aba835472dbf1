namespace Meldanix.Common.Core
{
    /// <summary>
    /// The kind of a document tracking message (doctracmessagetype of its row).
    /// </summary>
    public enum DocTrackMessageType
    {
        OverridableException = 1,
    }
}

namespace Meldanix.Common.Core.Scanning.DocumentImagingLayout
{
    /// <summary>
    /// The setting a user's stored imaging layout entry is for; stored as its number. Unknown is
    /// what a missing or unreadable context gives.
    /// </summary>
    public enum LayoutContext : long
    {
        Unknown = 0,
        AutoscrollState,
        AutoscrollDelay,
        QaProcessAutoScrollState,
        QaProcessAutoScrollDelay
    }
}

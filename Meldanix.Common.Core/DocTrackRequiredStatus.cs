namespace Meldanix.Common.Core
{
    /// <summary>
    /// Whether a document tracking checklist item is required (doctracdocs.docrequired): not
    /// required, or required only when its condition holds.
    /// </summary>
    public enum DocTrackRequiredStatus
    {
        No = 0,
        Conditional = 2,
    }
}

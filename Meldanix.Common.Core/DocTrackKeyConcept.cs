namespace Meldanix.Common.Core
{
    /// <summary>
    /// What a document tracking keyword type stands for (doctrackeytypes.doctrackey).
    /// </summary>
    public enum DocTrackKeyConcept
    {
        Email = 1,
        Expiration = 2,
        ItemStatus = 3,
    }
}

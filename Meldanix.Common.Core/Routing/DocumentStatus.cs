namespace Meldanix.Common.Core.Routing
{
    /// <summary>
    /// The document status codes of Meldanix.DocumentStatus, with Unknown for "no status set".
    /// </summary>
    public enum DocumentStatus : long
    {
        Unknown = -1,
        Active = 0,
        Unidentified = 1,
        NeedsAttention = 2,
        NeedsAttentionUnidentified = 3,
        Purged = 4,
        NeedsRescan = 5,
        NeedsRescanUnidentified = 6,
        NeedsManagerAttention = 8,
        NeedsManagerAttentionUnidentified = 9,
        Deleted = 16,
        LockBoxError = 32,
        LockBoxDecisioning = 16777216
    }
}

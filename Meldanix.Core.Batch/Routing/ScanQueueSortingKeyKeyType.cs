namespace Meldanix.Core.Batch.Routing
{
    /// <summary>
    /// What a scan queue sorting rule (sqredirectrule.keykeytype) checks: no key, a keyword value
    /// or a document type.
    /// </summary>
    public enum ScanQueueSortingKeyKeyType
    {
        NoKey = 0,
        Keyword = 1,
        DocumentType = 2,
    }
}

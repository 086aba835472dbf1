namespace Meldanix.Core.Workflow.Common.Enumerations
{
    /// <summary>
    /// How a document retention action updates the retention.
    /// </summary>
    public enum DocumentRetentionUpdateType : long
    {
        NoChange = 0,
        Value = 1,
        Keyword = 2,
        Property = 3,
        DocumentType = 4,
        IncrementDocumentRetentionStatusThresholdDate = 5,
        IncrementDocumentRetentionStatusThresholdDateCheckExcludeFromPurge = 6,
        IncrementRetentionPeriodByKeywordType = 7,
        IncrementRetentionPeriodByProperty = 8,
        IncrementRetentionPeriodByValue = 9,
        MarkDocumentForPurge = 10,
        SetDocumentRetentionStatusThresholdDate = 11,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        RemoveFromProcessingQueue = 12,
        RetentionPeriodFromCurrentDate = 13,
        RetentionPeriodFromKeywordValue = 14,
        RetentionPeriodFromPropertyValue = 15,
        Unknown = 16,
        UpdateStatus = 17,
        UpdateStatusPerDocType = 18,
    }
}

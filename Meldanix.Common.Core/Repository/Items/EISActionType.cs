namespace Meldanix.Common.Core.Repository.Items
{
    /// <summary>
    /// The kinds of action an EIS gateway or messaging operation carries out.
    /// </summary>
    public enum EISActionType
    {
        Add = 0,
        AdditionalMethodPerService = 1,
        CheckOut = 2,
        Create = 3,
        Execute = 4,
        GetObjectCounts = 5,
        MultiMethod = 6,
        OnRampPassiveRouting = 7,
        OnRampProcessing = 8,
        OnRampQueueRouting = 9,
        Query = 10,
        ReplaceKeywords = 11,
        Retrieve = 12,
        Search = 13,
        Update = 14,
        UpdateClassification = 15,
        WaitForIncomingMessage = 16,
    }
}

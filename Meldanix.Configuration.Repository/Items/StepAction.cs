namespace Meldanix.Configuration.Repository.Items
{
    /// <summary>
    /// The action settings a capture process status step keeps in its list of action settings
    /// (a step has an action when its list holds the action's number). No code or data gives the
    /// numbers.
    /// </summary>
    public enum StepAction : long
    {
        RequireDocumentVerification = 1,
        DisableAutomaticDocumentSeparation = 2,
        ReVerifyRescannedImages = 3,
        DisableAutomaticScroll = 4,
        ClearKeywordsOnSeparation = 5,
        DeleteSystemDocuments = 6,
        SendToScanQueue = 7,
        SkipVerification = 8,
        UseOnBaseClientCapability = 9,
        BringAppendTargetToBatchSet = 10,
    }
}

namespace Meldanix.Common.Core
{
    /// <summary>
    /// The options of a capture (intelligent capture indexing) step, as a batch document step keeps them in its action settings. Values chosen here (distinct codes): the stored codes are not known.
    /// </summary>
    public enum BatchDocumentCaptureAction : long
    {
        AutoCommit = 1,
        AutoVerifyBelowAutoImportConf = 2,
        AutoVerifyBelowMinimumConf = 3,
        ChainCommit = 4,
        ConfirmBarcodeExport = 5,
        DefaultKeyword = 6,
        ExtendIntelligentCaptureDocumentType = 7,
        IndexKeywordsOnAllDocument = 8,
        IndividualKeyFolderHandling = 9,
        OfflimitsApplyDefaultsAfterImport = 10,
        OfflimitsApplyDefaultsPrioToImport = 11,
        OfflimitsClearAfterImport = 12,
        OfflimitsClearPriorToImport = 13,
        OfflimitsEndICR = 14,
        OfflimitsSkipICR = 15,
        OfflimitsStripKeywords = 16,
        OfflimitsUseDataExtractionOnSubsequentStrip = 17,
        OfflimitsUseDefaultSweepAfterImport = 18,
        OfflimitsUseDefaultSweepPrioToImport = 19,
        OfflimitsUseImportFormat = 20,
        OverrideRetentionSearch = 21,
        PreserveCurrentAsDefault = 22,
        QualityAssuranceReview = 23,
        RedirectExceedsMinConfidenceValue = 24,
        RedirectMinConfidenceValue = 25,
        RefreshPageKeywords = 26,
        RefreshSettingsAndProcess = 27,
        RefreshSettingsAndProcessIfFail = 28,
        ReplaceBlankKeywordWithDefault = 29,
        SkipOnConflict = 30,
        SkipOnHigh = 31,
        TrimKeywordValues = 32,
        VerifyOnBackSide = 33,
    }
}

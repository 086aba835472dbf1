namespace Meldanix.Common.Core
{
    /// <summary>
    /// The options of an import step, as a batch document step keeps them in its action settings. Values chosen here (distinct codes): the stored codes are not known.
    /// </summary>
    public enum BatchDocumentImportDefaultAction : long
    {
        ClearFolderKeywords = 1,
        OverrideBatchSize = 2,
        OverrideBatchSizeTwo = 3,
        OverrideDefaultAutoKeyword = 4,
        OverrideDefaultAutoKeywordScript = 5,
        OverrideDefaultDocType = 6,
        OverrideDefaultScanFormat = 7,
        OverrideDefaultScanFormatTwo = 8,
        OverrideDefaultSweep = 9,
        OverrideDefaultSweepTwo = 10,
        OverrideDefaultWorkflowProcess = 11,
        OverrideDeleteAfterSweep = 12,
        OverrideDiskGroup = 13,
        OverrideDocumentDate = 14,
        OverrideFileFormat = 15,
        OverrideFileTypeFilter = 16,
        OverrideMaxBackgroundThreads = 17,
        OverrideMaxBackgroundThreadsTwo = 18,
        OverrideMaxFileSize = 19,
        OverrideMaxFileSizeTwo = 20,
        OverrideOutputSetting = 21,
        OverrideOutputSettingFour = 22,
        OverrideOutputSettingThree = 23,
        OverrideOutputSettingTwo = 24,
        OverridePriority = 25,
        OverridePriorityTwo = 26,
        OverrideSweepSubfolders = 27,
        ProcessBarcodeQueues = 28,
        QueueSend = 29,
        QueueSendMultiPage = 30,
        RetainAutoKeywords = 31,
        Sweep = 32,
        UseDataExportOption = 33,
        UseDefaultReportIfPrinterOffline = 34,
        UseScriptForFileSelection = 35,
    }
}

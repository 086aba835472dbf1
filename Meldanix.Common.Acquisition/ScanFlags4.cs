using System;

namespace Meldanix.Common.Acquisition {
    /// <summary>
    /// Bit fields for Domain.ModuleConfig.ScanFlags.
    /// </summary>
    [Flags]
    public enum ScanFlags4 : long {
        /// <summary>
        /// The type is long-based but its members use only the low 32 bits, so the values fit a
        /// 32-bit stored field.
        /// </summary>
        OneDocPerSubFolder = 0x00000001,
        /// <summary>
        /// Scanning a tree of folders with sub-folders appended to unique Batch IDs.
        /// Each first level sub-folder will be its own batch.
        /// </summary>
        BatchPerSecondLevelFolder = 0x00000002,
        AllowScanMoreFromDisk = 0x00000004,
        RevertToInitialDoctype = 0x00000008,
        RevertToInitialFormat = 0x00000010,
        ImageControlKeyStrokes = 0x00000020,
        AppEnablerNoAutofill = 0x00000040,
        FileFormatFromDoctype = 0x00000080,
        /// <summary>
        /// Manager resolution may not be used for treatments that are part of queues applied to documents from this scan process.
        /// </summary>
        QANotAllowManagerResolution = 0x00000100,
        /// <summary>
        /// Require a link to an Epic Inbox task on the document, before the document can be indexed.
        /// </summary>
        EpicInboxLinkRequired = 0x00000200,
        ConfirmAppend = 0x00000400,
        DeleteSystemDocuments = 0x00000800,
        ROIRemittance = 0x00001000,
        ThumbnailsOnCommit = 0x00002000,
        FastSelectScanMoreQueue = 0x00004000,
        PFUTimestampOnCommit = 0x00008000,
        WorkstationIndexOnly = 0x00010000,
        ExternalIndexing = 0x00020000,
        BarcodeQueue = 0x00040000,
        /// <summary>
        /// don't scan if computer is disconnected from network.
        /// </summary>
        ExcludeDisconnectedScan = 0x00080000,
        DeleteSweptFolders = 0x00100000,
        AutoplayArchiveTarget = 0x00200000,
        NotForDirectScanning = 0x00400000,
        AllowDoubleBlindChangeDT = 0x00800000,
        AppendMatchingDocuments = 0x01000000,
        WebDAVEnabled = 0x02000000,
        AutoImageProcess = 0x04000000,
        ReVerifyRescannedImages = 0x08000000,
        DoctypeAdvancedLookup = 0x10000000,
        CustomProcessQueue = 0x20000000,
        ImageProcessQueue = 0x40000000,
        /// <summary>
        /// The int cast makes this negative: widened to long it is 0xFFFFFFFF80000000, setting bit
        /// 31 and all 32 upper bits. Masks that include it therefore also carry the upper bits.
        /// </summary>
        DoubleClickIndex = unchecked((int)0x80000000),
        ExcludeDisconnectedScanning = 4294967296,
        MetadataOutOfScope = 8589934592,
        NoManagerResolutionQueue = 17179869184,
        RevertToInitialDocumentType = 34359738368,
        CheckRestrictedRegistration = 68719476736,
        AlwaysMoveToScanQARescanCompleteAndPublish = 137438953472,
        AutoCommitThumbnails = ThumbnailsOnCommit,
        BatchListTypeMultiPage = 549755813888,
        ConfirmationBarcodeExported = 1099511627776,
        ExportSearchEntireDocument = 2199023255552,
        ExportUseCustomPagesPerLine = 4398046511104,
        KeyPhysicalDeviceToDoc = 8796093022208,
        OverrideImportBatchSize = 17592186044416,
        OverrideImportBatchSizeTwo = 35184372088832,
        OverrideImportDiskGroup = 70368744177664,
        OverrideImportFileFormat = 140737488355328,
        OverrideImportMaxBackgroundThreads = 281474976710656,
        OverrideImportMaxBackgroundThreadsTwo = 562949953421312,
        RuntimeExceptionOnDocCreation = 1125899906842624,
        ShowDocumentHistory = 2251799813685248,
        ShowPageThumbnails = 4503599627370496,
        UseDocTypeImportFormat = 9007199254740992,
        /// <summary>
        /// The queue offers scan-and-index; no source gives the bit, so it is the top free one.
        /// </summary>
        ScanQueueEnableScanAndIndex = 1L << 62,
    }
}

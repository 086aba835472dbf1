using System;

namespace Meldanix.Common.Acquisition {
    /// <summary>
    /// Bit fields for Domain.ModuleConfig.ScanFlags3.
    /// </summary>
    [Flags]
    public enum ScanFlags6 : long {
        /// <summary>
        /// Bits 0x400 and 0x1000 through 0x10000 have no members, so their positions are free in
        /// this type.
        /// </summary>
        KeepKeysIndexDTChange = 0x00000001,
        IcapTBD4 = 0x00000002,
        /// <summary>
        /// Advanced Capture should not apply a queue until after the identification process has been performed on the first page
        /// </summary>
        ACSkipUnidentifiedFirstPage = 0x00000004,
        KeepAppendSourceDiskgroup = 0x00000008,
        SendEISPreIndex = 0x00000010,
        SendEISPostIndex = 0x00000020,
        SendEISPreCommit = 0x00000040,
        /// <summary>
        /// Prevent the modification of files that have been appended during indexing
        /// </summary>
        PreventKeywordAppend = 0x00000080,
        /// <summary>
        /// Prevent the document from being automatically filled with information from the FPS
        /// </summary>
        PreventAutofillsScan = 0x00000100,
        /// <summary>
        /// enable/disable sorting of queue after treatments run
        /// </summary>
        ScanQueuePostIndexSorting = 0x00000200,
        EpicPhysicianAcknowledgement = 0x00000800,
        MedicalRecordDeficiencyDrop = 0x00020000,
        /// <summary>
        /// Ensure that the destination batch for an append is opened in the workflow.
        /// </summary>
        BringAppendTargetToBatch = 0x00040000,
        /// <summary>
        /// Indicate that documents must be marked rescan if page count changes during indexing
        /// </summary>
        MarkRescanDuringIndexing = 0x00080000,
        /// <summary>
        /// Indicate that only administrators should be allowed to edit scan formats
        /// </summary>
        OnlyAdminEditsScanFormats = 0x00100000,
        QAReverifyReindexedDocuments = 0x00200000,
        DoNotAllowIndexerToPerformQAReview = 0x00400000,
        /// <summary>	
        /// Force required keywords to be set during indexing (regardless of data validation)
        /// </summary>
        ForceRequiredKeywordsOnScan = 0x00800000,
        MaintainBlankPages = 0x01000000,
        InteractiveDataCaptureQueue = 0x02000000,
        IdcOcrIndexedDocs = 0x04000000,
        AdvancedCaptureObnoNia = 0x08000000,
        QADisableAutomaticScrolling = 0x10000000,
        BarcodeQueueNoRename = 0x20000000,
        RCMQueueClaimHospitalNative = 0x40000000,
        /// <summary>
        /// The int cast sign-extends to 0xFFFFFFFF80000000 once widened to the long type, so this
        /// member also sets bits 32 to 63.
        /// </summary>
        RCMQueueClaimPhysicianNative = unchecked((int)0x80000000),
        ACSkipDocumentsUnidentifiedFirstPage = 1024,
        AdvancedCaptureObnoNiaProcessing = 4096,
        EISPostindexQueue = 8192,
        EISPrecommitQueue = 16384,
        EISPreindexQueue = 32768,
        PreventAutofillsAtScanTime = 65536,
        ReverifyReindexedDocuments = 4294967296,
        UseScanQueuePostIndexSorting = 8589934592,
        AllowDocumentMerge = 17179869184,
        AllowDocumentRescan = 34359738368,
        DataExtractionBlankKeywordAsNull = 68719476736,
        DataExtractionBlankKeywordAsNullTwo = 137438953472,
        DataExtractionSkipFolderHandling = 274877906944,
        DataExtractionTrimKeywords = 549755813888,
        OverrideImportDeleteAfterSweep = 1099511627776,
        OverrideImportDocumentDate = 2199023255552,
        OverrideImportMaxFileSize = 4398046511104,
        OverrideImportMaxFileSizeTwo = 8796093022208,
        QAImageQualityReviewSecondaryQueueCopy = 17592186044416,
        QueueBarcodingUseFolderName = 35184372088832,
        // A queue that lets its users suppress pages (the canvas asks whether any queue does); no
        // source gives its bit, so it takes the next free one.
        EnablePageSuppressionSetting = 70368744177664,
    }
}

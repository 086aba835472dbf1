using System;

namespace Meldanix.Common.Acquisition {
    /// <summary>
    /// Bit fields for Domain.ModuleConfig.ScanFlags2.
    /// </summary>
    [Flags]
    public enum ScanFlags5 : long {
        /// <summary>
        /// Each member is a single bit, so several can be combined with | and tested with &amp;.
        /// </summary>
        LogDocumentCreateAction = 0x00000001,
        RestrictDSUserBatches = 0x00000002,
        RequireCentricityConfirm = 0x00000004,
        AdvancedDocSlicer = 0x00000008,
        RequireCentricityDateConfirm = 0x00000010,
        RequirePhysicianSelection = 0x00000020,
        AllowAdhocRescan = 0x00000040,
        AdvancedCaptureQueue = 0x00000080,
        AutoAdvancedCaptureQueue = 0x00000100,
        ROIIndexingSupport = 0x00000200,
        DocSepClearKW = 0x00000400,
        RequirePurgeUnindexed = 0x00000800,
        MeditechPatientVerify = 0x00001000,
        VerifyAppendTarget = 0x00002000,
        AppendToBeginning = 0x00004000,
        RequireDSIndexPriorUpload = 0x00008000,
        NoDsIndexRestriction = 0x00010000,
        IntelligentCaptureAPQueue = 0x00020000,
        IcapRequireDocumentVerification = 0x00040000,
        NoMaintainQAReviewPosition = 0x00080000,
        ScanQueueSortingQueue = 0x00100000,
        /// <summary>
        /// Require document separation during indexing. 
        /// If enabled the user must perform mandatory document separation either via a manual split or converting it to the default document type.
        /// </summary>
        PerformDocumentSeparation = 0x00200000,
        /// <summary>
        /// Prevent the default document type from being explicitly assigned in a document for the given batch.
        /// Enabling this feature prevents Epic marketing partners from being able to drop the file directly into the default document type.
        /// </summary>
        PreventDefaultDocType = 0x00400000,
        /// <summary>
        /// Bit 0x01000000 has no member here; the next member, NoAutoZoomAutoIndexFields, is
        /// 0x02000000.
        /// </summary>
        NoFloatingIndexSnippet = 0x00800000,
        NoAutoZoomAutoIndexFields = 0x02000000,
        BarcodeAppendSameBatch = 0x04000000,
        LogKeywordModifications = 0x08000000,
        TabCycleSuspectKeys = 0x10000000,
        IcapTBD2 = 0x20000000,
        IcapTBD3 = 0x40000000,
        /// <summary>
        /// Negating 0x80000000 gives -2147483648 as a long, which is 0xFFFFFFFF80000000. This sets
        /// bit 31 and every upper bit, like the top member of ScanFlags4.
        /// </summary>
        BarcodeAppendToBeginning = unchecked((long)-0x80000000),
        ClearKeywordOnDocumentSeparation = 16777216,
        IcapDisableAutomatedDocumentSeparation = 2147483648,
        SecureUnindexedDocumentDelete = 4294967296,
        PreventManualIndexDefaultDocumentType = PreventDefaultDocType,
        UseQueueSortingQueue = ScanQueueSortingQueue,
        AllowDocumentSplit = 8589934592,
        AllowDocumentTypeChange = 17179869184,
        AllowPageDeletion = 34359738368,
        AllowPageReorder = 68719476736,
        CompareData = 137438953472,
        IndexAllPagesOnDocument = 274877906944,
        KeepExistingPatchDocType = 549755813888,
        LogRevisionOnBatchCommit = LogKeywordModifications,
        MapEmailFieldToDocument = 2199023255552,
        OverrideImportFileTypeFilter = 4398046511104,
        OverrideImportPriority = 8796093022208,
        OverrideImportPriorityTwo = 17592186044416,
        OverrideImportSweepSubfolders = 35184372088832,
        PreventFolderAutofill = 70368744177664,
        ShowExportedFlagInQa = 140737488355328,
        EnableAnnotateExported = ShowExportedFlagInQa,
        StripDocumentKeywords = 281474976710656,
        SweepFolderAsAFolder = 562949953421312,
        UseDataStripOnAutoImport = 1125899906842624,
    }
}

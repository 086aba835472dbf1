using System;

namespace Meldanix.Common.Acquisition
{
    /// <summary>
    /// Enum for all options on Document Scan Template flags1
    /// </summary>
    [Flags]
	public enum ScanFlags1 : long
	{
		/// <summary>
		/// whether or not to separate a document on blank pages during scan operation
		/// </summary>
		SeparateOnBlank = 0x01,

		/// <summary>
		/// whether or not to discard blank page during scan operation
		/// </summary>
		DiscardBlankPage = 0x02,

		/// <summary>
		/// whether or not to confirm archive during scan operation
		/// </summary>
		ConfirmArchive = 0x04,

		/// <summary>
		/// whether or not to keep common keys during scan operation
		/// </summary>
		KeepCommonKeys = 0x08,

		/// <summary>
		/// whether or not to keep keys during scan operation
		/// </summary>
		KeepKeys = 0x10,

		/// <summary>
		/// whether or not to allow duplicate keys during scan operation
		/// </summary>
		AllowDuplicateKeys = 0x20,

		/// <summary>
		/// whether or not to delete swept files during scan operation
		/// </summary>
		DeleteSweptFiles = 0x40,

		/// <summary>
		/// whether or not to initiate workflow during scan operation
		/// </summary>
		InitiateWorkflow = 0x80,

		/// <summary>
		/// whether or not to full page OCS documents
		/// </summary>
		FullPageOCRDocuments = 0x100,

		/// <summary>
		/// whether or not to auto name batches during scan operation
		/// </summary>
		AutonameBatches = 0x200,

		/// <summary>
		/// whether or not to separate on patch during scan operation
		/// </summary>
		SeparateOnPatch = 0x400,

		/// <summary>
		/// whether or not to discard patch page during scan operation
		/// </summary>
		DiscardPatchPage = 0x800,

		/// <summary>
		/// whether or not zoom region is kept during scan operation
		/// </summary>
		KeepZoomRegion = 0x1000,

		/// <summary>
		/// whether or not to check previous revision during scan operation
		/// </summary>
		CheckPreviousRevision = 0x2000,

		/// <summary>
		/// whether or not to perform external validation during scan operation
		/// </summary>
		ExternalValidation = 0x4000,

		/// <summary>
		/// whether or not to lock focus keyword during scan operation
		/// </summary>
		FocusKeywordLocked = 0x8000,

		/// <summary>
		/// checking Auto folder
		/// </summary>
		AutoFolder = 0x10000,
        
		/// <summary>
		/// whether or not perform force prompt during scan operation
		/// </summary>
		ForcePrompt = 0x20000,

		/// <summary>
		/// whether or not ignore keys during scan operation
		/// </summary>
		IgnoreKeywords = 0x40000,

		/// <summary>
		/// whether or not to clear folder keys during scan operation
		/// </summary>
		ClearFolderKeys = 0x80000,

		/// <summary>
		/// whether or not to disable add page during scan operation
		/// </summary>
		DisableAddPage = 0x100000,

		/// <summary>
		/// whether or not to disable clear keywords during scan operation
		/// </summary>
		DisableClearKeywords = 0x200000,

		/// <summary>
		/// whether or not to perform custom step during scan operation
		/// </summary>
		PerformCustomStep = 0x400000,

		/// <summary>
		/// enable auto endoursing
		/// </summary>
		AutoEndorse = 0x800000,

		/// <summary>
		/// whether or not to store key set data during scan operation
		/// </summary>
		StoreKeysetData = 0x1000000,

		/// <summary>
		/// whether or not to append matching unique only document
		/// </summary>
		AppendMatchingUniqueOnly = 0x2000000,

		/// <summary>
		/// whether or not to perform period index validation
		/// </summary>
		PreIndexValidation = 0x4000000,

		/// <summary>
		/// whether or not to parform automatic commit
		/// </summary>
		AutoCommit = 0x8000000,

		/// <summary>
		/// whether or not to autosave rotation
		/// </summary>
		AutoSaveRotate = 0x10000000,

		/// <summary>
		/// whether or not to perform double blind index
		/// </summary>
		DoubleBlindIndex = 0x20000000,

		/// <summary>
		/// whether or not to use document slicer
		/// </summary>
		UseDocumentSlicer = 0x40000000,

		/// <summary>
		/// whether our not to fullpage OCR batches
		/// </summary>
		AutoFullPageOCRBatches = unchecked((int)0x80000000),
		ClearFolderKeywords = 4294967296,
		DisableAppendPage = 8589934592,
		InitiateWorkflowDuringCommit = 17179869184,
		KeepCommonKeywords = 34359738368,
		KeepKeywords = 68719476736,
		SeparateOnBlankPage = 137438953472,
		SeparateOnPatchPage = 274877906944,
		SetKeywordsAsReadOnly = 549755813888,
		StoreKeywordSetData = 1099511627776,
		UseDocumentSeparationQueue = 2199023255552,
        AutoImportAllDocument = 4398046511104,
        InitiateWorkflowOnCommit = InitiateWorkflowDuringCommit,
        LogClientFileDetails = 17592186044416,
        LogClientFileImport = 35184372088832,
        OverrideDefaultAutoKeording = 70368744177664,
        OverrideDefaultAutoKeyingScript = 140737488355328,
        OverrideDefaultScanFormat = 281474976710656,
        OverrideDefaultScanFormatTwo = 562949953421312,
        ProcessBarcodeQueues = 1125899906842624,
        PromptForDocumentDate = 2251799813685248,
        RetainAutoKeywords = 4503599627370496,
        RetainDocumentTypeBetweenDocuments = 9007199254740992,
        RetainKeywordsBetweenDocuments = 18014398509481984,
        Rotate = AutoSaveRotate,
        SkipIndexOnConfidenceConflict = 72057594037927936,
        SkipIndexOnConfidenceHigh = 144115188075855872,
        TreatCurrentValueAsDefault = 288230376151711744,
        UseDataExportOption = 576460752303423488,
        UseDefaultKeywordValues = 1152921504606846976,
        ValidateKeywordsOnCommit = 2305843009213693952,
        ValidateKeywordsOnSave = 4611686018427387904,
    }
}

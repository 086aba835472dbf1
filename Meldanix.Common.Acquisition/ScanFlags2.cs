using System;

namespace Meldanix.Common.Acquisition
{
	/// <summary>
	/// Flag indicating Scan Template options
	/// </summary>
    [Flags]
	public enum ScanFlags2 : long
	{
		/// <summary>
		/// checking EOB separator
		/// </summary>
		EobSeparator = 0x02,

		/// <summary>
		/// checking Kodak Imprinter
		/// </summary>
		KodakImprinter = 0x04,

		/// <summary>
		/// checking Patch page on discard back support.
		/// </summary>
		///
		DiscardPatchBack = 0x08,

		/// <summary>
		/// checking Auto index between queues
		/// </summary>
		IndexedBetweenQueues = 0x10,

		/// <summary>
		/// checking Scan into index queue flag
		/// </summary>
		UseDocumentReindexQueue = 0x20,

		/// <summary>
		/// checking barcode append matches
		/// </summary>
		AppendBarcodeMatches = 0x40,

		/// <summary>
		/// checking Scan processing retains index date flag
		/// </summary>
		KeepIndexDate = 0x80,

		/// <summary>
		/// checking if index date uses document date flag
		/// </summary>
		UseDocumentDate = 0x100,

		/// <summary>
		/// checking Scan flag to change EIS index behavior for a specific site.
		/// </summary>
		JalbevanIndexLogic = 0x200,

		/// <summary>
		/// checking preindex
		/// </summary>
		DefaultPreindex = 0x400,

		/// <summary>
		/// checking replace keywords
		/// </summary>
		AEReplaceKeywords = 0x800,

		/// <summary>
		/// checking Auto index
		/// </summary>
		AEAutoIndex = 0x1000,

		/// <summary>
		/// checking Resolve Document Type
		/// </summary>
		AEResolveDocumentType = 0x2000,

		/// <summary>
		/// checking clear keywords
		/// </summary>
		AEClearKeywords = 0x4000,

		/// <summary>
		/// checking barcode append whole document
		/// </summary>
		BarcodeAppendEntireDocument = 0x8000,

		/// <summary>
		/// checking Invert Images
		/// </summary>
		InvertImages = 0x10000,

		/// <summary>
		/// checking Sweep resolutions
		/// </summary>
		CheckSweepResolution = 0x20000, 
		
		/// <summary>
		/// checking to use active keywords only in doc type
		/// </summary>
		AEUseOnlyActiveKeywords = 0x40000,

		/// <summary>
		/// checking Process Lines Per Page when Full Page Batch OCR
		/// </summary>
		FullPageOCRRespectLinesPerPage = 0x80000,

		/// <summary>
		/// checking Scan creates doc when "always create doc" exists
		/// </summary>
		AdvancedCreateDocument = 0x100000,

		/// <summary>
		/// checking Scan will not allow index for disconnected user,
		/// only allows print
		/// </summary>
		DisallowDisconnectedIndex = 0x200000,

		/// <summary>
		/// checking whether or not to skip the current document if the
		/// cancel context action button is pressed
		/// </summary>
		AECancelContextSkipsDocument = 0x400000,

		/// <summary>
		/// whether or not to recursively sweep sub directories
		/// </summary>
		RecurseSubdirectories = 0x800000,

		/// <summary>
		/// whether or not the image processing will be stored in either the revision or automatic revision
		/// </summary>
		ImageProcessReplacesRevision = 0x1000000,

		/// <summary>
		/// whether or not to show Scan/MoreExtended with a default selection
		/// </summary>
		DefaultScanMoreMask = 0x0E000000,

		/// <summary>
		/// DefaultScanMoreStratDoc
		/// </summary>
		DefaultScanMoreStratDoc = 0x00000000,

		/// <summary>
		/// DefaultScanMoreBeforeCurr
		/// </summary>
		DefaultScanMoreBeforeCurr = 0x02000000,

		/// <summary>
		/// DefaultScanMoreAfterCurr
		/// </summary>
		DefaultScanMoreAfterCurr = 0x04000000,

		/// <summary>
		/// DefaultScanMoreEndDoc
		/// </summary>
		DefaultScanMoreEndDoc = 0x08000000,

		/// <summary>
		/// DefaultScanMoreMustAsk
		/// </summary>
		DefaultScanMoreMustAsk = 0x0C000000,

		/// <summary>
		/// whether or not we scan EOB in middle of a document.
		/// note that this flags will be meaningful only when EOBSeparatorStep is TRUE
		/// </summary>
		ImageSegmentContinuous = 0x10000000,

		/// <summary>
		/// checking Kodak Imprinter Extended Printing
		/// </summary>
		KodakImprinter_Extended = 0x20000000,

		/// <summary>
		/// to enable the step which defines whether or not the EOB separator has to be used.
		/// </summary>
		EOBSeparatorStep = 0x40000000,

		/// <summary>
		/// whether or not to enable the step for performing automatic custom steps.
		/// </summary>
		AutoCustomStep = unchecked((int)0x80000000),
		AdvancedCreateNewDocument = 1,
		BarcodeAppendMatches = 4294967296,
		DiscardPatchPageBack = 8589934592,
		JalbevanReindexLogic = 17179869184,
		EOBSeparator = EobSeparator,
        AutoImportAllDocuments = 34359738368,
        AutoImportChainCommit = 68719476736,
        AutoImportKeepExistingFolder = 137438953472,
        AutoImportSkipBlankPages = 274877906944,
        AutoImportSkipSeparatorPages = 549755813888,
        OverrideDefaultWorkflowProcess = 1099511627776,
        OverrideImportDefaultDocType = 2199023255552,
        PreIndexAutoNameDocuments = 4398046511104,
        PreIndexICRefresh = 8796093022208,
        PreIndexICRefreshOnError = 17592186044416,
        PreIndexOnBackVerificationOnly = 35184372088832,
        PreIndexRedirectLimits = 70368744177664,
        PreIndexRedirectLimitsTwo = 140737488355328,
        PreIndexUseLastDocumentType = 281474976710656,
        PreIndexUseLastKeywords = 562949953421312,
        RequireAllRequiredKeywords = 1125899906842624,
        RequireAllRequiredKeywordsTwo = 2251799813685248,
        UseDefaultReportIfPrinterOffline = 4503599627370496,
        /// <summary>
        /// Where an ad hoc scan queue puts new pages by default (none set: the front): the back,
        /// both sides, or ask. No source gives the bits, so they are taken from the top of the free range.
        /// </summary>
        AdhocQueueDefaultLocationBack = 1L << 60,
        AdhocQueueDefaultLocationBoth = 1L << 61,
        AdhocQueueDefaultLocationPrompt = 1L << 62,
    }
}

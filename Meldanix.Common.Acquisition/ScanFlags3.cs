using System;
using System.Linq;

namespace Meldanix.Common.Acquisition
{
	/// <summary>
	/// Flag indicating the third set of Scan Template options
	/// </summary>
    [Flags]
	public enum ScanFlags3 : long
	{
		/// <summary>
		/// If this flag is enabled, all scanned images are placed in the document revision queue
		/// specified. The images are then moved to the appropriate prescribed workflow queue 
		/// upon completion of the QA Processing work object of the revision.
		/// </summary>
		QaProcessing = 0x001,

		/// <summary>
		/// If this flag is enabled, scan will prompt the user to accept or reject any
		/// blank, dark, or otherwise low quality images before processing for storage.This
		/// flag is checked only if Domain Property Quality Assurance Processing is set to TRUE.
		/// </summary>
		QAImageQualityCheck = 0x002,

		/// <summary>
		/// Let Advanced Document Separation determine whether a batch property page qualifies as a separator page.
		/// </summary>
		AdvancedDocumentSeparation = 0x004,
		
		/// <summary>
		/// whether or not to keep the common pre-index after changing the pre-index field value
		/// </summary>
		KeepCommonPreIndex = 0x008,

		/// <summary>
		/// whether or not to replace the current pre-index field value with the new one after
		/// changing the pre-index field value
		/// </summary>
		ReplaceCommonPreIndex = 0x010,

		/// <summary>
		/// If this flag is enabled, all scanned images are placed in the document convert queue
		/// specified. The images are then moved to the specified workflow queue 
		/// upon completion of the PDF creation work object of the revision.
		/// </summary>
		ConvertToPDFQueue = 0x020,

		/// <summary>
		/// scan automatic PDF conversion
		/// </summary>
		AutomaticPDFConversion = 0x040,

		/// <summary>
		/// Scan will initiate a link in OnLink database for SAP
		/// </summary>
		SAPArchiveLink = 0x080,

		/// <summary>
		/// Immediately post nd register a keyword (during index/postindex?) or after revision commits
		/// </summary>
		HL7SendMessageMask = 0xf00,

		/// <summary>
		/// DURING INDEX
		/// </summary>
		HL7DuringIndex = 0x000,

		/// <summary>
		/// DURING SECONDARY INDEX
		/// </summary>
		HL7DuringSecondaryIndex = 0x100,

		/// <summary>
		/// DURING FINAL QA APPROVAL
		/// </summary>
		HL7DuringFinalQAApproval = 0x200,

		/// <summary>
		/// DURING REINDEX
		/// </summary>
		HL7DuringReindex = 0x300,

		/// <summary>
		/// DURING COMMIT
		/// </summary>
		HL7DuringCommit = 0x400,

		/// <summary>
		/// avoid direct migration and would put the revision to popup queue
		/// and would wait until download client commits the docuemnt revision
		/// </summary>
		DelayMigrationCommit = 0x1000,

		/// <summary>
		/// The mask to validate the combination
		/// </summary>
		DefaultIndexFocusMask = 0xe000,

		/// <summary>
		/// Put focus on the first keyword during indexing
		/// </summary>
		DefaultIndexFocusKeyword = 0x2000,

		/// <summary>
		/// Put focus on the docate during indexing
		/// </summary>
		DefaultIndexFocusDocDate = 0x4000,

		/// <summary>
		/// put foxuc on the document type during indexing
		/// </summary>
		DefaultIndexFocusDocType = 0x8000,

		/// <summary>
		/// attempt to select all the files in the folder
		/// </summary>
		SweepFullIndex = 0x01 << 16,

		/// <summary>
		/// whether the files to be swept should be limitied to image files only
		/// </summary>
		SweepImagesOnly = 0x01 << 17,

		/// <summary>
		/// Determines whether separator pages are visible to the user or not.
		/// </summary>
		DocSepShowSep = 0x01 << 18,

		/// <summary>
		/// Scan will honor a document's transfer with a setting of host queue
		/// when this option is enabled.
		/// </summary>
		TransferToHostQueue = 0x01 << 19,

		/// <summary>
		/// If Scan is configured to index FPO scanned files into specified workflow queue,  checking this flag will initiate workflow.
		/// </summary>
		InitiateWorkflowOnIndex = 0x01 << 20,

		/// <summary>
		/// Forces the display of the document type selection list even when the batch contains a separator page that specifies a document type
		/// </summary>
		ForceDocTypeSel = 0x01 << 21,

		/// <summary>
		/// prevents the display of the lock button next to the field groups.
		/// </summary>
		HideKeywordLocks = 0x1 << 22,

		/// <summary>
		/// task variation overwriting - disable Autofill keyword reindex
		/// </summary>
		DisableAutofill_Reindex = 0x1 << 23,

		/// <summary>
		/// indicating whether or not domain is configured for iScan
		/// </summary>
		MedicalRecords = 0x1 << 24,

		/// <summary>
		/// specifies whether the payee field name is configured to be extractable
		/// </summary>
		PayeeExtractionConfig = 0x1 << 25,

		/// <summary>
		/// specifies whether validation has failed when the payee field name is
		/// configured to be extractable
		/// </summary>
		PayeeExtractionEntireReq = 0x1 << 26,

		/// <summary>
		/// specifies the "ReturnKeyBehavior=1"
		/// </summary>
		NumericEnterIndex = 0x1 << 27,

		/// <summary>
		/// specifies the "ReturnKeyBehavior=2"
		/// </summary>
		NumericEnterTab = 0x1 << 28,

		/// <summary>
		/// specifies the "ReturnKeyBehavior=3"
		/// </summary>
		NormalEnterIndex = 0x1 << 29,

		/// <summary>
		/// specifies the "ReturnKeyBehavior=4"
		/// </summary>
		NormalEnterTab = 0x1 << 30,

		/// <summary>
		/// If this flag is enabled, Scan will play a distinct  "Success" sound following a successful read from SPS reading barcode.
		/// </summary>
		AudibleBarcodeFeedback = 0x1 << 31,
		ArchiveLink = 4294967296,
		ArchiveLinkQueue = 8589934592,
		ConvertToPDF = 17179869184,
		InitiateWorkflow = 34359738368,
		QAImageQuality = 68719476736,
		QAIndexQuality = 137438953472,
        ApplyDefaultKWOffLimitAfterICR = 274877906944,
        ApplyDefaultKWOffLimitBeforeICR = 549755813888,
        AudibleFeedback = 1099511627776,
        AutoCategorizeOffLimitAfterICR = 2199023255552,
        AutoCategorizeOffLimitBeforeICR = 4398046511104,
        AutoScriptOffLimitAfterICR = 8796093022208,
        AutoScriptOffLimitBeforeICR = 17592186044416,
        ClearFolderOffLimitAfterICR = 35184372088832,
        ClearFolderOffLimitBeforeICR = 70368744177664,
        OverrideImportDefaultSweepPath = 140737488355328,
        OverrideImportDefaultSweepPathTwo = 281474976710656,
        PreIcrEndIndexOfflimits = 562949953421312,
        PreIcrStartIndexOfflimits = 1125899906842624,
        UseDefaultSweepFolderOffLimitAfterICR = 2251799813685248,
        UseDefaultSweepFolderOffLimitBeforeICR = 4503599627370496,
    }

}

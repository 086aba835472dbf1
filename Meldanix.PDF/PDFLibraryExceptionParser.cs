/*
 * Splits the 32-bit error code carried by a PDF library exception into three bit fields (severity,
 * subsystem and code) and turns each one into readable text. A static constructor fills three
 * lookup tables once, and they are only read after that. GetSeverity, GetSystem and GetCode
 * extract the raw numbers with a mask and a shift. Each matching *Information method prefixes that
 * number to the table text and falls back to empty text when no entry exists. The code text needs
 * the subsystem first, because code numbers are looked up only inside that subsystem's own table.
 * GetFormattedExceptionInformation combines all of these pieces into one localized message for a
 * LibraryException.
 */
using System;
using System.Collections.Generic;
using Datalogics.PDFL;
using Meldanix.Localization;

namespace Meldanix.PDF {
	/// <summary>
	///  This class is used to parse PDFLibraryException objects
	/// </summary> 
	public static class PDFLibraryExceptionParser {
		#region Private Static Members
		// severity
		static readonly Dictionary<int, string> _severityDict;
		
		// subsystem number
		static readonly Dictionary<int, string> _systemDict;

		// error code
		static readonly Dictionary<int, Dictionary<int, string>> _errorDict;
		#endregion
		
		#region Constants
		// Error code constants
		private const uint ERR_SEVERITY_MASK = 0xF0000000;
		/// <summary>
		/// Selects bits 16 through 23, so the subsystem number is between 0 and 255. The severity
		/// mask above has to be uint because 0xF0000000 is larger than int.MaxValue, but this mask
		/// fits in int. Bits 24 through 27 are covered by none of these masks, so no getter here
		/// reads them.
		/// </summary>
		private const int ERR_SYSTEM_MASK = 0x00FF0000;
		/// <summary>
		/// Selects the low 16 bits, so GetCode returns 0 to 65535 whatever the sign of the whole
		/// code; GetSignedCode reinterprets the same bits as a short.
		/// </summary>
		private const int ERR_ERROR_MASK = 0x0000FFFF;
		/// <summary>
		/// Moves the top four bits down to bit 0, so severity is between 0 and 15, while the
		/// severity table only names 0 through 4.
		/// </summary>
		private const int ERR_SEVERITY_SHIFT = 28;
		/// <summary>
		/// Moves the masked subsystem bits down to bit 0; for example, 0x00030000 becomes 3.
		/// </summary>
		private const int ERR_SYSTEM_SHIFT = 16;
		private const int ERR_ERROR_SHIFT = 0;
		#endregion

		#region Construction
		/// <summary>
		///  Static constructor
		/// </summary>
		static PDFLibraryExceptionParser() {
			// Keys are the severity values that GetSeverity returns. Any value from 5 to 15 has no
			// entry here and is reported with empty text.
			_severityDict = new Dictionary<int, string>();
			_severityDict.Add(0, "No Error");
			_severityDict.Add(1, "Warning");
			_severityDict.Add(2, "Suppressable");
			_severityDict.Add(3, "Silent");
			_severityDict.Add(4, "Always");
			// Keys are subsystem numbers from GetSystem, 0 through 19. Numbers 20 to 255 can still
			// come out of the mask and get empty text.
			_systemDict = new Dictionary<int, string>();
			_systemDict.Add(0, "General error and out of memory errors");
			_systemDict.Add(1, "CosStore, filters errors");
			_systemDict.Add(2, "Cos syntax errors");
			_systemDict.Add(3, "PDDoc and family, Page tree, outlines errors");
			_systemDict.Add(4, "PDPage and family, thumbs, annotations errors");
			_systemDict.Add(5, "Global PD errors");
			_systemDict.Add(6, "AcroView errors");
			_systemDict.Add(7, "Page parsing and RIPping errors");
			_systemDict.Add(8, "Font Server errors");
			_systemDict.Add(9, "Rasterizer errors");
			_systemDict.Add(10, "ASFile I/O errors");
			_systemDict.Add(11, "Extension Manager errors");
			_systemDict.Add(12, "New error codes added by extensions");
			_systemDict.Add(13, "Platform-specific system errors");
			_systemDict.Add(14, "Platform-specific application errors");
			_systemDict.Add(15, "PDFX-specific errors");
			_systemDict.Add(16, "PDFEdit errors");
			_systemDict.Add(17, "PDSEdit (structure) errors");
			_systemDict.Add(18, "XAP Metadata errors");
			_systemDict.Add(19, "Error System Last");
			// Maps each subsystem number to its own table of code number to text. Code numbers
			// repeat across subsystems (every table has a 0), so a code means nothing without its
			// subsystem. There are outer keys 0 to 11 and 15 to 19, with no table for 12, 13 or
			// 14. Every Add, including the ones a collection initializer makes, throws on a
			// duplicate key. Inside a static constructor that would become a
			// TypeInitializationException on first use of the class, and every later call would
			// fail too, so new entries must use unused numbers.
			_errorDict = new Dictionary<int, Dictionary<int, string>>();
			// Table for subsystem 0. Every stored text starts with the symbolic name, a colon and
			// a sentence, and GetCodeInformation returns it unchanged after its own numeric
			// prefix.
			_errorDict.Add(0, new Dictionary<int, string>() {
				{0, "genErrNoError: No error."}, 
				{1, "genErrGeneral: An internal error occurred."},
				{2, "genErrNoMemory: Out of memory."},
				{3, "genErrBadParm: Bad parameter."},
				{4, "genErrListOverflow: Operation or data is too complex."},
				{5, "genErrBadUnlock: Attempt to release an unlocked object."},
				{6, "genErrExceptionStackOverflow: Exception stack overflow."},
				{7, "genErrResourceLoadFailed: Failed to load an application resource (internal error)."},
				{8, "genErrNameAlreadyRegistered: Attempt to register an object with a name already in use."},
				{9, "genErrMethodNotImplemented: Attempt to call a method that has not been implemented."},
				{10, "genErrCanceled: The user cancelled the operation."},
				{11, "genErrNoValidSerialNoFound: No valid Acrobat serial number was found. Acrobat will now quit."},
				{12, "genErrOutOfRange: The parameter was out of Valid range."},
				{13, "genErrLicense: License management error"}
			});
			// Table for subsystem 1. Codes 47 to 50 are not listed, so they come back with empty
			// text.
			_errorDict.Add(1, new Dictionary<int, string>() {
				{0, "cosErrNoError: No error."}, 
				{1, "cosErrReadError: Read error."},
				{2, "cosErrWriteError: Write error."},
				{3, "cosErrBadSyntax: Syntax error."},
				{4, "cosErrNeedRebuild: The file needs to be repaired."},
				{5, "cosErrRebuildFailed: Could not repair file."},
				{6, "cosErrCantOpenTempFile: A temporary file could not be opened."},
				{7, "cosErrTempFileFull: The temporary file is full or nearly full. Close or save any modified documents."},
				{8, "cosErrStreamTooShort: The stream source is shorter than specified length."},
				{9, "cosErrBadFilterName: A stream specifies an unknown filter."},
				{10, "cosErrListOverflow: The operation or data is too complex."},
				{11, "cosErrDocTableFull: The Cos document table is full."},
				{12, "cosErrInt16OutOfRange: A number is out of range."},
				{13, "cosErrExpectedNull: A NULL object was expected."},
				{14, "cosErrExpectedDict: A dictionary object was expected."},
				{15, "cosErrExpectedArray: An array object was expected."},
				{16, "cosErrExpectedNumber: A number object was expected."},
				{17, "cosErrExpectedBoolean: A boolean object was expected."},
				{18, "cosErrExpectedName: A name object was expected."},
				{19, "cosErrExpectedString: A string object was expected."},
				{20, "cosErrExpectedStream: A stream object was expected."},
				{21, "cosErrInvalidAssignment: This direct object already has a container."},
				{22, "cosErrAfterSave: Implementation failure: this document is now invalid."},
				{23, "cosErrInvalidObj: The desired operation cannot be performed on this object."},
				{24, "cosErrArrayBounds: Array out-of-bounds error."},
				{25, "cosErrDictKeyNotName: The dictionary key must be a name object."},
				{26, "cosErrNeedFullSave: This file must be saved with a full save."},
				{27, "cosErrEncryptionErr: Error in the encryption filter."},
				{28, "cosErrDCTError: Error in the JPEG data filter."},
				{29, "cosErrCCFError: Error in the CCITT fax data filter."},
				{30, "cosErrLZWError: Error in the LZW data filter."},
				{31, "cosErrExpectedDirect: A direct object was expected."},
				{32, "cosErrOldLinFormat: Obsolete linearized (optimized for the Web) format."},
				{33, "cosErrTempTooShort: The temporary file was unexpectedly short."},
				{34, "cosErrCancelSave: The Save operation was cancelled."},
				{35, "cosErrEncryptionNotSupported: Encryption and decryption are not supported."},
				{36, "cosErrNoEncryptionKeySupplied: An encryption key is not supplied for a stream."},
				{37, "cosErrDuplicateFilterName: A filter with the same name is already registered."},
				{38, "cosErrNoDecodeFilter: Attempted to decode without the associated filter."},
				{39, "cosErrNoEncodeFilter: Attempted to encode without the associated filter."},
				{40, "cosErrCryptAuthFailed: Decryption authorization failed during data access."},
				{41, "cosErrExpectedObjectStream: An object stream was expected."},
				{42, "cosErrExpectedIndirect: An indirect object was expected."},
				{43, "cosErrExpectedProc: A procedure was expected."},
				{44, "cosErrExpectedCollection: An object collection was expected."},
				{45, "cosErrNotCompressed: A compressed object was expected."},
				{46, "cosErrCompressed: An object that was not compressed was expected."},
				{51, "cosErrBadRefcount: An acquired object was already released."},
				{52, "cosErrObjFreed: An object has been replaced or destroyed."},
				{53, "cosErrMemMgrError: Internal error in the memory manager."},
				{54, "cosErrNeedXrefStm: This file requires a cross-reference stream (PDF 1.5)."},
				{55, "cosErrCryptSystem: General Encryption System error (failed to load or initialize)."}
			});
			// Table for subsystem 2, numbered 0 to 51 with no gaps.
			_errorDict.Add(2, new Dictionary<int, string>() {
				{0, "cosSynErrNoError: No syntax error."}, 
				{1, "cosSynErrNoHeader: File does not begin with '%PDF-'."},
				{2, "cosSynErrNoEOF: Missing %%EOF."},
				{3, "cosSynErrNoStartXRef: Could not find startxref address."},
				{4, "cosSynErrNoStartAddress: The value of startxref address is not an integer."},
				{5, "cosSynErrBadXref: Missing 'xref'."},
				{6, "cosSynErrBadXrefHeader: Xref header should be two integers."},
				{7, "cosSynErrBadXrefEntry: Error reading xref entry."},
				{8, "cosSynErrBadTrailerStart: The trailer dictionary start is missing '<<'."},
				{9, "cosSynErrBadObjectLabel: The object label is badly formatted."},
				{10, "cosSynErrUnknownName: Unrecognized object name."},
				{11, "cosSynErrUnknownTokenType: Unrecognized token type."},
				{12, "cosSynErrNoEndStream: Missing endstream."},
				{13, "cosSynErrExtraEndStream: Unexpected endstream."},
				{14, "cosSynErrUnterminatedString: Unterminated string."},
				{15, "cosSynErrStringTooLong: The string is too long."},
				{16, "cosSynErrTokenTooLong: The token is too long."},
				{17, "cosSynErrBadCharInHexString: There is a non-hex character in a hex string."},
				{18, "cosSynErrUnexpectedType: Unexpected token type."},
				{19, "cosSynErrImageNeverEnded: End of image was not found."},
				{20, "cosSynErrUnexpectedDict: Unexpected end of dictionary."},
				{21, "cosSynErrUnexpectedArray: Unexpected end of array."},
				{22, "cosSynErrBadDict: There was an error reading the dictionary."},
				{23, "cosSynErrBadObject: There was an error reading the object."},
				{24, "cosSynErrBadArrayDict: Expected a dictionary or array."},
				{25, "cosSynErrBadFRef: Bad foreign object reference."},
				{26, "cosSynErrPStackUnderflow: There was a parse stack underflow while reading the object."},
				{27, "cosSynErrBadLinearized: There was an error reading the linearized hint data."},
				{28, "cosSynErrBadHexCharInName: There was a non-hex character after # in a name."},
				{29, "cosSynErrBadName: There are illegal characters in a name."},
				{30, "cosSynErrBadObjectRef: An object reference is invalid."},
				{31, "cosSynErrBadXrefStream: There is an error in the XRef stream."},
				{32, "cosSynErrPrematureEOF: Unexpected end of file."},
				{33, "cosSynErrBadStreamStart: Expected CR and/or LF after 'stream'."},
				{34, "cosSynErrBadObjStream: There is an error in the object stream."},
				{35, "cosSynErrDictKeyNotName: Dictionary keys must be direct name objects."},
				{36, "cosSynErrExpectedNull: The NULL object was expected."},
				{37, "cosSynErrExpectedNumber: A number was expected."},
				{38, "cosSynErrExpectedInteger: An integer was expected."},
				{39, "cosSynErrExpectedReal: A real number was expected."},
				{40, "cosSynErrExpectedUnsigned: A non-negative integer was expected."},
				{41, "cosSynErrExpectedBoolean: true or false was expected."},
				{42, "cosSynErrExpectedName: A name integer was expected."},
				{43, "cosSynErrExpectedString: A string was expected."},
				{44, "cosSynErrExpectedDict: A dictionary was expected."},
				{45, "cosSynErrExpectedArray: An array was expected."},
				{46, "cosSynErrExpectedStream: A stream was expected."},
				{47, "cosSynErrIllegalStream: A stream was found in an illegal context."},
				{48, "cosSynErrNoLength: The stream is missing a Length key."},
				{49, "cosSynErrExpectedIndirect: An indirect object was expected."},
				{50, "cosSynErrExpectedDirect: A direct object was expected."},
				{51, "cosSynErrIllegalIndRef: Illegal indirect reference."}
			});
			// Table for subsystem 3, the largest one. It is sparse above 85: 86 to 91, 95, 96, 99,
			// 100, 107, 111 and 114 to 119 are absent, and looking them up gives empty text.
			_errorDict.Add(3, new Dictionary<int, string>() {
				{0, "pdErrNoError: No error."}, 
				{1, "pdErrBadFont: Bad font object or font descriptor object."},
				{2, "pdErrEmbeddingFont: An error occurred while trying to embed a font."},
				{3, "pdErrBadRootObj: The root object is missing or invalid."},
				{4, "pdErrBadBaseObj: The base pages object is missing or invalid."},
				{5, "pdErrBadOutlineObj: The outlines object is missing or invalid."},
				{6, "pdErrBadResMetrics: There are invalid or corrupt font metrics in the resource file."},
				{7, "pdErrBadPageObj: A page object is missing or invalid."},
				{8, "pdErrThumbError: An error occurred while processing a thumbnail."},
				{9, "pdErrBadAnnotation: Invalid annotation object."},
				{10, "pdErrBadPageTree: The document's page tree contains an invalid node."},
				{11, "pdErrUnknownProcsets: The information needed to print a page is unavailable."},
				{12, "pdErrUnableToOpenDoc: This file could not be opened."},
				{13, "pdErrIsFileLocked: Unable to open the file for writing. It may be locked or unavailable."},
				{14, "pdErrUnableToWrite: Unable to write the file."},
				{15, "pdErrUnableToRenameTemp: Unable to rename the temporary file to the Save As name."},
				{16, "pdErrUnableToRecover: Unable to recover the original file."},
				{17, "pdErrUnableToRead: Unable to read the file."},
				{18, "pdErrUnknownFileType: This is not a valid PDF document. It cannot be opened."},
				{19, "pdErrAlreadyOpen: This file is already open."},
				{20, "pdErrTooManyPagesForOpen: This file cannot be opened because it contains too many pages."},
				{21, "pdErrNotEnoughSpaceForTempFile: There is not enough temporary disk space for this operation."},
				{22, "pdErrTooManyPagesForInsert: Inserting this file would result in a document with too many pages."},
				{23, "pdErrBookmarksError: There is an error in the bookmarks."},
				{24, "pdErrCannotOpenMoreBkMark: Cannot open more bookmarks."},
				{25, "pdErrUnableToExtractFontErr: Unable to extract embedded font."},
				{26, "pdErrCannotOpenNotes: An error occurred while creating the document notes file."},
				{27, "pdErrNoNotes: This document has no notes."},
				{28, "pdErrCopyPageFailed: The copy of a page failed."},
				{29, "pdErrNeedRebuild: This file is damaged."},
				{30, "pdErrBadFontFlags: The font contains bad /Flags."},
				{31, "pdErrBadFontBBox: The font contains a bad /BBox."},
				{32, "pdErrBadFontWidths: The font contains bad /Widths."},
				{33, "pdErrOldCosFileOBSOLETE: OBSOLETE."},
				{34, "pdErrTrySaveAs: This file can only be saved using Save As."},
				{35, "pdErrAbortNotes: Creation of the notes file was cancelled."},
				{36, "pdErrPagesLockedNotDeleted: One or more pages are in use and could not be deleted."},
				{37, "pdErrNotEnoughMemoryToOpenDoc: There is not enough memory available to open the document."},
				{38, "pdErrUnableToCloseDueToRefs: Unable to close the document due to outstanding references."},
				{39, "pdErrNeedPassword: This document requires a password."},
				{40, "pdErrOpNotPermitted: This operation is not permitted."},
				{41, "pdErrNoCryptHandler: The security plug-in required by this command is unavailable."},
				{42, "pdErrBadThread: Invalid article object."},
				{43, "pdErrBadBead: Invalid article element."},
				{44, "pdErrThreadProcessing: An error occurred while processing articles."},
				{45, "pdErrUnknownAction: Unknown action type."},
				{46, "pdErrBadAction: Invalid action object."},
				{47, "pdErrCantUseNewVersion: This file contains information not understood by the viewer. It cannot be used for this operation."},
				{48, "pdErrOldEncryption: This viewer cannot decrypt this document."},
				{49, "pdErrUnableToExtractFont: Unable to extract the embedded font. Some characters may not display or print correctly."},
				{50, "pdErrUnableToFindFont: Unable to find or create the font. Some characters may not display or print correctly."},
				{51, "pdErrBadAnnotColor: Invalid annotation color (only RGB colors are allowed)."},
				{52, "pdErrNeedCryptHandler: Cannot execute this command on an unsecured document."},
				{53, "pdErrBadFontDescMetrics: The font contains bad /FontDescriptor metrics."},
				{54, "pdErrWhileRecoverInsertPages: There was an error while inserting or extracting pages and another error while trying to recover."},
				{55, "pdErrBadBookmark: Invalid bookmark object."},
				{56, "pdErrBadFileSpec: Invalid file specification object."},
				{57, "pdErrAfterSave: This document was successfully saved, but an error occurred after saving the document. Please close and reopen the document."},
				{58, "pdErrUnableToXlateText: Some text in the font and character could not be displayed or printed correctly. The font could not be reencoded."},
				{59, "pdErrTextStringTooShort: Not enough bytes are in the text string for the multibyte character code."},
				{60, "pdErrBadCMap: A font contains a bad CMap /Encoding."},
				{61, "pdErrOldATMVersion: The font cannot be displayed with the installed version of Adobe Type Manager."},
				{62, "pdErrZeroPageFile: This file cannot be opened because it has no pages."},
				{63, "pdErrATMMemory: Adobe Type Manager is running out of memory. The text in the font may not render properly."},
				{64, "pdErrOptMemory: There is not enough memory to optimize this file."},
				{65, "pdErrCancelSave: The Save operation was cancelled."},
				{66, "pdErrCannotMergeWithSubsetFonts: These documents contain subset fonts that have the same name and cannot be merged."},
				{67, "pdErrCannotReopenDoc: This document was successfully saved, but an error occurred after saving the document. Please close and reopen the document."},
				{68, "pdErrNoPDDocForCosDoc: No PDDoc is associated with the CosDoc."},
				{69, "pdErrHostEncodingNotSet: The application has not set the host encoding."},
				{70, "pdErrInvalidEmbeddedFont: An invalid font was removed from the document."},
				{71, "pdErrCannotDeleteAllPages: You cannot delete all pages.  At least one page must remain."},
				{72, "pdErrStartLessThanEnd: The starting page number must be less than or the same as the ending page number."},
				{73, "pdErrNotValidPage: There is no page with such a number in this document."},
				{74, "pdErrCannotBeBlankPage: The page number cannot be left blank."},
				{75, "pdErrInvalidPageNumber: Invalid page number."},
				{76, "pdErrExceedEncryptionLength: Exceeds support encryption key length."},
				{77, "pdErrExceedEncryptionVersion: This version of encryption is not supported."},
				{78, "pdErrRequireTrustedMode: Only Adobe certified Acrobat plug-ins are allowed while viewing this document."},
				{79, "pdErrMissingGlyphs: Unable to find a substitution font with all the characters used by the font. Some characters may not be displayed or printed."},
				{80, "pdErrNeedTradChinese: An error has occurred that may be fixed by installing the latest version of the Traditional Chinese Language Support package."},
				{81, "pdErrNeedSimpChinese: An error has occurred that may be fixed by installing the latest version of the Traditional Chinese Language Support package."},
				{82, "pdErrNeedKorean: An error has occurred that may be fixed by installing the latest version of the Korean Language Support package."},
				{83, "pdErrNeedJapanese: An error has occurred that may be fixed by installing the latest version of the Japanese Language Support package."},
				{84, "pdErrMissingSubsetFont: A font required for font substitution is missing."},
				{85, "pdErrCMapNotFound: The encoding (CMap) specified by a font is missing."},
				{92, "pdErrLimitcheck: The implementation limit was exceeded."},
				{93, "pdErrPrintAsImageSpoolFileFull: There is insufficient disk space for the print job spool file to hold the entire print job. Try freeing up disk space on the startup volume and print the remaining pages of the document again."},
				{94, "pdErrInvalidMediaBox: Invalid MediaBox."},
				{97, "pdEnumCanceled: The enumeration process was cancelled by the callback function."},
				{98, "pdErrFontEmbeddingFailed: Could not embed the font."},
				{101, "pdErrFontEmbeddingCanceled: Font embedding was cancelled."},
				{102, "pdErrMultipleDocuments: The operation could not be performed because the objects belong to different documents."},
				{103, "pdErrBadOCObject: Invalid type or value in an Optional Content object."},
				{104, "pdErrNoInlineImage: The operation could not be performed because the image is inline."},
				{105, "pdErrNoCryptFilterHandler: The required Crypt Filter is not registered by the security handler plug-in."},
				{106, "pdErrBadEncryptDict: Bad encryption dictionary."},
				{108, "pdErrNoPermHandler: The permission handler required by this command is unavailable."},
				{109, "pdErrDuplicatePermHandler: The permission handler has already been added for this document."},
				{110, "pdErrExceedMaxPermHandlers: The maximum number of permission handlers has been reached for this document."},
				{112, "pdErrBadEncoding: The font contains an invalid encoding. Some characters may not display."},
				{113, "pdErrMatrixTooBig: The implementation limit was exceeded. Try decreasing the magnification level."},
				{120, "pdErrNeedExtendedLang: An error has occurred that may be fixed by installing the latest version of the Extended Language Support package."},
				{121, "pdErrUnknownCryptFilter: This file is encrypted with an unsupported cryptograhpic algorithm. A later version of Acrobat may be needed in order to open this document."},
				{122, "pdErrNeed3D: An error has occurred that may be fixed by installing the latest version of the 3D Support package."},
				{123, "pdErr3DUnsupported: 3D artwork is not supported under this operating system."},
				{124, "pdErrNonFIPSCrypt: Use of non FIPS cryptography is not permitted while in FIPS mode."},
				{125, "pdMsgFontUsage: Determining fonts used in document"},
				{126, "pdErrUnableToOpenXFA: Unable to open XFA PDF files."}
			});
			// Table for subsystem 4, codes 0 to 7.
			_errorDict.Add(4, new Dictionary<int, string>() {
				{0, "pdPErrNoError: No error."}, 
				{1, "pdPErrPageDimOutOfRange: The dimensions of this page are out of range."},
				{2, "pdPErrBadType3Font: Invalid Type 3 font."},
				{3, "pdPErrType3TooComplex: The Type 3 font is too complex to print."},
				{4, "pdPErrFormTooComplex: The form is too complex to print."},
				{5, "pdPErrUnableToCreateRasterPort: The creation of a raster port failed."},
				{6, "pdPErrIncorrectPsOutputType: Incorrect PS Output Type."},
				{7, "pdPErrUnableToOpenPrinter: Unable to Open Printer."}
			});
			// Table for subsystem 5. Some texts contain escaped double quotes, and those quotes
			// are part of the returned string.
			_errorDict.Add(5, new Dictionary<int, string>() {
				{0, "pdModErrNoError: No error."}, 
				{1, "pdModErrEncTablesFailed: Unable to initialize the font encoding tables."},
				{2, "pdModErrDuplicateCryptName: A security plug-in with this name is already registered."},
				{3, "pdModErrDuplicatePermName: A permission handler with this name is already registered."},
				{4, "pdModErrBadNavigator: This navigator file cannot be read.  Ensure that the mimetype file exists and is the first file in the package."},
				{5, "pdModErrNewNavigator: This navigator requires a new version of Acrobat."},
				{6, "pdModErrNavUnknownExtension: This navigator does not have a valid file extension. The only valid file extension for a navigator is either \"nav\" or \"swf\"."},
				{7, "pdModErrNavInvalidMimeType: This navigator has an invalid mimetype file. The navigator mimetype must be \"application/vnd.adobe.pdf-navigator\"."},
				{8, "pdModErrNavMissingSwf: This navigator is missing its swf file. Check the spelling of the file name (it is case sensitive)."},
				{9, "pdModErrNavMissingNavigatorXML: This navigator is missing its navigator xml file."},
				{10, "pdModErrNavMissingLocalesXML: This navigator is missing its locales xml file. Check the spelling of the file name (it is case sensitive)."},
				{11, "pdModErrNavMissingStringsXML: This navigator is missing one or more of its localization xml files. Check the spelling of the file name (it is case sensitive)."},
				{12, "pdModErrNavInvalidNavigatorXML: This navigator's navigator xml file is malformed. Verify that your xml file is valid per the navigator schema."},
				{13, "pdModErrNavInvalidLocalesXML: This navigator's locales xml file is malformed. Verify that your xml file is valid per the navigator schema."},
				{14, "pdModErrNavInvalidStringsXML: One or more of this navigator's localization xml files is malformed. Verify that your xml file is valid per the navigator schema."}
			});
			// Table for subsystem 6, codes 0 to 19.
			_errorDict.Add(6, new Dictionary<int, string>() {
				{0, "avErrNoError: No error."}, 
				{1, "avErrCantOpenMoreThanTenDocs: No more than ten documents can be opened at a time."},
				{2, "avErrPrintJobTooBig: There are too many pages to print."},
				{3, "avErrTooManyChars: There is too much text to display. No more than 32,000 characters can be displayed."},
				{4, "avErrNoText: There is no text."},
				{5, "avErrCantOpenDialog: Acrobat cannot open this file. There is a modal dialog box open."},
				{6, "avErrActionExternal: This action cannot be performed from within an external window."},
				{7, "avErrActionFullScreen: This action cannot be performed during full screen mode."},
				{8, "avErrActionRestricted: This action cannot be performed."},
				{9, "avErrCantOpenPrinting: Acrobat cannot open this file while printing another document."},
				{10, "avErrBadAnnotationCopy: Unregistered copy proc for the annotation object."},
				{11, "avErrBadActionCopy: Unregistered copy proc for the action object."},
				{12, "avErrUpdateInternalError: Unable to determine if a new update for this product exists."},
				{13, "avErrUpdateInternetError: Unable to access the Internet."},
				{14, "avErrUpdateNoWebServices: Web services are currently not available."},
				{15, "avErrBadThreadLinkError: Unable to read the article because it is damaged or missing."},
				{16, "avInvalidPageRange: Invalid page range."},
				{17, "avErrDownloadHelpError: Unable to download the Adobe Reader Help file."},
				{18, "avSAInsufficientPermission: Insufficient permission for this operation."},
				{19, "avSA128EncryptionPresent: The operation failed due to the presence of 128-bit encryption in the PDF file."}
			});
			// Table for subsystem 7, codes 0 to 76. The comma after the last entry is legal in a
			// C# collection initializer. Entries 48 and 49 share a symbolic name but have
			// different keys, so Add accepts both.
			_errorDict.Add(7, new Dictionary<int, string>() {
				{0, "pageErrNoError: No error."}, 
				{1, "pageErrTooFewOps: Too few operands."},
				{2, "pageErrWrongOpType: Wrong operand type."},
				{3, "pageErrOpTooLarge: The operand is too large."},
				{4, "pageErrBadContents: The page contents object has the wrong type."},
				{5, "pageErrImageExpectedNumber: Expected a number while parsing an image."},
				{6, "pageErrExpectedEndOfColor: Expected the end of color space."},
				{7, "pageErrExpectedHexOrASC85: Expected an AsciiHex or Ascii85 string."},
				{8, "pageErrErrorParsingImage: There was an error while trying to parse an image."},
				{9, "pageErrBadTypeInXTextArray: Bad object type within a text operator array."},
				{10, "pageErrUnexpectedOpInDisplay: An unexpected operator was found in the display list."},
				{11, "pageErrInvalidGRestore: Invalid restore."},
				{12, "pageErrFontNotSet: The font has not been set."},
				{13, "pageErrTooFewPathOps: There are too few operands in the path."},
				{14, "pageErrImageTooBig: The image in the form or Type 3 font is too big."},
				{15, "pageErrParseContextError: An error occurred while parsing a form or Type 3 font."},
				{16, "pageErrBadType3Font: Invalid Type 3 font."},
				{17, "pageErrFontNotInResources: A font is not in the Resources dictionary."},
				{18, "pageErrInvalidDash: Dash arguments are invalid."},
				{19, "pageErrArrayLenWrong: The array length is out of range."},
				{20, "pageErrNumberOutOfRange: A number value is out of range."},
				{21, "pageErrColorOutOfRange: A color value is out of range."},
				{22, "pageErrIllegalOpInTextOutline: There is an illegal operator inside a text outline object."},
				{23, "pageErrWrongNumOpsInCurve: A curve operator has the wrong number of operands."},
				{24, "pageErrSeveralParsingErrors: There were several parsing errors on this page."},
				{25, "pageErrWrongOperand: Wrong operand type. Another type was expected."},
				{26, "pageErrFontNotInResDict: Could not find a font in the Resources dictionary; using Helvetica instead."},
				{27, "pageErrXObjectNotFound: Could not find the XObject."},
				{28, "pageErrFormNotFound: Could not find the form."},
				{29, "pageErrUnknownXObjectType: Unknown XObject type."},
				{30, "pageErrReadLessImageData: Less image data was read than expected."},
				{31, "pageErrUnrecognizedToken: An unrecognized token was found."},
				{32, "pageErrTokenTypeNotRec: The token type was not recognized."},
				{33, "pageErrTooFewArgs: There were too few arguments."},
				{34, "pageErrTooManyArgs: There were too many arguments."},
				{35, "pageErrOperandTooLarge: An operand is too large."},
				{36, "pageErrErrorReadingPage: There was an error reading the page near the contents."},
				{37, "pageErrImageExpectedEI: Expected 'EI' while parsing an image."},
				{38, "pageErrUnknownFilterName: Unknown filter name."},
				{39, "pageErrBadDecodeArray: Bad decode array."},
				{40, "pageErrIllegalOpInPath: Illegal operation inside a path."},
				{41, "pageErrIllegalOpInTextObj: Illegal operation inside a text object."},
				{42, "pageErrReadLessImageColor: Less image color data was read than expected."},
				{43, "pageErrWrongArgsForSetColor: The wrong number of arguments were used for a setcolor operator."},
				{44, "pageErrUnknownColorSpace: Unknown ColorSpace."},
				{45, "pageErrColorSpaceNotFound: Could not find the ColorSpace."},
				{46, "pageErrBadForm: Invalid form."},
				{47, "pageErrIllegalTextOp: Illegal operation outside the text object."},
				{48, "pageErrFormTypeNotAvailable: The form type is not supported."},
				{49, "pageErrFormTypeNotAvailable: OBSOLETE."},
				{50, "pageErrRecursiveMachine: Internal error: the machine was called recursively."},
				{51, "pageErrInvalidImageMaskDepth: An image is specified as an image mask with more than 1 bit per pixel."},
				{52, "pageErrBadPattern: Invalid Pattern."},
				{53, "pageErrPatternTypeNotAvailable: The Pattern type is not supported."},
				{54, "pageErrPatternNotFound: Could not find the Pattern."},
				{55, "pageErrBadColorSpace: Invalid color space."},
				{56, "pageErrMissingResource: A resource is missing."},
				{57, "pageErrMissingKey: The dictionary is missing the key."},
				{58, "pageErrEGStateNotFound: Could not find the Extended Graphics State."},
				{59, "pageErrBadEGS: Invalid Extended Graphics State."},
				{60, "pageErrBadFunction: Invalid Function resource."},
				{61, "pageErrBadEPSColorSpace: An image uses a color space which will not separate correctly in some applications."},
				{62, "pageErrBadShading: There is an error in the Shading dictionary."},
				{63, "pageErrBadMaskImage: There is an error in the Masked Image."},
				{64, "pageErrTooManyComps: There were too many color components."},
				{65, "pageErrNotLevel3: A feature requires PostScript 3."},
				{66, "pageErrBadAltXObject: Invalid alternate image for the XObject."},
				{67, "pageErrBadTGroup: Invalid transparency group."},
				{68, "pageErrBadSoftMask: Invalid soft mask."},
				{69, "pageErrBadHalftone: Invalid halftone."},
				{70, "pageErrIllegalColorOp: A color operator was used where it is not permitted."},
				{71, "pageErrRefXObjTargetNotFound: Reference XObject target not found"},
				{72, "pageErrRefXObjPageNum: Invalid page number for target document"},
				{73, "pageErrRefXObjMissingInvalidID: Missing or Invalid ID in Reference Dictionary"},
				{74, "pageErrRefXObjUnmatchedID: Xobject ID does not match with Document ID"},
				{75, "pageErrRefXObjMissingInvalidMetadata: Missing or invalid metadata in X-5 compliant file"},
				{76, "pageErrRefXObjRecursive: Reference XObject points to itself"},
			});
			// Table for subsystem 8. Entries 5 and 9 hold italic tags inside the text, and those
			// tags are returned as stored, so a caller that shows plain text will see them.
			_errorDict.Add(8, new Dictionary<int, string>() {
				{0, "fsErrNoError: No error."}, 
				{1, "fsErrInitFailed: Initialization of the font server module failed."},
				{2, "fsErrNoMMFonts: No Multiple Master fonts were found."},
				{3, "fsErrNoATM: Adobe Type Manager was not found."},
				{4, "fsErrNeedNewATM: A new version of Adobe Type Manager is required."},
				{5, "fsErrNoT1ZapfDingbats: The Type 1 font <i>'ZapfDingbats'</i> must be installed."},
				{6, "fsErrDownloadFailed: The font download failed."},
				{7, "fsErrDownloadAborted: The font download aborted."},
				{8, "fsErrBadParameter: A bad parameter was passed to the font server."},
				{9, "fsErrMissingFont: No <i>ZapfDingbats</i> or Multiple Master fonts were found."}
			});
			// Table for subsystem 9, codes 0 to 3.
			_errorDict.Add(9, new Dictionary<int, string>() {
				{0, "rasErrNoError: No error."}, 
				{1, "rasErrInitFailed: Initialization of the rasterizer module failed."},
				{2, "rasErrCreatePort: Creation of the rasterizer port failed."},
				{3, "rasErrDraw: A rasterizer error occurred."}
			});
			// Table for subsystem 10, codes 0 to 25. Entries 1 and 2 share a symbolic name under
			// different keys.
			_errorDict.Add(10, new Dictionary<int, string>() {
				{0, "fileErrNoErr: No error."}, 
				{1, "fileErrGeneral: A file error has occurred."},
				{2, "fileErrGeneral: OBSOLETE."},
				{3, "fileErrDirFull: The directory is full."},
				{4, "fileErrDiskFull: The document's disk or the disk used for temporary files is full."},
				{5, "fileErrNSV: The disk containing this file is not available."},
				{6, "fileErrIO: A file I/O error has occurred."},
				{7, "fileErrRead: A file read error has occurred."},
				{8, "fileErrWrite: A file write error has occurred."},
				{9, "fileErrEOF: The end of file was reached unexpectedly."},
				{10, "fileErrLocked: This file is locked."},
				{11, "fileErrVLocked: This disk is locked and cannot be written to."},
				{12, "fileErrBusy: This file is busy and cannot be deleted."},
				{13, "fileErrExists: Another file already exists under the same name."},
				{14, "fileErrAlreadyOpen: This file is already open or in use by another application."},
				{15, "fileErrPerm: You do not have access to this file."},
				{16, "fileErrWrPerm: You do not have permission to write to this file."},
				{17, "fileErrFNF: This file cannot be found."},
				{18, "fileErrOpenFailed: File open failed."},
				{19, "fileErrBytesNotReady: The bytes are not ready."},
				{20, "fileErrUserRequestedStop: The user requested a stop."},
				{21, "fileErrIOTimeout: A file I/O error has occurred. The file connection timed out."},
				{22, "fileErrReadBlocked: A file I/O error has occurred. The file is blocked while reading."},
				{23, "fileErrNotADir: This operation can only be performed on a folder."},
				{24, "fileErrTempCreate: A uniquely named temporary file could not be created. Please restart the application and try again."},
				{25, "fileErrTooBig: This file is too big for the current operation."}
			});
			// Table for subsystem 11, codes 0 to 14. After this the outer keys jump to 15, so
			// codes in subsystems 12, 13 and 14 always get empty text from GetCodeInformation.
			_errorDict.Add(11, new Dictionary<int, string>() {
				{0, "xmErrNoError: No error."}, 
				{1, "xmErrOutOfDateHFT: The plug-in was compiled with an out-of-date HFT."},
				{2, "xmErrNoPLUGResource: The plug-in lacks a PLUG resource of ID 1."},
				{3, "xmErrPluginIncompatible: The plug-in is incompatible with this version of the viewer."},
				{4, "xmErrInitializationFailed: The plug-in failed to initialize."},
				{5, "xmErrDuplicatePluginName: Two plug-ins are attempting to register with the same name."},
				{6, "xmErrCannotReplaceSelector: There was an attempt to replace an unreplaceable selector."},
				{7, "xmErrCalledObsoleteProc: An unimplemented function was called."},
				{8, "xmErrPluginLoadFailed: The plug-in failed to load."},
				{9, "xmErrNotPrivileged: Adobe Reader cannot load this plug-in."},
				{10, "xmErr68KOnly: Only the 68K Viewer can load this plug-in."},
				{11, "xmErrPPCOnly: Only the PowerPC Viewer can load this plug-in."},
				{12, "xmErrPlugInNotTrusted: This is not a trusted plug-in."},
				{13, "xmErrPlugInNotCarbonized: This plugin cannot load on Mac OS X."},
				{14, "xmErrPluginResourceMismatch: The currently selected language resources are not supported by this plugin."}
			});
			// Table for subsystem 15, codes 0 to 4.
			_errorDict.Add(15, new Dictionary<int, string>() {
				{0, "pdfxErrNoError: No error."}, 
				{1, "pdfxErrWrongCallbacks: The size of the passed callbacks struct is wrong (version)."},
				{2, "pdfxErrDuringCallback: There was an attempt to call a PDFXInstance function during a callback proc."},
				{3, "pdfxErrCannotLaunchAcrobat: PDFX could not launch Acrobat."},
				{4, "pdfxErrCannotFindEWH: Could not find the External Window Handler plug-in."}
			});
			// Table for subsystem 16, codes 0 to 20, with a trailing comma after the last entry.
			_errorDict.Add(16, new Dictionary<int, string>() {
				{0, "peErrNoError: No error."}, 
				{1, "peErrUnknownPDEColorSpace: Unknown PDEColorSpace value."},
				{2, "peErrWrongPDEObjectType: Incorrect PDEObject type."},
				{3, "peErrUnknownResType: Unknown PDEObject resource type."},
				{4, "peErrPStackUnderflow: PDFEdit parse stack underflow while reading object."},
				{5, "peErrCantCreateFontSubset: Unable to create embedded font subset."},
				{6, "peErrBadBlockHeader: Bad block header for Type 1 embedded stream."},
				{7, "peErrCantGetAttrs: Unable to get attributes for the font."},
				{8, "peErrCantGetWidths: Unable to get widths for the font."},
				{9, "peErrFontToEmbedNotOnSys: Unable to find the font to embed on this system."},
				{10, "peErrCantEmbedFont: This font is licensed and cannot be embedded."},
				{11, "peErrCantGetImageDict: Unable to get the image dictionary."},
				{12, "peErrCantReadImage: Unable to read the image data."},
				{13, "peErrCantGetShading: Unable to get the shading resource."},
				{14, "peErrWrongOpType: Wrong operand type."},
				{15, "peErrTooFewPathOps: There were too few operands in the path."},
				{16, "peErrErrorParsingImage: There was an error while trying to parse an image."},
				{17, "peErrReadLessImageColor: Less image color data was read than expected."},
				{18, "peErrReadLessImageData: Less image data was read than expected."},
				{19, "peErrBadResMetrics: There are invalid or corrupt font metrics in the resource file."},
				{20, "peErrBadType3Font: Invalid Type 3 font."},
			});
			// Table for subsystem 17. Unlike most tables, key 0 here is a real error and not a "no
			// error" entry.
			_errorDict.Add(17, new Dictionary<int, string>() {
				{0, "pdsErrRequiredMissing: A required field was missing from a dictionary."}, 
				{1, "pdsErrBadPDF: An incorrect structure was found in the PDF file."},
				{2, "pdsErrWrongTypeEntry: The dictionary entry has the wrong Cos type."},
				{3, "pdsErrWrongTypeParameter: The wrong type parameter was supplied to a PDS procedure."},
				{4, "pdsErrAlreadyExists: There is already a table entry with the same name."},
				{5, "pdsErrCantDo: Some software required to perform this operation is not present in this version of Acrobat."}
			});
			// Table for subsystem 18. Key 0 is also a real error here.
			_errorDict.Add(18, new Dictionary<int, string>() {
				{0, "pdMetadataErrBadXAP: The given metadata was not in the XAP format."},
				{1, "pdMetadataErrBadPDF: XAP metadata processing found a syntax error in the PDF."},
				{2, "pdMetadataErrCouldntCreateMetaXAP: An internal representation of the XAP metadata could not be created."},
				{3, "pdMetadataErrInternalError: An internal error occurred while processing the XAP metadata."},
			});
			// Table stored under subsystem 19. It is sparse: only the listed numbers, such as 2, 5
			// or 80, have text, and any other code, such as 1 or 7, yields empty text.
			_errorDict.Add(19, new Dictionary<int, string>() {
				{2, "WinBadFileErr: The file does not exist."},
				{3, "WinBadPathErr: The path does not exist."},
				{4, "WinTooManyErr: There are too many open files."},
				{5, "WinAccessErr: Access denied."},
				{6, "WinBadHdlErr: Bad file handle."},
				{8, "WinMemErr: Not enough memory."},
				{11, "WinBadDiskErr: Badly formatted disk."},
				{15, "WinBadDriveErr: Invalid drive."},
				{19, "WinWrPermErr: You do not have write permission."},
				{26, "WinNotDosErr: Not an MS-DOS disk."},
				{31, "WinGeneralErr: General failure."},
				{32, "WinShareErr: Sharing violation."},
				{33, "WinLockErr: Lock violation."},
				{39, "WinDeviceErr: Device does not exist."},
				{80, "WinExistsErr: File already exists."}
			});
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Gets the severity portion of the error code 
		/// </summary>
		/// <param name="errorCode">32 bit integer which represents the PDFLibraryException error code</param>
		/// <returns>integer with severity</returns>
		public static int GetSeverity(int errorCode) {
			// The int is cast to uint so the AND with the uint mask and the right shift are
			// unsigned. A negative code therefore gives 8 to 15 and no sign-extended negative
			// number. For example, 0x40030005 masks to 0x40000000 and shifts to 4.
			return (int)(((uint)errorCode & ERR_SEVERITY_MASK) >> ERR_SEVERITY_SHIFT);
		}
		
		/// <summary>
		/// Gets the severity portion of the error code and returns the data associated with it in string format
		/// </summary>
		/// <param name="errorCode">32 bit integer which represents the PDFLibraryException error code</param>
		/// <returns>string with severity information</returns>
		public static string GetSeverityInformation(int errorCode) {
			// Severity is the 0 to 15 value from GetSeverity; for 0x40030005 it is 4.
			int severity = GetSeverity(errorCode);
			string returnValue = string.Empty;
			// TryGetValue sets the out value to null when the key is missing, which replaces the
			// string.Empty above. The concatenation below turns null into empty text, so a miss
			// never throws.
			_severityDict.TryGetValue(severity, out returnValue);
			// Output is the number, a colon and a space, then the name, so 4 gives "4: Always" and
			// an unnamed 7 gives "7: ".
			return severity.ToString() + ": " + returnValue;
		}

		/// <summary>
		/// Gets the system portion of the error code 
		/// </summary>
		/// <param name="errorCode">32 bit integer which represents the PDFLibraryException error code</param>
		/// <returns>integer with system</returns>
		public static int GetSystem(int errorCode) {
			// The mask clears the sign bit before the shift, so the signed shift is safe from sign
			// extension and the result is 0 to 255. For 0x40030005 this is 0x00030000 >> 16 = 3.
			return (errorCode & ERR_SYSTEM_MASK) >> ERR_SYSTEM_SHIFT;
		}

		/// <summary>
		/// Gets the system portion of the error code and returns the data associated with it in string format
		/// </summary>
		/// <param name="errorCode">32 bit integer which represents the PDFLibraryException error code</param>
		/// <returns>string with system information</returns>
		public static string GetSystemInformation(int errorCode) {
			// System is the 0 to 255 value from GetSystem; for 0x40030005 it is 3.
			int system = GetSystem(errorCode);
			string returnValue = string.Empty;
			// On a miss, such as system 20 or higher, the out value becomes null and the line
			// below prints just the number with an empty name, for example "20: ".
			_systemDict.TryGetValue(system, out returnValue);
			// For system 3 this gives "3: PDDoc and family, Page tree, outlines errors".
			return system.ToString() + ": " + returnValue;
		}

		/// <summary>
		/// Gets the code portion of the error code 
		/// </summary>
		/// <param name="errorCode">32 bit integer which represents the PDFLibraryException error code</param>
		/// <returns>integer with code</returns>
		public static int GetCode(int errorCode) {
			// No shift is needed because the field already starts at bit 0. For 0x40030005 the
			// result is 5, and for a code whose low bits are 0xFFFF it is 65535, not -1.
			return errorCode & ERR_ERROR_MASK;

		}

		/// <summary>
		/// Gets the code portion of the error code and returns the data associated with it in string format
		/// </summary>
		/// <param name="errorCode">32 bit integer which represents the PDFLibraryException error code</param>
		/// <returns>string with code information</returns>
		public static string GetCodeInformation(int errorCode) {
			// This code number is only meaningful together with the subsystem found on the next
			// lines, so both fields are read from the same errorCode.
			int code = GetCode(errorCode);
			string returnValue = string.Empty;
			// Selects which inner table the code number is looked up in.
			int system = GetSystem(errorCode);
			Dictionary<int, string> errorInfo = null;
			// When the subsystem has no table (12, 13, 14, or anything above 19), the branch is
			// skipped and returnValue keeps its string.Empty start value.
			if (_errorDict.TryGetValue(system, out errorInfo))
			{
				// A code that is missing from an existing table sets returnValue to null, which
				// the concatenation below treats as empty text.
				errorInfo.TryGetValue(code, out returnValue);
			}
			// Worked case: 0x40030005 has system 3 and code 5, so this returns "5:
			// pdErrBadOutlineObj: The outlines object is missing or invalid."
			return code.ToString() + ": " + returnValue;
		}

		/// <summary>
		/// Gets the combined error code and description
		/// </summary>
		/// <param name="errorCode">32 bit integer which represents the PDFLibraryException error code</param>
		/// <returns>string with full error code information</returns>
		public static string GetErrorCode(int errorCode) {
			// The same value is written twice, first as signed decimal and then as eight uppercase
			// hex digits. For example, 0x40030005 gives "1073938437: 0x40030005". A negative int
			// prints a minus sign in decimal, but X8 shows its two's-complement bits, so -1 gives
			// "-1: 0xFFFFFFFF".
			return string.Format("{0}: 0x{1:X8}", errorCode, errorCode);
		}

		/// <summary>
		/// Returns the deprecated 16-bit signed error code
		/// </summary>
		/// <param name="errorCode">32 bit integer which represents the PDFLibraryException error code</param>
		public static int GetSignedCode(int errorCode)
		{
			// The cast to short keeps only the low 16 bits and reads them as a signed number in
			// C#'s default unchecked context. Codes up to 32767 are unchanged, 0x8000 becomes
			// -32768, and 0xFFFF becomes -1.
			return (short)GetCode(errorCode);
		}

		/// <summary>
		/// Builds one message from a LibraryException by feeding its message, object name,
		/// additional info and ErrorCode into a localized pattern. ErrorCode is decoded by each
		/// helper above, so every decoded part in the message comes from the same code.
		/// </summary>
		public static string GetFormattedExceptionInformation(LibraryException e)
		{
			// The pattern comes from the localization resources, and the arguments fill indices 0
			// to 6 in this order: exception message, combined decimal and hex code, object name,
			// additional info, severity text, subsystem text and code text. A pattern with an
			// index above 6 makes String.Format throw a FormatException, and a pattern that leaves
			// an index out simply drops that part.
			return String.Format(Localization.Strings.GetString("STR_RC_PDF_EXCEPTION_INFO"), e.Message, GetErrorCode(e.ErrorCode),
			                     e.ObjectName, e.AdditionalInfo, GetSeverityInformation(e.ErrorCode),
			                     GetSystemInformation(e.ErrorCode), GetCodeInformation(e.ErrorCode));
		}
		#endregion
	}
}

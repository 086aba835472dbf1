using System;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;
using Meldanix.Unity.Logging;
namespace Meldanix.Unity
{

/// <summary>
/// Defines types of images that can be imported into the database.
/// </summary>
    public enum ImageContentType
    {
        /// <summary>
        /// Values are fixed at zero through four, so stored or passed numbers keep their meaning
        /// only if no member is renumbered or reordered.
        /// </summary>
        Tiff = 0,
        Jpeg = 1,
        TiffLossless = 2,
        TiffGroupIV = 3,
        /// <summary>
        /// DetermineByBitDepth is a request for the format to be chosen from the image rather than
        /// a format itself, so it never names a stored file type.
        /// </summary>
        DetermineByBitDepth = 4,
    }

    /// <summary>
    /// A license type to be acquired.
    /// </summary>
	public enum LicenseType
	{
        /// <summary>
        /// OnBase Unity API license
        /// </summary>
        Default,
        /// <summary>
        /// OnBase Unity API Enterprise license
        /// </summary>
        EnterpriseCoreAPI,
        /// <summary>
        /// OnBase Unity API Query Metering license
        /// </summary>
        QueryMetering,
        Collaboration,
        Healthcare,
	}

    /// <summary>
    /// Named user license types
    /// </summary>
    [Flags]
    public enum NamedLicenseType : long
    {
        /// <summary>
        /// Named User Viewer
        /// </summary>
        NamedClient = 0x0001,
        /// <summary>
        /// Named User Workflow Participant
        /// </summary>
        NamedWorkflow = 0x0040,
        /// <summary>
        /// Named User WorkView
        /// </summary>
        NamedWorkViewUser = 0x0080
    }

    /// <summary>
    /// Identifies the purge flags that can be applied to a document.
    /// </summary>
    [Flags()]
    public enum PurgeFlags : long
    {
        /// <summary>
        /// The document is not purged.
        /// </summary>
        None = 0,
        /// <summary>
        /// The document is purged.
        /// </summary>
        Document = 0x0001,
        /// <summary>
        /// The document keywords are purged.
        /// </summary>
        Keywords = 0x0002,
        /// <summary>
        /// The document pages are purged.
        /// </summary>
        Pages = 0x0004,
        /// <summary>
        /// The document's revisions are purged.
        /// </summary>
        PageFiles = 0x0008
    }

    /// <summary>
    /// Identifies the orientation of a print job.
    /// </summary>
    public enum PrintOrientation : long
    {
        /// <summary>
        /// The portrait print orientation.
        /// </summary>
        Portrait,
        /// <summary>
        /// The landscape print orientation.
        /// </summary>
        Landscape
    }

    /// <summary>
    /// Identifies the range of a print job.
    /// </summary>
    public enum PrintRange
    {
        /// <summary>
        /// The print job is for the entire document.
        /// </summary>
        All,
        /// <summary>
        /// The print job is for the specified range in the document.
        /// </summary>
        Range	
    }

    /// <summary>
    /// Identifies the different rotation states for a page.
    /// </summary>
    public enum PageRotation
    {
        /// <summary>
        /// Page is not rotated.
        /// </summary>
        Rotate_0 = 0,
        /// <summary>
        /// Page is rotated 90.
        /// </summary>
        Rotate_90,
        /// <summary>
        /// Page is rotated 180.
        /// </summary>
        Rotate_180,
        /// <summary>
        /// Page is rotated 270.
        /// </summary>
        Rotate_270
    }

    /// <summary>
    /// Specifies the operators that can be assigned to a keyword when executing a document query using provided keyword values.
    /// </summary>
	public enum KeywordOperator
	{
        /// <summary>
        /// The '=' operator is used when searching for documents whose keyword values are equal to the provided value.
        /// </summary>
		Equal = 0,

        /// <summary>
        /// The '&lt;' operator is used when searching for documents whose keyword values are less than the provided value.
        /// </summary>
        LessThan = 1,

        /// <summary>
        /// The '&gt;' operator is used when searching for documents whose keyword values are greater than the provided value.
        /// </summary>
        GreaterThan = 2,

        /// <summary>
        /// The '&lt;=' operator is used when searching for documents whose keyword values are less than or equal to the provided value.
        /// </summary>
        LessThanEqual = 3,

        /// <summary>
        /// The '&gt;=' operator is used when searching for documents whose keyword values are greater than or equal to the provided value.
        /// </summary>
        GreaterThanEqual = 4,

        /// <summary>
        /// The '!=' operator is used when searching for documents whose keyword values are not equal to the provided value.
        /// </summary>
        NotEqual = 5,

        /// <summary>
        /// The keyword value will be searched as a literal string, instead of as a numeric or date value, regardless of how the keyword is configured.
        /// </summary>
        Literal = 6
	}	

    /// <summary>
    /// Specifies how a keyword value relates to the next one in a query.
    /// </summary>
    public enum KeywordRelation
    {
        /// <summary>
        /// Both conditions must match.
        /// </summary>
        And = 0,
        /// <summary>
        /// Either condition may match.
        /// </summary>
        Or = 1,
        /// <summary>
        /// The values form a range.
        /// </summary>
        To = 2
    }

    /// <summary>
    /// Notes flavor
    /// </summary>
    public enum NoteFlavor
    {
        /// <summary>
        /// The note
        /// </summary>
        Note = 0,
        /// <summary>
        /// The highlight
        /// </summary>
        Highlight,
        /// <summary>
        /// The compound
        /// </summary>
        Compound,
        /// <summary>
        /// The redaction
        /// </summary>
        Redaction = 4,
        /// <summary>
        /// The arrow
        /// </summary>
        Arrow,
        /// <summary>
        /// The ellipse
        /// </summary>
        Ellipse,
        /// <summary>
        /// The overlapped text
        /// </summary>
        OverlappedText,
        /// <summary>
        /// The icon stamp
        /// </summary>
        IconStamp,
        /// <summary>
        /// The staple
        /// </summary>
        Staple = 100,
        /// <summary>
        /// The back staple
        /// </summary>
        BackStaple = 101
    }

    /// <summary>
    /// Each privilege is one bit, so rights combine with bitwise OR and are tested with a mask, for
    /// example Create | View is 0x0009.
    /// </summary>
    [Flags]
    public enum NotePrivilege
    {
        /// <summary>
        /// None is zero so that a value with no bits set reads as no rights, and a HasFlag test
        /// against None is always true.
        /// </summary>
        None = 0,
        Create = 0x0001,
        Modify = 0x0002,
        Delete = 0x0004,
        /// <summary>
        /// View takes the bit after Delete, so a new privilege must use 0x0010 or higher to stay
        /// clear of existing bits.
        /// </summary>
        View = 0x0008
    }

    /// <summary>
    /// Note type functions
    /// </summary>
    [Flags()]
    public enum NoteTypeDisplaySettings
    {
        /// <summary>
        /// None is named for the zero value only, and the one public flag shares its bit, 0x0010,
        /// with AllRevisions in InternalNoteTypeDisplaySettings.
        /// </summary>
        None = 0x0000,
        /// <summary>
        /// The repeat on all revisions
        /// </summary>
        RepeatOnAllRevisions = 0x0010
    }

    /// <summary>
    /// Defines flags that describe how currency values are formatted.
    /// </summary>
    [Flags]
    public enum CurrencyFlags
    {
        /// <summary>
        /// Each formatting option is a separate bit, so any mix can be stored in one value, for
        /// example CurrencySymbol | LeadingZero is 0x0041.
        /// </summary>
        None = 0,
        CurrencySymbol = 0x0001,
        SymbolAfter = 0x0002,
        Whitespace = 0x0004,
        MinusSign = 0x0008,
        MinusAfter = 0x0010,
        /// <summary>
        /// SymbolInsideNegative, SymbolAfterOnNegative and WhitespaceOnNegative cover negative
        /// amounts only, next to the general SymbolAfter and Whitespace bits.
        /// </summary>
        SymbolInsideNegative = 0x0020,
        LeadingZero = 0x0040,
        GroupSeparator = 0x0080,
        SymbolAfterOnNegative = 0x0100,
        /// <summary>
        /// WhitespaceOnNegative is the highest bit at 0x0200, so a value with every flag set is
        /// 0x03FF.
        /// </summary>
        WhitespaceOnNegative = 0x0200
    }

    /// <summary>
    /// Identifies the kind of data shown in a display column.
    /// </summary>
    public enum DisplayColumnType
    {
        /// <summary>
        /// Keyword is negative to keep it apart from the fixed document fields, which count up from
        /// one.
        /// </summary>
        Keyword = -1,
        /// <summary>
        /// Unknown is zero, which is also the value of a column type that was never assigned.
        /// </summary>
        Unknown = 0,
        DocumentID = 1,
        DocumentName = 2,
        DocumentTypeID = 3,
        DocumentDate = 4,
        ArchivalDate = 5,
        Institution = 6,
        AuthorID = 7,
        Batch = 8,
        RevisionCount = 9,
        DocumentTypeGroup = 10,
        DocumentTypeName = 11,
        AuthorName = 12,
        NoteContents = 13,
        NoteCount = 14,
        NoteTypeName = 15,
        WorkflowQueue = 16,
        /// <summary>
        /// The numbering skips 17 and then jumps from 18 to 41, so these numbers are fixed codes
        /// and cannot be renumbered into a continuous sequence.
        /// </summary>
        ArrivalTime = 18,
        /// <summary>
        /// The full-text columns use a separate block starting at 41, apart from the document
        /// fields.
        /// </summary>
        FullTextScore = 41,
        FullTextFileTypeName = 42,
        FullTextSummary = 43
    }

    /// <summary>
    /// A keyword data type that determines how the keyword is stored and how it appears when configuring the keyword type.
    /// </summary>
	public enum KeywordDataType
	{
		/// <summary>
		/// An undefined data type.
		/// </summary>
		Undefined,
		/// <summary>
		/// Allows 9-digits, including a plus or minus indicator.
		/// </summary>
		Numeric9,
		/// <summary>
		/// Allows 20-digits, including a plus or minus indicator. Can also include decimal points for storing floating point numbers.
		/// </summary>
		Numeric20,
		/// <summary>
		/// Allows up to 128 alphanumeric characters, including upper and lower case characters.
		/// </summary>
		AlphaNumeric,
		/// <summary>
		/// Stores currency values.
		/// </summary>
		Currency,
		/// <summary>
		/// Stores values in a format based on a specified currency.
		/// </summary>
		SpecificCurrency,
		/// <summary>
		/// Stores a date value.
		/// </summary>
		Date,
        /// <summary>
        /// Stores a date and time value.
        /// </summary>
        DateTime,
		/// <summary>
		/// Stores decimal values.
		/// </summary>
		FloatingPoint
	}

    /// <summary>
    /// Several stored codes collapse into one public KeywordDataType: the four AlphaNumeric codes,
    /// 2, 10, 12 and 13, all map to AlphaNumeric, so converting back to this enum cannot recover
    /// which table or case variant was used. The numbers also differ from KeywordDataType, for
    /// example Numeric9 is 6 here but 1 there, so values must be translated and never cast between
    /// the two.
    /// </summary>
    internal enum OnBaseKeywordDataType
    {
        /// <summary>
        /// An Undefined value.
        /// </summary>
        Undefined = 0,
        /// <summary>
        /// Corresponds to Numeric20 KeywordDataType.
        /// </summary>
        Numeric20 = 1,
        /// <summary>
        /// Corresponds to AlphaNumeric KeywordDataType.
        /// </summary>
        AlphaNumericDualTableUpperCaseValues = 2,
        /// <summary>
        /// Corresponds to Currency KeywordDataType.
        /// </summary>
        Currency = 3,
        /// <summary>
        /// Corresponds to Date KeywordDataType.
        /// </summary>
        Date = 4,
        /// <summary>
        /// Corresponds to FloatingPoint KeywordDataType.
        /// </summary>
        FloatingPoint = 5,
        /// <summary>
        /// Corresponds to Numeric9 KeywordDataType.
        /// </summary>
        Numeric9 = 6,
        /// <summary>
        /// Corresponds to DateTime KeywordDataType.
        /// </summary>
        DateTime = 9,
        /// <summary>
        /// Corresponds to AlphaNumeric KeywordDataType.
        /// </summary>
        AlphaNumericSingleTableUpperCaseValues = 10,
        /// <summary>
        /// Corresponds to SpecificCurrency KeywordDataType.
        /// </summary>
        SpecificCurrency = 11,
        /// <summary>
        /// Corresponds to AlphaNumeric KeywordDataType.
        /// </summary>
        AlphaNumericDualTableMixedCaseValues = 12,
        /// <summary>
        /// Corresponds to AlphaNumeric KeywordDataType.
        /// </summary>
        AlphaNumericSingleTableMixedCaseValues = 13

    }

    /// <summary>
    /// The custom query flags for which dates to display in an external search
    /// </summary>
    /// <remarks>Bit flags are set in RTApp.wXAppType based on this enumeration.
    /// The list is from most to least specific.</remarks>
	internal enum CustomQueryDateOptions
	{
		/// <summary>
		/// No date display
		/// </summary>
		NoDate = 0x0001,
        /// <summary>
        /// A single date display
        /// </summary>
		SingleDate = 0x0002,
        /// <summary>
        /// A compound date "from" "to" display.
        /// </summary>
		ToFromDate = 0x0003
	}

    /// <summary>
    /// Defines flags that represent document privileges.
    /// </summary>
    [Flags()]
    public enum DocumentTypePrivileges : long
    {
        /// <summary>
        /// No Privilege rights
        /// </summary>
        None = 0,
        /// <summary>
        /// Allows a user to create a document.
        /// </summary>
        DocumentCreation = 0x00000001,
        /// <summary>
        /// Allows a user to view a document.
        /// </summary>
        DocumentViewing = 0x00000002,
        /// <summary>
        /// Allows a user to delete or destroy a document.
        /// </summary>
        DocumentDeletion = 0x00000004,
        /// <summary>
        /// Allows a user to modify a document.
        /// </summary>
        DocumentModification = 0x00000008,
        /// <summary>
        /// Allows a user to rotate a document.
        /// </summary>
        DocumentRotation = 0x00000010,
        /// <summary>
        /// Allows a user to reindex a document.
        /// </summary>
        ReindexDocument = 0x00000020,
        /// <summary>
        /// Allows a user to print a document.
        /// </summary>
        PrintDocument = 0x00000040,
        /// <summary>
        /// Allows a user to mail a document.
        /// </summary>
        MailDocument = 0x00000080,
        /// <summary>
        /// Allows a user to mail a document internally.
        /// </summary>
        MailInternalDocument = 0x00000100,
        /// <summary>
        /// Allows a user to control revisions.
        /// </summary>
        RevisionControl = 0x00000200,
        /// <summary>
        /// Allows a user to create or delete a revision.
        /// </summary>
        CreateDeleteRevisions = 0x00000400,
        /// <summary>
        /// Allows a user to modify a keyword.
        /// </summary>
        ModifyKeywords = 0x00000800,
        /// <summary>
        /// Allows a user to view a keyword.
        /// </summary>
        ViewKeywords = 0x00001000,
        /// <summary>
        /// Allows a user to access versions.
        /// </summary>
        ViewVersions = 0x00002000,
        /// <summary>
        /// Allows a user to create a version.
        /// </summary>
        CreateVersions = 0x00004000,
        /// <summary>
        /// Allows a user to view restricted keywords.
        /// </summary>
        AccessRestrictedKeywords = 0x00008000,
        /// <summary>
        /// Allows a user to create a reference.
        /// </summary>
        CreateReference = 0x00010000,
        /// <summary>
        /// Allows a user to view document history information.
        /// </summary>
        DocumentHistory = 0x00020000,
        /// <summary>
        /// Allows a user to copy a document to the clipboard.
        /// </summary>
        CopyToClipboard = 0x00100000,
        /// <summary>
        /// Allows a user to delete a document page.
        /// </summary>
        DeleteDocumentPage = 0x40000000
    }

    /// <summary>
    /// Defines flags that represents envelope privileges.
    /// </summary>
    [Flags()]
    public enum EnvelopePermissions : long
    {
        /// <summary>
        /// Permissions to share are not allowed.
        /// </summary>
        NoShare = -1,
        /// <summary>
        /// Permission to view(but not modify or delete) the envelope.
        /// </summary>
        View = 0,
        /// <summary>
        /// Permission to add documents to the envelope.
        /// </summary>
        Add = 0x0002,
        /// <summary>
        /// Permission to remove documents from the envelope.
        /// </summary>
        Delete = 0x0004,
        /// <summary>
        /// Permissions to manage, view, add, and delete items in the envelope.
        /// </summary>
        FullControl = 0x0007
    }
    
    /// <summary>
    /// Defines the types of folder content holders.
    /// </summary>
    public enum FolderContentType : long
	{
        /// <summary>
        /// No predefined configuration.
        /// </summary>
        NoneConfigured   = 0,
		/// <summary>
		/// Return all the documents in the folder of a particular document type.
		/// </summary>
		DynamicDocType   = 1,
		/// <summary>
        /// Return the documents that have been statically associated with a folder.
		/// </summary>
		Static           = 2,
		/// <summary>
		/// Combines although Dynamic will exclude documents that have been 'filed' in a folder.
		/// </summary>
		DynamicStatic    = 3,
		/// <summary>
		/// Allows configured queries based on document type groups.
		/// </summary>
		DynamicDocTypeGroup = 4,
        /// <summary>
        /// Not Used
        /// </summary>
        [Obsolete("Not used.", false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        RecordsManaged    = 8
	}

    /// <summary>
    /// Specifies what information will be loaded from the database when retrieving a Folder object.
    /// </summary>
    [Flags()]
    public enum FolderRetrievalOptions
    {
        /// <summary>
        /// no folder information will be loaded.
        /// </summary>
        None = 0,
        /// <summary>
        /// The keywords associated with this folder will be loaded.
        /// </summary>
        LoadKeywords = 0x01
    }

    /// <summary>
    /// Defines flags that represents folder privileges.
    /// </summary>
    [Flags()]
    public enum FolderTypePrivileges : long
    {
        /// <summary>
        /// No Privilege rights
        /// </summary>
        None = 0,
        /// <summary>
        /// Allows the user to system folder.
        /// </summary>
        FolderSystem = 0x00000001,
        /// <summary>
        /// Allows a user to view a folder.
        /// </summary>
        View = 0x00000002,
        /// <summary>
        /// Allows a user to delete a folder.
        /// </summary>
        Delete = 0x00000004,
        /// <summary>
        /// Allows a user to modify a folder.
        /// </summary>
        ModifyKeywords = 0x00000008,
        /// <summary>
        /// Allows a user to create a folder.
        /// </summary>
        Create = 0x00000010,
        /// <summary>
        /// Allows a user to add an item to a folder.
        /// </summary>
        AddItems = 0x00000020,
        /// <summary>
        /// Allows a user to remove an item to a folder.
        /// </summary>
        RemoveItems = 0x00000040
    }

    /// <summary>
    /// Tells keyword modifiers whether the keywords belong to a document or to a folder.
    /// </summary>
    internal enum KeywordModifierTargetType
    {
        /// <summary>
        /// Document is zero, so a target that was never set is treated as a document.
        /// </summary>
        Document = 0,
        Folder = 1
    }

    /// <summary>
    /// Defines flags that represent the final option to be executed in an message transition step.
    /// </summary>
    internal enum InternalExecutionStatus : long
    {
	        /// <summary>
	        /// Cancel is the only negative result, so a sign check separates cancelling from every
	        /// other outcome.
	        /// </summary>
	        Cancel          = (-1L),
	        /// <summary>
	        /// Continue starts the positive codes at one, and the stop and scan options follow it
	        /// in order from two to seven.
	        /// </summary>
	        Continue        = 1L,
            DeleteDocument  = (2L),
            StopIndexing    = (3L),
            StartNewDocument = (4L),
            ScanMore        = (5L),
            Append          = (6L),
            KeepFocus       = (7L),

            /// <summary>
            /// Review stands apart at 101, so it lies outside the 1 to 7 block of the other
            /// outcomes.
            /// </summary>
            Review = 101L
    }

    /// <summary>
    /// Defines internal document types/codes.
    /// </summary>
    internal enum FileTypes : long
    {
        /// <summary>
        /// The document has been destroyed by records management.
        /// </summary>
        DestroyedByRecordsManagement = (-2),
        /// <summary>
        /// The document has no versions.
        /// </summary>
        NoVersions = (-1),
        /// <summary>
        /// The document is of an undefined (or unrecognized) type.
        /// </summary>
        Undefined = 0,
        /// <summary>
        /// A text document.
        /// </summary>
        Text = 1,
        /// <summary>
        /// An image document.
        /// </summary>
        Image = 2,
        /// <summary>
        /// A keyview document.
        /// </summary>
        KeyView = 3,
        /// <summary>
        /// An executable document.
        /// </summary>
        Executable = 4,
        /// <summary>
        /// A database document.
        /// </summary>
        Database = 5,
        /// <summary>
        /// A monarch document.
        /// </summary>
        Monarch = 6,
        /// <summary>
        /// An HP-PCL document.
        /// </summary>
        HPPcl = 10,
        /// <summary>
        /// A VIP document.
        /// </summary>
        VIP = 11,
        /// <summary>
        /// An MS Word document.
        /// </summary>
        MsWord = 12,
        /// <summary>
        /// An Excel document.
        /// </summary>
        MsExcel = 13,
        /// <summary>
        /// A PowerPoint document.
        /// </summary>
        MsPowerPoint = 14,
        /// <summary>
        /// A Rtf document.
        /// </summary>
        Rtf = 15,
        /// <summary>
        /// A Pdf document.
        /// </summary>
        Pdf = 16,
        /// <summary>
        /// An Html document.
        /// </summary>
        Html = 17,
        /// <summary>
        /// An AVI movie document.
        /// </summary>
        AVIMovie = 18,
        /// <summary>
        /// A QT movie document.
        /// </summary>
        QTMovie = 19,
        /// <summary>
        /// A Wav Audio document.
        /// </summary>
        WAVAudio = 20,
        /// <summary>
        /// A PCL Filter document.
        /// </summary>
        PCLFilter = 21,
        /// <summary>
        /// A Help Highlights document.
        /// </summary>
        HitHighlights = 23,
        /// <summary>
        /// An Electronics Form document.
        /// </summary>
        ElectronicForm = 24,
        /// <summary>
        /// An Approve-IT Electronic Signature document.
        /// </summary>
        ApproveITElectronicSignature = 25,
        /// <summary>
        /// A Virtual E-Form document.
        /// </summary>
        VirtualEForm = 27,
        /// <summary>
        /// A Dynamic document.
        /// </summary>
        DynamicDocument = 28,
        /// <summary>
        /// A AFP document.
        /// </summary>
        AFP = 29,
        /// <summary>
        /// A PCL Dictionary document.
        /// </summary>
        PclDictionary = 30,
        /// <summary>
        /// A Djde document.
        /// </summary>
        DJDE = 31,
        /// <summary>
        /// A Xml document.
        /// </summary>
        XML = 32,
        /// <summary>
        /// A PCL Full Size document.
        /// </summary>
        PclFullSize = 33,
        /// <summary>
        /// A Verity document.
        /// </summary>
        Verity = 34,
        /// <summary>
        /// A MS Outlook document.
        /// </summary>
        MSOutlook = 35,
        /// <summary>
        /// A PCL Self Contain document.
        /// </summary>
        PclSelfContain = 36,
        /// <summary>
        /// A PCL Old document.
        /// </summary>
        PclOld = 37,
        /// <summary>
        /// A Pdf Template document.
        /// </summary>
        PdfTemplate = 38,
        /// <summary>
        /// A Physical Record.
        /// </summary>
        PhysicalRecord = 39,
        /// <summary>
        /// A Lotus Notes document.
        /// </summary>
        LotusNotes = 40,
        /// <summary>
        /// An Internal Xml document.
        /// </summary>
        InternalXML = 41,
        /// <summary>
        /// A Pending Verity document.
        /// </summary>
        PendingVerity = 42,
        /// <summary>
        /// An Html Unicode document.
        /// </summary>
        HtmlUnicode = 43,
        /// <summary>
        /// A Spicer document.
        /// </summary>
        SpicerDocument = 44,
        /// <summary>
        /// An HP-PCL2 document.
        /// </summary>
        HPPcl2 = 46,
        /// <summary>
        /// A Thumbnail.
        /// </summary>
        ThumbnailImage,
        /// <summary>
        /// An HL7 waveform document format.  This has been deprecated
        /// </summary>
        [Obsolete("HL7 Waveform has been deprecated")]
        HL7Waveform = 48,
        /// <summary>
        /// A FormDocs document type.
        /// </summary>
        FormDoc = 49,
        /// <summary>
        /// Form Docs Template
        /// </summary>
        FormDocTemplate = 50,
        /// <summary>
        /// DICOM Study
        /// </summary>
        DICOMStudy = 51,
        /// <summary>
        /// A Fuji XDP document type.
        /// </summary>
        XDP = 52,
        /// <summary>
        /// A Midmark document type.
        /// </summary>
        Midmark = 53,
        /// <summary>
        /// A Meditech Archive Report document type. This is deprecated.
        /// </summary>
        MeditechArchiveReport = 54,
        /// <summary>
        /// An Engineering Drawing document type.
        /// </summary>
        EngineeringDrawing = 55,
        /// <summary>
        /// A Midmark SDC (static ECG only) document type.
        /// </summary>
        MidmarkStressSDC = 56,
        /// <summary>
        /// An html view of Unity Form data.
        /// </summary>
        UnityFormHtml = 57,
        /// <summary>
        /// An image view of Unity Form data.
        /// </summary>
        UnityFormImage = 58,
        /// <summary>
        /// An Image rendered Pdf
        /// </summary>
        ImageRenderedPdf = 59,
        /// <summary>
        /// A Zipped Html Archive
        /// </summary>
        ZippedHtmlArchive = 60,
        /// <summary>
        /// A Hit Highlighted image document type.
        /// </summary>
        HitHighlightedImage = 61,
        /// <summary>
        /// A Raw text document type.
        /// </summary>
        RawText = 62,
        /// <summary>
        /// A Email document type.
        /// </summary>
        EML = 63,
        /// <summary>
        /// Single DICOM instance
        /// </summary>
        OnBaseVNADICOM = 64,
        /// <summary>
        /// An audio file type.
        /// </summary>
        MediaStream = 65,
        /// <summary>
        /// A Classification Config document type.
        /// </summary>
        ClassificationConfig = 66,
        /// <summary>
        /// A Normalized Image document type.
        /// </summary>
        NormalizedImage = 67,
        /// <summary>
        /// A Geolocation Map State document type.
        /// </summary>
        GeolocationMapState = 68,
        /// <summary>
        /// A CAD document type.
        /// </summary>
        CADDocument = 69,
        /// <summary>
        /// A Zip Compression Archive.
        /// </summary>
        ZipCompressionArchive = 70,
        /// <summary>
        /// A Configuration Package
        /// </summary>
        ConfigurationPackage = 71,
        /// <summary>
        /// A Solution Package
        /// </summary>
        SolutionPackage = 72,
        /// <summary>
        /// A Placeholder file
        /// </summary>
        PlaceholderFile = 74
    }

    /// <summary>
    /// Specifies what information will be loaded from the database when retrieving a Document object.
    /// </summary>
    [Flags()]
    public enum DocumentRetrievalOptions
    {
        /// <summary>
        /// No document information will be loaded.
        /// </summary>
        None = 0,
        /// <summary>
        /// The keywords associated with this document will be loaded.
        /// </summary>
        LoadKeywords = 0x01,
        /// <summary>
        /// The revisions and versions associated with the latest version of this document will be loaded.
        /// </summary>
        LoadRevisionsAndVersions = 0x02,
        /// <summary>
        /// The notes associated with this document will be loaded.
        /// </summary>
        LoadNotes = 0x04
    }

    /// <summary>
    /// Defines the status of a document.
    /// </summary>
    public enum DocumentStatus
    {
        /// <summary>
        /// Active document
        /// </summary>
        Active = 0,
        /// <summary>
        /// Document is unindexed (nested in a document slice)
        /// </summary>
        Unindexed = 1,
        /// <summary>
        /// The document is on hold or marked for deletion.
        /// </summary>
        Deleted = 16
    }


     /// <summary>
     /// Identifies the current lock status that is permitted on the document.
     /// </summary>
    public enum DocumentLockStatus
    {
        /// <summary> Document lock obtained </summary>
        LockObtained,
        /// <summary> Document already locked </summary>
        AlreadyLocked
    }

    /// <summary>
    /// Identifies the current lock status that is permitted on the document.
    /// </summary>
    internal enum DocumentLockStatusInternal
    {
        /// <summary>Document lock obtained.</summary>
        DocumentLockObtained,
        /// <summary>Document already locked</summary>
        DocLockLock,
        /// <summary>Document already checkout.</summary>
        DocCheckoutLock,
        /// <summary>Document already checkedout by same session.</summary>
        DocCheckoutLockSameSession,
        /// <summary>Document has persistent lock.</summary>
        PersistentLock,
        /// <summary>Document is locked by another process.</summary>
        ProcessLock
    }

    /// <summary>
    /// Specifies what information to query for against a content holder.
    /// </summary>
    public enum CustomQueryType
    {
        /// <summary>
        /// Deprecated for Unity API v4.0 and higher.  Used in Api v3.x
        /// </summary>
        Undefined = 0,

        /// <summary>
        /// Displays a list of documents in the database when executed.
        /// </summary>
        DocumentType = 1,

        /// <summary>
        /// Displays a list of documents of multiple document types in the database when executed.
        /// </summary>
        DocumentTypeGroup = 2,

        /// <summary>
        /// Searches documents in the database based only on their keywords when executed.
        /// </summary>
        Keyword = 3,

        /// <summary>
        /// Retrieves a custom query and display documents associated with the custom query when executed.
        /// </summary>
        Custom = 4,

        /// <summary>
        /// Displays a list of documents in the database when executed using HTML controls.
        /// </summary>
        HTMLDocumentType = 5,

        /// <summary>
        /// Displays a list of documents of multiple document types in the database when executed using HTML Controls.
        /// </summary>
        HTMLDocumentTypeGroup = 6,

        /// <summary>
        /// Searches documents in the database based only on their keywords when executed and uses HTML Controls.
        /// </summary>
        HTMLKeyword = 7,

        /// <summary>
        /// Queries a specified document type or group in the database based on an exact or partial match on one or more words contained in one or more documents.
        /// </summary>
        FullText = 10,

        /// <summary>
        /// Queries a document type or group in the database based on an exact or partial match on one or more words contained in one or more documents and displays a list of documents associated with that query when executed using HTML Controls.
        /// </summary>
        HTMLFullText = 11
    }

    /// <summary>
    /// Defines the values that identifies largest content type an integration server task should return from its Document object.
    /// </summary>
    public enum DisplayType : long
    {
        /// <summary>
        /// The document destroyed and its status is changed to READ ONLY.
        /// </summary>
        DestroyedByRecordsManagement = (-2),
        /// <summary>
        /// The document has no versions.
        /// </summary>
        NoVersions = (-1),
        /// <summary>
        /// The document is of an undefined (or unrecognized) type.
        /// </summary>
        Undefined = 0,
        /// <summary>
        /// A text document.
        /// </summary>
        Text = 1,
        /// <summary>
        /// An image document.
        /// </summary>
        Image = 2,
        /// <summary>
        /// A keyview document.
        /// </summary>
        KeyView = 3,
        /// <summary>
        /// An executable document.
        /// </summary>
        Executable = 4,
        /// <summary>
        /// A database document.
        /// </summary>
        Database = 5,
        /// <summary>
        /// A monarch document.
        /// </summary>
        Monarch = 6,
        /// <summary>
        /// Reserved
        /// </summary>
        Reserved = 7,
        /// <summary>
        /// An HP-PCL document.
        /// </summary>
        HPPcl = 10,
        /// <summary>
        /// A VIP document.
        /// </summary>
        VIP = 11,
        /// <summary>
        /// An OLE server document.
        /// </summary>
        OleServer = 12,
        /// <summary>
        /// An OLE active page document.
        /// </summary>
        OleActivePage = 14,
        /// <summary>
        /// A PDF document.
        /// </summary>
        Pdf = 16,
        /// <summary>
        /// An HTML document.
        /// </summary>
        Html = 17,
        /// <summary>
        /// A PCL Filter document.
        /// </summary>
        PCLFilter = 21,
        /// <summary>
        /// A Hit Highlights document.
        /// </summary>
        HitHighlights = 23,
        /// <summary>
        /// An Electronics Form document.
        /// </summary>
        ElectronicForm = 24,
        /// <summary>
        /// An Approve-It Electronics Signature document.
        /// </summary>
        ApproveITElectronicSignature = 25,
        /// <summary>
        /// A Virtual E-Form document.
        /// </summary>
        VirtualEForm = 27,
        /// <summary>
        /// A Dynamic document.
        /// </summary>
        DynamicDocument = 28,
        /// <summary>
        /// An AFP document.
        /// </summary>
        AFP = 29,
        /// <summary>
        /// A PCL Dictionary document.
        /// </summary>
        PclDictionary = 30,
        /// <summary>
        /// A DJDE document.
        /// </summary>
        DJDE = 31,
        /// <summary>
        /// A PCL Full Size document.
        /// </summary>
        PclFullSize = 32,
        /// <summary>
        /// An XML document.
        /// </summary>
        Xml = 33,
        /// <summary>
        /// A Verity document.
        /// </summary>
        Verity = 34,
        /// <summary>
        /// An Outlook document.
        /// </summary>
        Outlook = 35,
        /// <summary>
        /// A PCL Self Contain document.
        /// </summary>
        PclSelfContain = 36,
        /// <summary>
        /// A PCL Old document.
        /// </summary>
        PclOld = 37,
        /// <summary>
        /// A Pdf Template document.
        /// </summary>
        PdfTemplate = 38,
        /// <summary>
        /// A Physical Record.
        /// </summary>
        PhysicalRecord = 39,
        /// <summary>
        /// A Lotus Notes document.
        /// </summary>
        LotusNotes = 40,
        /// <summary>
        /// An XML document.
        /// </summary>
        InternalXML = 41,
        /// <summary>
        /// A Pending Verity document.
        /// </summary>
        PendingVerity = 42,
        /// <summary>
        /// An HTML Unicode document.
        /// </summary>
        HtmlUnicode = 43,
        /// <summary>
        /// A Spicer document.
        /// </summary>
        SpicerDocument = 44,
        /// <summary>
        /// An HP-PCL2 document.
        /// </summary>
        HPPcl2 = 46,
        /// <summary>
        /// An HL7 waveform format.  This is no longer supported
        /// </summary>
        [Obsolete("HL7 Waveform has been deprecated")]
        HL7Waveform = 48,
        /// <summary>
        /// A FormDocs document.
        /// </summary>
        FormDocs = 49,
        /// <summary>
        /// A DICOM study document.
        /// </summary>
        DICOMStudy = 50,
        /// <summary>
        /// A Fuji XDP document.
        /// </summary>
        XDP = 51,
        /// <summary>
        /// A Midmark document.
        /// </summary>
        Midmark = 52,
        /// <summary>
        /// A Meditech Archive Report document.
        /// </summary>
        MeditechArchiveReport = 53,
        /// <summary>
        /// An Engineering Drawing document.
        /// </summary>
        EngineeringDrawing = 54,
        /// <summary>
        /// A Midmark StressSDC document.
        /// </summary>
        MidmarkStressSDC = 55,
        /// <summary>
        /// An html view of Unity Form data.
        /// </summary>
        UnityForm = 56,
        /// <summary>
        /// An image view of Unity Form data.
        /// </summary>
        UnityFormImage = 57,
        /// <summary>
        /// An image rendered PDF document.
        /// </summary>
        ImageRenderedPdf = 59,
        /// <summary>
        /// A zipped html archive document.
        /// </summary>
        ZippedHtmlArchive = 60,
        /// <summary>
        /// A Hit Highlights Image document.
        /// </summary>
        HitHighlightedImage = 61,
        /// <summary>
        /// A Raw Text document.
        /// </summary>
        RawText = 62,
        /// <summary>
        /// A EML document.
        /// </summary>
        EML = 63,
        /// <summary>
        /// A Single DICOM instance
        /// </summary>
        OnBaseVNADICOM = 64,
        /// <summary>
        /// An audio file document.
        /// </summary>
        MediaStream = 65,
        /// <summary>
        /// A Classification Config document.
        /// </summary>
        ClassificationConfig = 66,
        /// <summary>
        /// A Geolocation Map State document.
        /// </summary>
        GeolocationMapState = 68,
        /// <summary>
        /// A CAD document.
        /// </summary>
        CADDocument = 69,
        /// <summary>
        /// A Zip Compression Archive document.
        /// </summary>
        ZipCompressionArchive = 70,
        /// <summary>
        /// A Configuration Package document.
        /// </summary>
        ConfigurationPackage = 71,
        /// <summary>
        /// A Solution Package document.
        /// </summary>
        SolutionPackage = 72,
        /// <summary>
        /// A placeholder document.
        /// </summary>
        PlaceholderFile = 74,
        /// <summary>
        /// A PCL overlay document.
        /// </summary>
        PclOverlay = 256 // 0x0100
    }

    /// <summary>
    /// Defines internal batch status/codes.
    /// </summary>
    internal enum InternalBatchStatus : long
    {
        /// <summary>
        /// These codes are also used as the values of the public BatchStatus enum, so changing one
        /// here changes the public value as well.
        /// </summary>
        Custom = -2,
        /// <summary>
        /// Custom and Unknown are negative so they never collide with real batch states, which
        /// start at zero.
        /// </summary>
        Unknown = -1,
        /// <summary>
        /// Unarchived is zero, which is also the value of a status that was never assigned.
        /// </summary>
        Unarchived = 0x00,
        InProgress = 0x01,
        Uncommitted = 0x02,
        /// <summary>
        /// Codes three to six track recovery after a failure during commit, in the order of its
        /// steps: partial copy, full copy, documents updated, pages updated.
        /// </summary>
        RecoveryPartialCopy = 0x03,
        RecoveryFullCopy = 0x04,
        RecoveryDocumentsUpdated = 0x05,
        RecoveryPagesUpdated = 0x06,
        /// <summary>
        /// The numbering skips seven, so Committed is eight and codes cannot be assumed to be
        /// continuous.
        /// </summary>
        Committed = 0x08,
        PurgeInProgress = 0x09,
        Formats = 0x0A,
        Jobs = 0x0B,
        ScanQueues = 0x0C,
        Unmatched = 0x0D,
        AwaitingOCR = 0x0E,
        AwaitingFullTextIndex = 0x0F,
        AwaitingCleanup = 0x10,
        DSCheckedOut = 0x11,
        DSIncomplete = 0x12,
        IncompleteArchive = 0x13,
        AwaitingIndex2 = 0x14,
        InProgress2 = 0x15,
        FailedOCR = 0x16,
        DocumentSlicer = 0x17,
        EOBQueue = 0x18,
        ADFErrorQueue = 0x19,
        Reindex = 0x1A,
        ReindexInProgress = 0x1B,
        CheckErrorQueue = 0x1C,
        ADFDesicisionQueue = 0x1D,
        AdministrativeRepair = 0x1E,
        QAImageQuality = 0x1F,
        QAReview = 0x20,
        QANeedRescan = 0x21,
        ManagerResolution = 0x22,
        QAReindex = 0x23,
        QAReindexInProgress = 0x24,
        InProcess = 0x25,
        PDFConversion = 0x26,
        ScheduledProcess = 0x27,
        ErrorCorrectionQueue = 0x28,
        AwaitingArchiveLink = 0x29,
        AwaitingAdhocOCR = 0x2A,
        ExternalIndexing = 0x2B,
        AwaitingBarcode = 0x2C,
        ADFDecisionErrorQueue = 0x2D,
        AwaitingImageProcessing = 0x2E,
        CustomBatchProcess = 0x2F,
        AwaitingAdHocRescan = 0x30,
        BranchCaptureBalancing = 0x31,
        BranchCaptureInProcess = 0x32,
        AwaitingAutomatedIndex = 0x33,
        AdHocAutomatedIndex = 0x34,
        PullSlips = 0x35,
        AwaitingAdHocVerify = 0x36,
        QAReviewInProgress = 0x37,
        ArchiveSynchPending = 0x38,
        ArchiveSynchComplete = 0x39,
        ArchiveSynchFailed = 0x3A,
        ArchiveSynchQueued = 0x3B,
        ArchiveSynchProcessed = 0x3C,
        DTExportAwaitingTrans = 0x3D,
        DTExportPendingVerify = 0x3E,
        DTExportComplete = 0x3F,
        DTExportErrors = 0x40,
        ArchiveSynchHistory = 0x41,
        DTExportHistory = 0x42,
        AwaitingIntelligentCaptureAP = 0x43,
        /// <summary>
        /// The hexadecimal codes end here at 0x44, which is 68, and the next members go on in
        /// decimal from 70, so 69 is left unused.
        /// </summary>
        AwaitingQueueSorting = 0x44,
        ArchivePreindexEIS = 70,           // Pre-Index snapshot by External Integration Server
        ArchivePostindexEIS = 71,           // Post-Index snapshot and Sweep by External Integration Server
        ArchivePrecommitEIS = 72,           // Pre-Commit snapshot by External Integration Server
        AwaitingPostIndexQueueSorting = 73, // No queues left to process, sorted.
        FullPageOCRInProgress = 74,       // Background full page OCR in processing.
        IntelligentAPInProgress = 75,
        AdvancedCaptureInProgress = 76,     // Used when document returned from advanced capture processing
        AwaitingDocumentClassification = 77,// Awaiting batch detailed classifier processing
        DocumentClassificationInProgress = 78,// Batch under detailed classifier processing
        AwaitingIntelligentCaptureEOB = 79,
        IntelligentEOBInProgress = 80,
        ImageProcessingInProgress = 81,     // Being processed by mobile capture image processing
        CustomBatchProcessInProgress = 82,  // Being processed by a custom external event
        AwaitingClassificationVerification = 83,// Classified and awaiting review
        ClassificationVerificationInProgress = 84,// In process review
        ICAPVerification = 85,              // Awaiting ICAP field verification
        /// <summary>
        /// A new status must take a code above 86, and it must also be added to BatchStatus to be
        /// visible through the public API.
        /// </summary>
        SAPArchiveLinkComplete = 86,        // Archive link complete awaiting ADF processor (placeholder file).
    }


    /// <summary>
    /// Unlike NoteTypeDisplaySettings, which exposes only AllRevisions, this holds the full set of
    /// note type bits. The numbering skips 0x8000 and 0x10000, so the next new flag cannot simply
    /// double the one before it.
    /// </summary>
    internal enum InternalNoteTypeDisplaySettings
    {
        /// <summary>
        /// None is zero, so a note type with no display bits set compares equal to None.
        /// </summary>
        None                  = 0x0000,
        Open                  = 0x0001,
        AllPages              = 0x0002,
        RedactAsBlack         = 0x0004,
        /// <summary>
        /// RedactAsBlack and RedactAsWhite are separate bits, so both can be set at once, and code
        /// that reads them must decide which one wins.
        /// </summary>
        RedactAsWhite         = 0x0008,
        /// <summary>
        /// AllRevisions shares the value 0x0010 with the public RepeatOnAllRevisions flag.
        /// </summary>
        AllRevisions          = 0x0010,
        HideNoteWindow        = 0x0020,
        /// <summary>
        /// The three privacy bits, 0x0040, 0x0080 and 0x0100, can be combined, for example no view
        /// and no delete gives 0x0140.
        /// </summary>
        PrivacyNoView         = 0x0040,
        PrivacyNoModify       = 0x0080,
        PrivacyNoDelete       = 0x0100,
        FloatOnWindow         = 0x0200,
        OpaqueInViewer        = 0x0400,
        CreateOpenNoteWindow  = 0x0800,
        ForcePrint            = 0x1000,
        NoPrivacyOptions      = 0x2000,
        Moveable              = 0x4000,
        /// <summary>
        /// DeleteWithPage is 0x20000 because 0x8000 and 0x10000 are not used in this set.
        /// </summary>
        DeleteWithPage        = 0x20000,
        StampKeepOriginalSize = 0x40000,
        StampTransparent      = 0x80000,
        /// <summary>
        /// NeverPrint and ForcePrint are separate bits, so both can be set at once, and code that
        /// reads them must decide which one wins.
        /// </summary>
        NeverPrint            = 0x100000
    }
}

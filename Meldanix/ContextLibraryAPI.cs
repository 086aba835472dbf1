namespace Meldanix
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using Meldanix;
    using Meldanix.Keywords;
    using Meldanix.Foldering;
    
    
    /// <summary>
    /// Display type codes stored with each page and file type. The numbering has gaps, and the
    /// values must match the stored codes exactly, so never renumber or reuse a value. Negative
    /// values are markers rather than real formats.
    /// </summary>
    [System.Serializable()]
    public  enum DisplayType : long
    {
        
        /// <summary>
        /// Negative marker used when records management has destroyed the content.
        /// </summary>
        DestroyedByRecordsManagement = -2,
        
        /// <summary>
        /// Negative marker for a document that has no versions to display.
        /// </summary>
        NoVersions = -1,
        
        Undefined = 0,
        
        Text = 1,
        
        Image = 2,
        
        KeyView = 3,
        
        Executable = 4,
        
        Database = 5,
        
        Monarch = 6,
        
        /// <summary>
        /// Placeholder that keeps code 7 taken so that it is never given to another type.
        /// </summary>
        RESERVED_01 = 7,
        
        HPPcl = 10,
        
        VIP = 11,
        
        OleServer = 12,
        
        OleActivePage = 14,
        
        Pdf = 16,
        
        HTML = 17,
        
        PclFilter = 21,
        
        HitHighlights = 23,
        
        ElectronicForm = 24,
        
        ApproveITElectronicSignature = 25,
        
        VirtualElectronicForm = 27,
        
        DynamicDocument = 28,
        
        AFP = 29,
        
        PclDictionary = 30,
        
        DJDE = 31,
        
        PclFullSize = 32,
        
        XML = 33,
        
        Verity = 34,
        
        Outlook = 35,
        
        PclSelfContain = 36,
        
        PclOld = 37,
        
        PdfTemplate = 38,
        
        PhysicalRecord = 39,
        
        LotusNotes = 40,
        
        InternalXML = 41,
        
        PendingVerity = 42,
        
        HTMLUnicode = 43,
        
        SpicerDocument = 44,
        
        HPPcl2 = 46,
        
        HL7WaveForm = 48,
        
        FormDocs = 49,
        
        DICOMStudy = 50,
        
        XDP = 51,
        
        Midmark = 52,
        
        MeditechArchiveReport = 53,
        
        EngineeringDrawing = 54,
        
        MidmarkStressSDC = 55,
        
        UnityForm_html = 56,
        
        UnityForm_image = 57,
        
        ImageRenderedPdf = 59,
        // ImageDocumentEditor's names: image files (one or many pages) and image-rendered PDFs.
        MultipageImageFile = Image,
  // The eForm child task's name for the electronic form display type.
  ScanPlus = ElectronicForm,
  // The export task's names for sound, container, map, e-mail image and markup display types.
  Sound = Audio,
  AudioEx = AudioVideo,
  Container = ZipCompressionArchive,
  GIS = GeolocationMapState,
  ImageEmail = OLEImageEmail,
  MARKUP = PageMarkup,
        ImageRenderedPDF = ImageRenderedPdf,
        
        ZippedHtmlArchive = 60,
        
        HitHighlightedImage = 61,
        
        RawText = 62,
        
        EML = 63,
        
        VNADICOMStudy = 64,
        
        MediaStream = 65,
        
        ClassificationConfig = 66,
        
        GeolocationMapState = 68,
        
        CADDocument = 69,
        
        ZipCompressionArchive = 70,
        
        ConfigurationPackage = 71,
        
        SolutionPackage = 72,
        
        ForgeDocument = 73,
        
        PlaceholderFile = 74,
        
        /// <summary>
        /// Outside the small run of values used above, at 256.
        /// </summary>
        PclOverlay = 256,
        ACROBAT_FORM = 257,
        ADF = 258,
        AFPFilter = 259,
        AFPLine = 260,
        AFPOverlay = 261,
        AFPPcx = 262,
        AFPSegment = 263,
        AFPTiff = 264,
        AccessEmbedded = 265,
        Adobe = 266,
        Alpha = 267,
        AnnotatedImage = 268,
        Application = 269,
        Archive = 270,
        Audio = 271,
        AudioVOX = 272,
        AudioVideo = 273,
        AudioWAV = 274,
        AutoCAD = 275,
        AutoCAD3D = 276,
        AutoCAD3DWEB = 277,
        BMP = 278,
        BarCodeText = 279,
        ContentImportHTMLReport = 280,
        ContentImportXMLReport = 281,
        CoverPage = 282,
        DcoProcessed = 283,
        Default = 284,
        Document = 285,
        DocumentPage = 286,
        Drawing = 287,
        EFormToHTML = 288,
        EForms = 289,
        Eform = 290,
        ElectronicData = 291,
        Email = 292,
        EmailAttachment = 293,
        EmailBody = 294,
        EmailNoDisplay = 295,
        ExcelAttachment = 296,
        ExcelEmbedded = 297,
        ExternalApplication = 298,
        ExternalHTML = 299,
        ExternalTextDisplay = 300,
        ExternalTextDisplayAnnotated = 301,
        // The ShareBase archiver's name for a text file displayed with its annotations.
        AnnotatedText = ExternalTextDisplayAnnotated,
        // The briefcase's name for the display type of form post data pages.
        FormPost = HTMLForm,
        // The briefcase's XFDF form display type (shown in the viewer as HTML); no source gives its
        // number, so it takes the highest free one below Electronic2.
        XFDF = 984,
        Fax = 302,
        Folder = 303,
        FormPage = 304,
        FormUpgradeRequired = 305,
        FormXml = 306,
        FormattedData = 307,
        GIF = 308,
        Graphics = 309,
        HTMLPage = 310,
        Html5Document = 311,
        ImageD = 312,
        ImageEnhancedMicroFormGraphicData = 313,
        ImageG = 314,
        ImagePDF = 315,
        ImagePage = 316,
        Image_PDF = 317,
        Indexed = 318,
        InfoType_Lite = 319,
        InputTemplateToHTML = 320,
        InteractiveContentDocument = 321,
        InternalHTML = 322,
        InternalRichText = 323,
        JPEG = 324,
        Lead = 325,
        LineReport = 326,
        MIME = 327,
        MediaStreamPage = 328,
        MgdImagePage = 329,
        MicrosoftCalendar = 330,
        MicrosoftOutlookMessage = 331,
        MicrosoftWord = 332,
        Mxml = 333,
        NATIVE = 334,
        Native = 335,
        NativeAudio = 336,
        NativeMS = 337,
        NativeMso = 338,
        NativePdf = 339,
        None = 340,
        OFFICE = 341,
        OLE = 342,
        OLEImage = 343,
        OLEImageCAD = 344,
        OLEImageChemText = 345,
        OLEImageEmail = 346,
        OLEImageSpatialView = 347,
        OLEImageWordMatrix = 348,
        OnBaseFormsOnlyPage = 349,
        OnBaseFormsPage = 350,
        OpenOfficeWordProcessor = 351,
        OpenXmlWordprocessingml = 352,
        PCLDisplay = 353,
        PNG = 354,
        PageMarkup = 355,
        Physical = 356,
        PlainTextPage = 357,
        PostScriptDisplay = 358,
        PowerPointAttachment = 359,
        PowerPointEmbedded = 360,
        Presentation = 361,
        PrimForms = 362,
        QuickAccessAttachment = 363,
        Record = 364,
        RedactionPage = 365,
        ReducedImagePage = 366,
        ReferenceDocumentPage = 367,
        ResizedThumbnailPage = 368,
        Rtf = 369,
        SmallPDF = 370,
        SmlThumbnailPage = 371,
        SourceCode = 372,
        Spreadsheet = 373,
        StructuredMarkupDocument = 374,
        TIFF = 375,
        TextBasedDocument = 376,
        TextFormat = 377,
        TextPageAnnotation = 378,
        TextStreamImageOverlay = 379,
        Text_Extract = 380,
        Thumbnail = 381,
        ThumbnailHTMLPage = 382,
        ThumbnailPage = 383,
        UnityForm = 384,
        Unknown = 385,
        Video = 386,
        Video_MP4 = 387,
        ViewReport = 388,
        VirtualEForm = 389,
        VirtualHTMLForm = 390,
        WEBFORM = 391,
        Web = 392,
        WindowsEmbedded = 393,
        Word = 394,
        WordAttachment = 395,
        WordEmbedded = 396,
        WordPerfect = 397,
        XML_FORM = 398,
        XmlPage = 399,
        str = 400,
        DynamicHTML = 401,
        MHTMLDynamic = 402,
        MHTMLStatic = 403,
        StaticHTML = 404,
        UTF8 = 405,
        UNCACHED = 406,
        STREAMFILE = 407,
        LINEPRINT = 408,
        DCAIOCAAFP = 409,
        UNRECOGNIZEDAFP = 410,
        OTHAFPOVERLAY = 411,
        MODCAAFPOVERLAY = 412,
        GENMODCAAFPOVERLAY = 413,
        BIRDANAFP = 414,
        STREAMREPORT = 415,
        JOBSTATUSREPORT = 416,
        OTHER_AFP = 417,
        EXTENDED_PRINTSTREAM = 418,
        URL = 419,
        XRDX = 420,
        IMAGERDZ = 421,
        FACSIMILE = 422,
        REPORT_EXPERT = 423,
        CRYSTALREPORT = 424,
        RPTIGDCSG = 425,
        EXTERNAL = 426,
        MULTI_PAGE_TIFF = 427,
        STREAMPAGE = 428,
        TEXT_ENCODED_XML = 429,
        EXCEL_HTML = 430,
        EXTREF_HTML = 431,
        MEDIA_STREAMING = 432,
        HtmlForm = 433,

        /// <summary>
        /// An e-form page whose HTML carries its own field values (the internal HTML form).
        /// </summary>
        EditableHtml = InternalHTML,

        /// <summary>
        /// An e-form page built from an external HTML template.
        /// </summary>
        ExternalHtml = ExternalHTML,
        Vol = 434,
        VirtualDocument = 435,
        XmlDoc = 436,
        XmlText = 437,
        Binary = 438,
        WordDocument = 439,
        PowerpointSlides = 440,
        HLText = 441,
        WebPage = 442,
        PCL = 443,
        PCLLaser = 444,
        PCLGeneric = 445,
        PCLGenericLaser = 446,
        PCLNamed = 447,
        PCLElectronicForm = 448,
        Hpg = 449,
        Hpgl = 450,
        PostScript = 451,
        Metacode = 452,
        LineData = 453,
        PrintStream = 454,
        WebForm = 455,
        ResizableLWC = 456,
        BIMBCF = 457,
        HighResolutionImage = 458,
        CornerstoneImage = 459,
        Markup = 460,
        Annotation = 461,
        OB10JSON = 462,
        OB8x11FormsWeb = 463,
        OBWebForm = 464,
        EmailMessage = 465,
        JavaScript = 466,
        Media = 467,
        Office = 468,
        ActiveDocument = 469,
        AnnotationsAndOverlays = 470,
        CADHtmlViewer = 471,
        COLD = 472,
        CalsTableRenderer = 473,
        DICOM = 474,
        DWF = 475,
        DocumentHtmlDocumentRenderer = 476,
        FDF = 477,
        FOCUS = 478,
        FaxInformixBlob = 479,
        FileShareLibrary = 480,
        Form = 481,
        FormBrowser = 482,
        FromTiff = 483,
        HtmlBrowser = 484,
        Imaging = 485,
        InteractiveFormsXml = 486,
        JDEBrowser = 487,
        MSExcel = 488,
        MarkupRenderer = 489,
        Mediastream = 490,
        MultiRenditionContainer = 491,
        OleDoc = 492,
        RawPdfFax = 493,
        SingleRenditionContainer = 494,
        StatementOutputFile = 495,
        Template = 496,
        VNA_DICOM = 497,
        XeroxLCDS = 498,
        AuditTrail = 499,
        EmbeddedMedia = 500,
        ExcelWorksheet = 501,
        Redlineable = 502,
        SpreadsheetTable = 503,
        SpreadsheetTableWithSchema = 504,
        CAD = 58,
        OfficeDocument = 76,
        PowerPoint = 80,
        EForm = Eform,
        Html = HTML,
        HtmlUnicode = HTMLUnicode,
        IMAGE = Image,
        PCLFilter = PclFilter,
        PDF = Pdf,
        UnityFormHtml = UnityForm_html,
        HPPCL = HPPcl,
        RTF = Rtf,
        Xml = XML,
        DTImage = Image,
        // An image-rendered PDF, whose pages may share one file.
        IPDF = ImageRenderedPdf,
        // No display type, as a placeholder for a whole file.
        NULL = Undefined,
        // The disconnected core's names of its file types' display types; no caller or data
        // gives the numbers of Custom and WordMergeDoc.
        ImageDisplayType = Image,
        OfficeDisplayType = Office,
        External = EXTERNAL,
        Custom = 505,
        WordMergeDoc = 506,
        JAVA = 507,
        VND_PRESENTATION_ML = 508,
        VND_OPENXMLFORMATS_OFFICEDOCUMENT_PRESENTATIONML_PRESENTATION = 509,
        POST_SCRIPT = PostScript,
        Tiff = TIFF,
        // The full-text server's names. FileTypeTIFF, CompatibilityDownconvert and BoundBoxAutn
        // mark its hit-highlight results (a highlighted whole file, a rendered page, a bounded-box
        // image); no source gives their numbers.
        PDFImage = ImageRenderedPdf,
        NativeImage = Image,
        MultiPageImage = MultipageImageFile,
        FileTypeTIFF = 510,
        CompatibilityDownconvert = 511,
        BoundBoxAutn = 512,
        // The briefcase's names when it sorts display types into offline categories; no caller or
        // data gives the numbers of FilteredPlainText and PcFile.
        Jpeg = JPEG,
        PlainText = Text,
        FilteredPlainText = 513,
        VirtualEform = VirtualElectronicForm,
        PcFile = 514,
        Wav = AudioWAV,
        ZippedHtml = ZippedHtmlArchive,
        // The Unity API's names: ASCII text, a large TIFF image and an OLE picture. No caller or
        // data gives the large TIFF's number, so it takes the next unused one.
        ASCII = Text,
        TIFFImageLarge = 515,
        OLEPicture = OLEImage,
        // The Unity storage service's names: the simple and complex e-forms are the electronic
        // and virtual electronic forms; no caller or data gives the SAR and EDR report types'
        // numbers, so they take the next unused ones.
        SimpleEForm = ElectronicForm,
        ComplexEForm = VirtualElectronicForm,
        SAR = 516,
        EDR = 517,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        EFormSchemaXml = 518,
        EFormXmlFragment = 519,
        HTMLForm = 520,
        HTMLFormUnicode = 521,
        OnBase5EForm = 522,
        Unity = 523,
        UnityFormsPDFDocument = 524,
        UnityFormsTiffDocument = 525,
        WVXML = 526,
        XMLDocument = 527,
        // The canvas viewers' names: a bitmap page (an image), and the image, web and Office
        // template kinds the thumbnail viewer lists as cases of their own; no source gives their
        // numbers, so they take unused ones from the top of the range.
        Bitmap = Image,
        // The e-forms service's HTML-family display types; no source gives their numbers, so they
        // take the high end of the gap below the canvas viewers'.
        HTMLFragment = 988,
        WebArchive = 987,
        PDFForm = 989,
        JPEG2000 = 990,
        JBIG2 = 991,
        WebP = 992,
        PCX = 993,
        Website = 994,
        WebpageTemplate = 995,
        WebpageTemplate_v2 = 996,
        WordProcessorTemplate = 997,
        WordProcessorTemplate_v2 = 998,
        ExcelWorkSheetTemplate = 999,
        // The canvas save-to-file service's names: HTML stored in chunks, Excel, Office, OLE and
        // e-mail files it converts to HTML; Hybrid (fetched as native) and Lists (stored HTML
        // lists) have no source number and take the high end of the gap 528-984.
        HtmlChunks = HTMLFragment,
        Excel = MSExcel,
        MicrosoftOffice = Office,
        OLEDocument = OLE,
        EmailPreview = EML,
        Hybrid = 982,
        Lists = 983,
        // The document separation module's name of a plain image (AnnotatedImage is the other).
        ImageNoAnnotation = Image,
        // The canvas e-mail service's name of a multi-page image file.
        ImageMultiPage = MultipageImageFile,
        // The two display types whose file type an e-form stored through Web Services
        // Publishing keeps; no source gives their numbers.
        Electronic2 = 985,
        Flag = 986,
        // The Unity document service's name of the image file format, whose pages it moves.
        ImageFileFormat = Image,
        // The Canvas document service's spreadsheet display, and its spreadsheet formula display,
        // which no source gives the number of.
        SpreadSheetFormat = Spreadsheet,
        FormulaFormat = 981,
        // The Canvas viewer's names. Its comments give the numbers of the first six (2, 14, 44, 24,
        // 16, 65); the others are the display types it maps to the same client view.
        ASCMF = Image,
        ExternalForms = OleActivePage,
        CompoundFile = SpicerDocument,
        PCLFormatted = ElectronicForm,
        Mixed = Pdf,
        WIRMediaStreamCodec = MediaStream,
        UnityForms = UnityForm,
        HTMLStream = HTML,
        MIMEHTMLStream = MIME,
        PCLPrinter = PhysicalRecord,
        ZippedMHTML = ZippedHtmlArchive,
        DGN = CADDocument,
    }

    /// <summary>
    /// Status codes held as long integers. The values are not a clean flag set: each "Unidentified"
    /// variant is its base value plus 1 (2 and 3, 5 and 6, 8 and 9), while Deleted, LockBoxError
    /// and LockBoxDecisioning sit alone on higher bits.
    /// </summary>
    public enum DocumentStatus : long
    {
        Active = 0,
        /// <summary>
        /// A stored composite (compound) document: active, as the composite document context reads it.
        /// </summary>
        NVF_COMP = Active,
        /// <summary>
        /// The Canvas upload service's name for a batch document that has been archived (stored): active.
        /// </summary>
        Archived = Active,
        Unidentified = 1,
        /// <summary>
        /// A document waiting in its scan batch to be indexed: unidentified.
        /// </summary>
        UnindexedDocument = Unidentified,
        /// <summary>
        /// A document stored without a document type, left for indexing: unidentified.
        /// </summary>
        Incomplete = Unidentified,
        /// <summary>
        /// The briefcase's name for a document back in normal use on the server: active.
        /// </summary>
        Checked_In = Active,
        NeedsAttention = 2,
        NeedsAttentionUnidentified = 3,
        Purged = 4,
        NeedsRescan = 5,
        NeedsRescanUnidentified = 6,
        NeedsManagerAttention = 8,
        NeedsManagerAttentionUnidentified = 9,
        Deleted = 16,
        LockBoxError = 32,
        /// <summary>
        /// Equal to 2 to the power 24, far above the other codes.
        /// </summary>
        LockBoxDecisioning = 16777216,
        Abandoned = 16777217,
        Annotated = 16777218,
        Approved = 16777219,
        Committed = 16777220,
        Disposed = 16777221,
        DocumentCreatedNoPages = 16777222,
        DocumentIsTemporary = 16777223,
        FirstPass = 16777224,
        Incoming = 16777225,
        None = 16777226,
        Open = 16777227,
        Pending = 16777228,
        Recycled = 16777229,
        Redacted = 16777230,
        Scanned = 16777231,
        Unsaved_Deleted = 16777232,
        Inactive = 16777233,
        OffLine = 16777234,
        OnLine = 16777235,
        QaDeleteAfterCommit = 16777236,
        FailedValidation = 16777237,
        MarkedForManagerResolution = 16777238,
        MarkedForQAReIndex = 16777239,
        CommittedMarkedForManagerResolution = 16777240,
        CommittedMarkedForQAReIndex = 16777241,
        MarkedForRescan = 16777242,
        MarkedForRescanNotMeditech = 16777243,
        Error = 16777244,
        Storage = 16777245,
        InProgress = 16777246,
        Locked = 16777247,
        CheckedOut = 16777248,
        DocStatusUnchecked = 16777249,
        Offline = OffLine,
        Online = OnLine,
        DocumentError = Error,
        PendingDeletion = 16777250,
        ScanQueue = 16777251,
        Resolved = 16777252,
        IndexPending_BeingReviewed = 16777253,
        IndexResolved_BeingReviewed = 16777254,
        ManagerPending_BeingReviewed = 16777255,
        ManagerResolved_BeingReviewed = 16777256,
        RescanPending_BeingReviewed = 16777257,
        RescanResolved_BeingReviewed = 16777258,
        NotStored = 16777259,
        ScannedPageNeedsRescan = 16777260,
        UnfinishedPageNotScanned = 16777261,
        WaitingOnUnfinishedPage = 16777262,
        UnfinishedPageAndScannedPageNeedsRescan = 16777263,
        WaitingOnUnfinishedPageAndScannedPageNeedsRescan = 16777264,
        New = 16777265,
        Introduced = 16777266,
        Indexing = 16777267,
        Indexed = 16777268,
        IndexedAndSent = 16777269,
        UnidentifiedAndSent = 16777270,
        Validation = 16777271,
        Validated = 16777272,
        Rescanning = 16777273,
        RescannedForIndexing = 16777274,
        RescannedIndexing = 16777275,
        RescannedIndexed = 16777276,
        RescannedIndexingForValidation = 16777277,
        RescannedValidation = 16777278,
        RescannedValidated = 16777279,
        RescannedProcessed = 16777280,
        ReadyForCommit = 16777281,
        INDEXSTERN2 = 16777282,
        IN_PROGRESS = InProgress,
        AttentionForRetrieval = NeedsAttention,
        Available = Active,
        Current = Active,
        ManagerAttention = NeedsManagerAttention,
        NeedsKeywords = Unidentified,
        Normal = Active,
        NotIndexed = Unidentified,
        OK = Active,
        Ok = Active,
        /// <summary>
        /// The status a document returns to when a pending commit is undone.
        /// </summary>
        Default = Active,
        Rescan = NeedsRescan,
        Valid = Active,
        RescanWithDiffSettings = NeedsRescan,
        RescanWithDiffSettingsUnidentified = NeedsRescanUnidentified,
        Unindexed = Unidentified,
        NeedsAttentionUnindexed = NeedsAttentionUnidentified,
        NeedsManagerAttentionUnindexed = NeedsManagerAttentionUnidentified,
        active = Active,
        // A document whose status is DS_DOC_OK is an active one.
        DS_DOC_OK = Active,
        // The names 120's configuration items give these values.
        RescanNeeded = NeedsRescan,
        // No status chosen (120's custom process step writes -1 while its change-status option is off).
        Unknown = -1,
        // The canvas batch services' names: a document reset to no status, an enabled (active)
        // one, one with no document type assigned yet, one rejected for attention in QA, and one
        // being deleted.
        Undefined = Active,
        EnabledDocument = Active,
        Unassigned = Unidentified,
        Rejected = NeedsAttention,
        Deleting = PendingDeletion,
        // The document separation module's statuses of scan batch documents: staged (not yet
        // active), copied and the staged form of a copy, the retained source and the staged part
        // of a split document, edited, and in first-pass validation. No source gives their
        // numbers, so they take unused ones from the top of the gap above INDEXSTERN2.
        Staged = 16777299,
        Copied = 16777298,
        CachedStaged = 16777297,
        SplitDocumentRetained = 16777296,
        SplitDocumentStaged = 16777295,
        Edited = 16777294,
        Pass1Validation = 16777293,
        // The canvas batch service's statuses of documents a batch may still be scanned into:
        // one awaiting reverification and one flagged as a duplicate; no source gives their
        // numbers, so they continue down that gap.
        Reverification = 16777292,
        Duplicate = 16777291,
        // The scanning pipeline's names (041 scan storage and bar code processor, 127 scanning
        // pipeline service): a scanned document whose keywords are not complete awaits approval
        // of its index (unidentified), and a checked-in one is active. The others have no value
        // in any source, so they take the rest of the gap above INDEXSTERN2.
        Approval = Unidentified,
        DocumentNeedsKeywords = NeedsKeywords,
        CheckedIn = Checked_In,
        Routing = 16777290,
        Business = 16777289,
        Import = 16777288,
        DocumentNeedsScanningOrIndexing = 16777287,
        Barcoded = 16777286,
        Permanent = 16777285,
        Retained = 16777284,
        Stored = 16777283,
    }

    /// <summary>
    /// Calculates dates and day counts based on business days.
    /// </summary>
    public interface IBusinessCalendar : ICoreObjectIndexed, ICoreObjectIndexedById, ICoreObjectIndexedByName
    {
        /// <summary>
        /// Moves forward by a count of business days. Whether a negative count moves backward
        /// depends on the implementation.
        /// </summary>
        System.DateTime AddBusinessDays(System.DateTime startDateTime, long businessDays);
        System.DateTime DateAfterBusinessDays(System.DateTime startDateTime, long daysAfter);
        System.DateTime DateBeforeBusinessDays(System.DateTime endDateTime, long daysBefore);
        /// <summary>
        /// The two count methods differ only in whether the start day is counted. When the start
        /// day is a business day, the "including" result is one greater than the "excluding" result
        /// for the same range.
        /// </summary>
        int GetBusinessDaysCountIncludingStartDay(System.DateTime startDateTime, System.DateTime endDateTime);
        int GetBusinessDaysCountExcludingStartDay(System.DateTime startDateTime, System.DateTime endDateTime);
        bool IsBusinessDay(System.DateTime date);
        System.TimeSpan ElapsedBusinessTime(System.DateTime startDateTime, System.DateTime endDateTime);
    }

    /// <summary>
    /// Checkout holder types. Each exposes only the ID of the user holding the checkout.
    /// </summary>
    public interface ICheckOutItemPersistent
    {
        long UserID { get; }
    }

    public interface ICheckOutItemStandard
    {
        long UserID { get; }
    }

    public interface ICollaborationItem
    {
        long ID { get; }
        System.DateTime DatePosted { get; }
    }

    public interface IConfigItemLocalizationProvider
    {
        /// <summary>
        /// When no localized name exists, the caller can supply defaultName as the fallback. Its
        /// default is null.
        /// </summary>
        string GetLocalizedName(ConfigurationItemType type, long requestedID, string defaultName = null);
        string GetLocalizedAutoName(ConfigurationItemType type, long requestedID, string defaultName = null);
    }

    public interface ICoreObjectIndexedById
    {
        long ID { get; }
    }

    public interface ICoreObjectIndexedByName
    {
        string Name { get; }
    }

    /// <summary>
    /// For lookups where several items can share a name. IsDefault tells apart the one to prefer.
    /// </summary>
    public interface ICoreObjectIndexedByNonUniqueName
    {
        bool IsDefault { get; }
        string Name { get; }
    }

    public interface INameLocalized
    {
        string NameLocalized { get; }
    }
    
    public interface IDataSource
    {
        
        string Name { get; }
        
        /// <summary>
        /// The data source exposes two encodings. SystemDefaultTextEncoding and InternalEncoding
        /// may differ, so pick the one that matches where the text came from.
        /// </summary>
        System.Text.Encoding SystemDefaultTextEncoding { get; }
        
        System.Text.Encoding InternalEncoding { get; }
        
        bool UseUnicode { get; }
        
        long DefaultLocaleID { get; }
        
        /// <summary>
        /// Locale IDs that have translations, alongside DefaultLocaleID.
        /// </summary>
        System.Collections.Generic.IEnumerable<long> TranslatedLocaleIDs { get; }
        
        Meldanix.Keywords.IKeywordTypeProvider2 KeywordTypeProvider { get; }
        
        ICurrencyFormatProvider CurrencyFormatProvider { get; }
        
        IConfigItemLocalizationProvider LocalizationProvider { get; }
        
        ISignatureProvider SignatureProvider { get; }

        IKeywordRecordTypeProvider KeywordRecordTypeProvider { get; }

        /// <summary>
        /// Returns the current date and time of the data source.
        /// </summary>
        System.DateTime GetDataSourceTime();
    }
    
    public partial interface ISession
    {
        

        /// <summary>
        /// Unique identifier representing the session.
        /// </summary>
        string SessionID { get; }

        /// <summary>
        /// Username used to connect to the System.
        /// </summary>
        string Username { get; }

        /// <summary>
        /// Raw string array. Callers share the same instance, so they should not change its
        /// elements.
        /// </summary>
        string[] CollectionSpecifierList { get; }

        /// <summary>
        /// Culture used for validating numbers, dates, currency, localizable strings, and other keyword data types.
        /// </summary>
        System.Globalization.CultureInfo CurrentCultureInfo { get; set; }

        ISessionCredentialsProvider CredentialsProvider { get; }

        /// <summary>
        /// Typed as object, so callers must check the runtime type before using it as a code page.
        /// </summary>
        object VarcharEncodingCodePage { get; set; }
    }
    
    /// <summary>
    /// A stored document with its keywords, revisions, notes and lock operations.
    /// </summary>
    public interface IDocument : ICoreObject, Meldanix.Keywords.IKeywordContainer, ICoreObjectIndexed, ICoreObjectIndexedById, ICoreObjectIndexedByName
    {
        /// <summary>
        /// The name of the document with indexes appended. For example: PatientName [123]
        /// </summary>
        string DecoratedName { get; }

        string NameLocalized { get; }
        long IconID { get; }
        IDocumentType DocumentType { get; }
        System.DateTime DocumentDate { get; }
        System.DateTime DateStored { get; }
        long BatchID { get; }
        /// <summary>
        /// LatestRevisionID, MaximumRevisionID and HighestVersion are separate values. Do not
        /// assume any two of them are equal.
        /// </summary>
        long LatestRevisionID { get; }
        /// <summary>
        /// May differ from LatestRevision when the user is not allowed to see the newest revision.
        /// </summary>
        IRevision LatestAllowedRevision { get; }
        long UserID { get; }
        bool IsDeleted { get; }
        long MaximumRevisionID { get; }
        DocumentStatus Status { get; }

        /// <summary>
        /// Auto-display keywords are keywords that the Software displays automatically.
        /// </summary>
        System.Collections.Generic.IEnumerable<Meldanix.Keywords.IKeyword> AutoDisplayKeywords { get; }
        bool IsCoreDocument { get; }
        long DocumentTypeRevisionID { get; }
        long HighestVersion { get; }
        ICoreObjectList<INote> Notes { get; }
        IFileType DefaultFileType { get; }
        IRendition DefaultRenditionOfLatestRevision { get; }
        IRevision LatestRevision { get; }
        ICoreObjectList<IRevision> Revisions { get; }

        /// <summary>
        /// A collection of keywords, selected by the repository administrator, that determines how to display the document in the client application.
        /// </summary>
        System.Collections.Generic.IEnumerable<IDocumentDisplayItem> DisplayItems { get; }

        /// <summary>
        /// Saves the keywords and document system properties to the database.
        /// </summary>
        bool StoreKeywords(IDocumentStorageKeywordProperties properties);

        /// <summary>
        /// Marks the document and all of its versions as deleted.
        /// </summary>
        void Delete();

        /// <summary>
        /// Both lock families are passed in, and the result reflects the kinds that are asked for.
        /// </summary>
        bool IsLocked(LockTypes lockType, DocLockLockTypes doclockTypes);

        /// <summary>
        /// Locks the document while work is done on it.
        /// 
        /// This call should always be followed by a call to Unlock().
        /// </summary>
        void Lock(LockTypes lockTypes);

        /// <summary>
        /// Non-throwing form of Lock. When it returns false, documentLockStatus tells who holds the
        /// lock and what kind it is.
        /// </summary>
        bool TryLock(LockTypes lockTypes, out IDocumentLockStatus documentLockStatus);

        void Unlock(LockTypes lockTypes);

        /// <summary>
        /// Non-throwing form of Unlock. Use it in cleanup paths so an unlock failure does not hide
        /// the first exception.
        /// </summary>
        bool TryUnlock(LockTypes lockTypes);

        /// <summary>
        /// Returns TRUE if the document is destroyed by document retention.
        /// </summary>
        bool HasRetentionExpired();

        /// <summary>
        /// Refreshes the document with the latest data from the database.
        /// </summary>
        void RefreshKeywords();
        /// <summary>
        /// Both note methods return an IDocument. Use the returned instance, because the object
        /// called may not reflect the change.
        /// </summary>
        IDocument RemoveNote(INote note);
        IDocument AddNote(INote note);
    }

    public interface IDocumentPage
    {
        PageFlip Flip { get; }
        PageRotation Rotation { get; }
        /// <summary>
        /// Page number within the rendition.
        /// </summary>
        long Page { get; }
        bool IsBlank { get; }
        long VerticalDPI { get; }
        long HorizontalDPI { get; }
        string FileExtension { get; }
        string Extension { get; }
        /// <summary>
        /// Uses the DisplayType codes, which are not the FileTypes codes even where the names
        /// match.
        /// </summary>
        DisplayType DisplayTypeID { get; }
        string RelativePath { get; }
        long DiskgroupID { get; }
        long LogicalPlatterID { get; }
        long FileTypeID { get; }
        long ImageType { get; }
    }

    public interface IDocumentProvider
    {
        IDocument FromID(long id);
        /// <summary>
        /// Fetches a batch of documents by ID in one call, instead of calling FromID for each.
        /// </summary>
        System.Collections.Generic.IEnumerable<IDocument> GetDocumentCollection(System.Collections.Generic.IEnumerable<long> ids);
    }
    
    public interface IDocumentService
    {
        IDocument GetDocument(long documentID);
        void DeleteDocument(long documentID);
        IRevision GetRevision(long documentID, long revisionID);
        long GetRevisionCount(long documentID);
        IRendition GetRendition(long documentID, long revisionID, long renditionID);
    }
    
    public interface IPropertyContainer
    {
        /// <summary>
        /// Indexer keyed by object. Keys are matched by their own equality, so use the same key
        /// type for get and set.
        /// </summary>
        object this[object key] { get; set; }
    }
    
    public interface IDocumentStorageDocumentProperties
    {
        IDocumentType DocumentType { get; set; }
        IDocument Document { get; set; }
        string Comment { get; set; }
    }
    
    public interface IDocumentStorageKeywordProperties
    {
        /// <summary>
        /// These two flags control how StoreKeywords treats the keyword values it is given.
        /// </summary>
        bool ProcessKeywords { get; set; }
        bool DeleteInvalidKeywords { get; set; }
    }

    public interface IDocumentStorageSystemProperties
    {
        IFileType FileType { get; set; }
        long XMLFormatID { get; set; }
        bool AllowLogging { get; set; }
    }
    
    /// <summary>
    /// Owns Stream, so dispose it to release the content.
    /// </summary>
    public interface IDocumentContent : System.IDisposable
    {
        long RevisionID { get; }
        long RenditionID { get; }
        long PageCount { get; }
        string MimeType { get; }
        System.IO.Stream Stream { get; }
        System.Text.Encoding Encoding { get; }
    }
    
    public interface IDocumentType : ICoreObject, Meldanix.Keywords.IKeywordTypeContainer, ICoreObjectIndexed, ICoreObjectIndexedById, ICoreObjectIndexedByName, INameLocalized
    {
        long IconID { get; }
        string AutoNameString { get; }
        long AutofillKeysetID { get; }
        long DocumentTypeGroupID { get; }
        bool AutoExpandMIKG { get; }
        long KeysetID { get; }
        bool IsRenditionable { get; }
        bool IsRevisable { get; }
        long FileTypeID { get; }
        IDocumentTypeOptions Options { get; }
        long UIFlags { get; }
        long RawRevisionFlags { get; }

        /// <summary>
        /// A collection of image mask entries, which describe regions and colors to mask or brighten for certain users or groups, while viewed in the client.
        /// </summary>
        ICoreObjectList<IImageMask> ImageMasks { get; }
        
        /// <summary>
        /// Whether the session's user or groups fall under this type's image masks.
        /// </summary>
        bool DoIApplyImageMasks(ISession session);

        /// <summary>
        /// The file storage location ID for the disk group assigned to the document type.
        /// </summary>
        long DiskgroupID { get; }

        /// <summary>
        /// The Name of the document date field, if the document type has a date. If the document type has no date, null is returned.
        /// </summary>
        string DocumentDateDisplayName { get; }

        /// <summary>
        /// Hides the inherited INameLocalized member.
        /// </summary>
        new string NameLocalized { get; }
    }

    public interface IDocumentTypeGroup : ICoreObject, ICoreObjectIndexed, ICoreObjectIndexedById, ICoreObjectIndexedByName, INameLocalized
    {
        new string NameLocalized { get; }
    }
    
    /// <summary>
    /// Applications should not implement their own providers of this interface, but use instances of this interface that already exist in Library.
    /// </summary>
    public interface IDocumentTypeGroupProvider
    {

        /// <summary>
        /// Gets the document type groups that are selectable for the current user, restricted by the session's login credentials.
        /// </summary>
        System.Collections.Generic.IEnumerable<IDocumentTypeGroup> DocumentTypeGroups { get; }

        /// <summary>
        /// Gets all the document type groups that the current user has permission to see.
        /// </summary>
        System.Collections.Generic.IEnumerable<IDocumentTypeGroup> GetAllDocumentTypeGroups();

        /// <summary>
        /// Finds the document type group for a given name.
        /// </summary>
        IDocumentTypeGroup Find(string name);

        /// <summary>
        /// Finds the document type group for a given ID.
        /// </summary>
        IDocumentTypeGroup Find(long ID);

        /// <summary>
        /// Gets all document types in a document type group that the session user has permission to see.
        /// </summary>
        System.Collections.Generic.IEnumerable<IDocumentType> GetDocumentTypes(IDocumentTypeGroup documentTypeGroup);
    }
    
    /// <summary>
    /// Defines the settings and behaviors for client imaging mode for a given document type.
    /// </summary>
    public interface IDocumentTypeOptions
    {
        /// <summary>
        /// Each flag is one setting of the type's imaging behaviour, read-only through this
        /// interface.
        /// </summary>
        bool AllowMarkups { get; }
        bool AllowRedactBitmaps { get; }
        bool CreateNewDocument { get; }
        bool ReadOnly { get; }
        bool AssumeNewRevision { get; }
        bool AllowPersistentCheckout { get; }
        bool EnableScriptsOnDocumentType { get; }
        bool DisplayDocumentLockMessage { get; }
        bool Revisable { get; }
        bool DisableComments { get; }
        bool ForceComment { get; }
        bool SaveFirstRevisionNoComment { get; }
        bool AllowVersioning { get; }
        bool AllowAppendingPages { get; }
    }
    
    /// <summary>
    /// Applications should not implement their own providers of this interface, but use instances of this interface that already exist in the Library.
    /// </summary>
    public interface IDocumentTypeProvider
    {

        /// <summary>
        /// Gets the document types that are selectable for the current user, restricted by the current session's login credentials.
        /// </summary>
        System.Collections.Generic.IEnumerable<IDocumentType> DocumentTypes { get; }
        System.Collections.Generic.IEnumerable<IDocumentType> GetAllDocumentTypes();
        IDocumentType Find(long ID);
        IDocumentType Find(string name);
        /// <summary>
        /// Lets a caller get the icon from a type ID alone.
        /// </summary>
        long GetIconIDForDocumentTypeID(long id);
    }
    
    /// <summary>
    /// An envelope for holding text and annotation information used in content redaction.
    /// </summary>
    public interface IEnvelope
    {
        long ID { get; }
        string Name { get; }
        long CreatedUserID { get; }
        EnvelopePermissions Permissions { get; }
    }

    public interface IEnvelopeUser
    {
        long UserID { get; }
        EnvelopePermissions Permissions { get; }
    }

    /// <summary>
    /// Add and Delete are single bits, and FullControl is 7, the OR of bits 1, 2 and 4. View is 0,
    /// so it has no bit of its own and cannot be tested with a bitwise AND. NoShare is -1, which
    /// has every bit set, so bit tests give the wrong answer for it; compare it directly.
    /// </summary>
    public enum EnvelopePermissions
    {
        View = 0,
        Add = 2,
        Delete = 4,
        FullControl = 7,
        NoShare = -1,
        Total = 8,
    }
    
    /// <summary>
    /// Flags: combine with OR. For example, ThrowException | LogError is 3, which logs and then
    /// throws.
    /// </summary>
    [System.Flags()]
    public  enum FailureOptions : long
    {
        None = 0,
        ThrowException = 1,
        // The post data parser's name: a parse failure is thrown to the user.
        ThrowVisibleException = ThrowException,
        LogError = 2,
        // Neither throws nor logs: the caller reports the failure by its return value.
        NoException = None,
        TreatReadOnly = 4,
        DoNotLog = None,
        Exception = ThrowException,
        ExceptionIfInvalid = ThrowException,
        RaiseExceptions = ThrowException,
        Log = LogError,
        LogAndReturnError = LogError,
        LogException = LogError,
        LogWarning = LogError,
        Logging = LogError,
        Return = None,
        ReturnFalse = None,
        ReturnNull = None,
        ReturnFailure = None,
        SilentlyIgnoreFailure = None,
        // Document composition's name: a value that does not parse is not thrown, and the new
        // keyword keeps its default (empty) value.
        StoreDefaultOnCastError = None,
        IgnoreFailures = None,
        Strict = ThrowException,
        Throw = ThrowException,
        ThrowError = ThrowException,
        ThrowIfParseFalse = ThrowException,
        ThrowOnFailure = ThrowException,
        Throwing = ThrowException,
        WriteToLog = LogError,
        // The workflow core's names: a failure flagged by the return value, not thrown.
        Flag = None,
        AbortAndReturnFalse = None,
        // The Unity serializer's name when it rebuilds a keyword from a display value: a value
        // that does not parse leaves the keyword empty instead of throwing.
        Normalize = None,
        // The Unity keyword check's name: a bad value gives false, not an exception.
        ReturnNullOnFailure = None,
    }
    
    public interface IFileType
    {
        long ID { get; }
        /// <summary>
        /// Typed as FileTypes. Although many names match DisplayType, the numbers differ (for
        /// example XML is 32 here and 33 there), so never cast between the two enums.
        /// </summary>
        FileTypes FileTypeID { get; }
        DisplayType DisplayType { get; }
        string MIMEType { get; }
        string NameLocalized { get; }
        bool UseExternalViewer { get; }
        string CommandLine { get; }
        string Extension { get; }
        string Name { get; }
        /// <summary>
        /// The result depends on the data source name that is passed in.
        /// </summary>
        string GetMimeTypeExtension(string dataSourceName);
    }

    public interface IFileTypeProvider
    {
        IFileType Find(long id);
        IFileType Find(FileTypes id);
        System.Collections.Generic.IEnumerable<IFileType> GetFileTypes();
        IFileType Find(string fileTypeName);
    }

    /// <summary>
    /// File type codes listed out of numeric order. Several codes differ from the DisplayType codes
    /// with the same name (PclFullSize, DICOMStudy, XDP, Midmark and others), so convert by name,
    /// not by value.
    /// </summary>
    public enum FileTypes : long
    {
        /// <summary>
        /// Reserved codes that keep these numbers from being reused.
        /// </summary>
        RESERVED_01 = 7,
        RESERVED_02 = 8,
        RESERVED_03 = 9,
        EmtexAFPMetacode = 11,
        MsWord = 12,
        MsExcel = 13,
        MsPowerPoint = 14,
        Rtf = 15,
        AVIMovie = 18,
        QTMovie = 19,
        WAVAudio = 20,
        RESERVED_04 = 22,
        XML = 32,
        MsOutlook = 35,
        ThumbnailImage = 47,
        FormDoc = 49,
        FormDocTemplate = 50,
        UnityFormHtml = 57,
        UnityFormImage = 58,
        NormalizedImage = 67,
        DestroyedByRecordsManagement = -2,
        NoVersions = -1,
        Undefined = 0,
        Text = 1,
        Image = 2,
        KeyView = 3,
        Executable = 4,
        Database = 5,
        Monarch = 6,
        HPPcl = 10,
        Pdf = 16,
        HTML = 17,
        // The configuration repository's (017) name for the HTML file type of its templates.
        HTM = HTML,
        PCLFilter = 21,
        HitHighlights = 23,
        ElectronicForm = 24,
        ApproveITElectronicSignature = 25,
        VirtualElectronicForm = 27,
        DynamicDocument = 28,
        AFP = 29,
        PclDictionary = 30,
        DJDE = 31,
        PclFullSize = 33,
        Verity = 34,
        PclSelfContain = 36,
        PclOld = 37,
        PdfTemplate = 38,
        PhysicalRecord = 39,
        LotusNotes = 40,
        InternalXML = 41,
        PendingVerity = 42,
        HTMLUnicode = 43,
        SpicerDocument = 44,
        HPPcl2 = 46,
        HL7WaveForm = 48,
        DICOMStudy = 51,
        XDP = 52,
        Midmark = 53,
        MeditechArchiveReport = 54,
        EngineeringDrawing = 55,
        MidmarkStressSDC = 56,
        ImageRenderedPdf = 59,
        ZippedHtmlArchive = 60,
        HitHighlightedImage = 61,
        RawText = 62,
        EML = 63,
        VNADICOMStudy = 64,
        MediaStream = 65,
        ClassificationConfig = 66,
        GeolocationMapState = 68,
        CADDocument = 69,
        ZipCompressionArchive = 70,
        ConfigurationPackage = 71,
        SolutionPackage = 72,
        PlaceholderFile = 74,
        ADF = 75,
        ARD_PANEL = 76,
        ARD_SHEET = 77,
        ASCII = 78,
        AUTOCAD = 79,
        AUTOCADDXF = 80,
        AnnotationAPI = 81,
        Assoc = 82,
        Audio = 83,
        BDE_ADOBE = 84,
        BDE_EXCEL = 85,
        BDE_POWERPOINT = 86,
        BDE_RTF = 87,
        BDE_WORD = 88,
        COREDOC = 89,
        COREDOCTOUCH = 90,
        DCAIOCAAFP = 91,
        DEFAULT_ATTACHMENTICON = 92,
        Default = 93,
        DocSnippet = 94,
        EMAIL = 95,
        EVaultEForm = 96,
        FTS_HTML = 97,
        FTS_TEXT = 98,
        FT_TEXT = 99,
        FullText = 100,
        GenericImage = 101,
        HTMLInput = 102,
        IMAGE_OVERLAY = 103,
        JOBSTATUSREPORT = 104,
        LINEPRINT = 105,
        Lf = 106,
        LfUnicode = 107,
        MEDIALINK = 108,
        MEDIA_STREAMING = 109,
        MICROSOFTONENOTE = 110,
        MICROSOFTPROJECT = 111,
        MICROSOFTVISIO = 112,
        MODCAIMAGEWITHOVERLAY = 113,
        MSProject = 114,
        MSVisio = 115,
        MS_WORD_MHTML = 116,
        Mobile = 117,
        Multipage = 118,
        MultipageHighlight = 119,
        MultipageOnline = 120,
        MultipageSecure = 121,
        MultipageSecureHighlight = 122,
        MultipageTiff = 123,
        OFFICE_AND_TXT = 124,
        OTHAFPOVERLAY = 125,
        OTHER_AFP = 126,
        OUTLOOK_EMAIL_MHT = 127,
        OfficeOpenXMLDocument = 128,
        PCL_OVERLAY = 129,
        PCL_XL = 130,
        PDF_A = 131,
        PDF_PdfImport = 132,
        PNG = 133,
        Portable = 134,
        PowerPoint0012_Password_Protected_Encryption = 135,
        PowerPoint0097_Improved_Security = 136,
        PowerPoint9597_MinorVersion_sldclrId = 137,
        PrimForm = 138,
        RAD = 139,
        RDZ = 140,
        REPORTS = 141,
        REPORT_EXPERT = 142,
        REPORT_EXPERT_HTML = 143,
        RTD = 144,
        STREAMREPORT = 145,
        ShapeView = 146,
        SmallPDF = 147,
        Text_MultiPage = 148,
        Thumbnail = 149,
        Thumbnail_Text = 150,
        Thumbnail_UTF16_BigEndian = 151,
        Thumbnail_UTF16_LittleEndian = 152,
        UTF16_BigEndian = 153,
        UTF16_LittleEndian = 154,
        VECTORDRAWING = 155,
        VIDEO = 156,
        VRS = 157,
        Video = 158,
        WEB2 = 159,
        WEB_ARCHIVE = 160,
        WINZIP = 161,
        WORD_PDF = 162,
        WebArchive = 163,
        XCELLON = 164,
        XML_KEYWORD_RECORD_COLLECTION = 165,
        XRDX = 166,
        XdpOnlyFile = 167,
        XmlFormsV5 = 168,
        HighlightTextFormat = 169,
        SingleImageRenderedPDF = 170,
        ReadOnlyHtml = 171,
        OB8x11FormsWebOBAL = 172,
        OBApprv1Web = 173,
        JPGXY = 174,
        HL7 = 175,
        PCL = 176,
        Email = 177,
        AVI = AVIMovie,
        Adobepdf = Pdf,
        EXCEL = MsExcel,
        Excel = MsExcel,
        FILETYPE_PDF = Pdf,
        HPPCL = HPPcl,
        IMAGE = Image,
        INVALID = Undefined,
        JPEG = Image,
        JPG = Image,
        MSExcelSpreadsheet = MsExcel,
        MSOutlook = MsOutlook,
        Outlook = MsOutlook,
        Visio = MSVisio,
        ImageFile = Image,
        ImageOnBaseDefault = Image,
        MSPowerPoint = MsPowerPoint,
        MSWordDocument = MsWord,
        MicrosoftExcel = MsExcel,
        MicrosoftPowerPoint = MsPowerPoint,
        MicrosoftWord = MsWord,
        None = Undefined,
        PDF = Pdf,
        POWERPOINT = MsPowerPoint,
        PhysicalRecordLocator = PhysicalRecord,
        Powerpoint = MsPowerPoint,
        PowerPoint = MsPowerPoint,
        QUICKTIME = QTMovie,
        RTF = Rtf,
        RichTextFormat = Rtf,
        TEXT = Text,
        TIF = Image,
        TIFF = Image,
        Tiff = Image,
        WAV = WAVAudio,
        WORD = MsWord,
        Word = MsWord,
        MICROSOFTWORD = MsWord,
        MICROSOFTEXCEL = MsExcel,
        MICROSOFTPOWERPOINT = MsPowerPoint,
        RICHTEXT = Rtf,
        HTML_FILE_HTMLFILE = HTML,
        PDF_FILE_PDFFILE = Pdf,
        ExcelFile = MsExcel,
        CAD = CADDocument,
        FOCUS = 178,
        DXL = 179,
        RawPdfFax = 180,
        CreateSpreadsheetFile = 181,
        HYPERMETAFILE = 182,
        // The native Office files the document module can convert, the stored Outlook e-mail, and
        // the native file a WOPI test file is stored as.
        OriginalExcelFile = MsExcel,
        OriginalWordFile = MsWord,
        Outlook_Email = MsOutlook,
        NativeExternalFile = Executable,
        // The image viewer module converts SVG files for display; no source gives its number.
        Svg = 183,
        // The full-text server's names: the Office files whose page count needs the OLE count, and
        // the image-rendered PDF.
        XLS = MsExcel,
        PPT = MsPowerPoint,
        PDFImage = ImageRenderedPdf,
        // Word files: the briefcase counts these as Office documents, agenda/minutes publishes
        // Word 2007 (Open XML) files; no source gives the numbers of the new ones.
        Doc = MsWord,
        DocX = 184,
        DocTemplate = 185,
        DocxTemplate = 186,
        Word2007 = DocX,
        Word2007Open = DocX,
        // The purge document task's names for the Office file types it may purge.
        DisplayString_AppWordDocument = MsWord,
        DisplayString_AppExcelWorkbook = MsExcel,
        DisplayString_AppPowerPointPresentation = MsPowerPoint,
        DisplayString_AppWorksWordDocument = DocX,
        // The page image cache's 400 dpi JPG file type, which the Unity API leaves out of its file
        // type list; no source gives its number.
        JPGPageImageCached400 = 187,
        // The file type WorkView stores an eForm made from an object as (an electronic form).
        WebForms = ElectronicForm,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        CrformExtensionID = 189,
        UnityForm = 194,
        UnstructuredFileType = 195,
        // The workflow tasks' names of file types above.
        AdobePdf = Pdf,
        Html = HTML,
        MessageEMail = EMAIL,
        OutlookMessageFile = MsOutlook,
        PlainText = Text,
        // The canvas viewer's names: a multi-page bitmap and the TIFF image it is viewed as, a
        // PowerPoint file, and the PDF kinds the thumbnail viewer tells apart (an image-only PDF
        // is the image-rendered one); no source gives the numbers of the others, so they take
        // unused ones from the top of the range.
        BitmapMultiPage = Multipage,
        BitmapTIFF = Image,
        OfficePowerPointDoc = MsPowerPoint,
        PDFImageOnly = ImageRenderedPdf,
        PDFFlattened = 996,
        PDFSearchable = 997,
        PDFSigned = 998,
        PDFAnnotated = 999,
        // The document separation module's names of the Office files it asks the page count of
        // (word processor, spreadsheet, presentation) and of the XPS kinds it leaves out; no source
        // gives the numbers of the XPS ones, so they take unused ones below the PDF kinds.
        WordProcessor = MsWord,
        Spreadsheet = MsExcel,
        Presentation = MsPowerPoint,
        Xps = 994,
        Oxps = 995,
        // Agenda/minutes: the Word (Open XML) versions it converts, the PDF/A it publishes, the
        // unset type of a supporting document not yet generated, and the file type of a generated
        // supporting document, which is filled from a Word (Open XML) template.
        Word2010 = DocX,
        Word2013 = DocX,
        Word2016 = DocX,
        PDFA = PDF_A,
        Unknown = Undefined,
        applications_agendaminutes = DocX,
        // The medical records deficiency pop's kinds of clinical file: the text extracted from a
        // C-CDA or an HL7 message, and the EMS post-event file it leaves out; no source gives
        // their numbers, so they take unused ones below the canvas viewer's.
        ExtractedCCDA = 993,
        ExtractedHL7 = 991,
        EMSPostEvent = 990,
        // The snapshot file type the Epic deficiency view leaves out; no source gives its number.
        Snapshot = 992,
        // The e-forms service's HTML fragment file type; no source gives its number.
        OTHTMLFragment = 989,
        // Document composition's names for the renditions it files and the E-Forms it finds.
        DOCX2007 = MsWord,
        G4_TIF = Image,
        DownloadHtml = HTML,
        // The Canvas signature manager's name for the PDF rendition a signed document is stored as.
        PDFRendition = Pdf,
        // The briefcase's file types: form post data, group files, the journal log and its own
        // forms. No source gives their numbers, so they take free ones below OTHTMLFragment.
        FileTypeLegacyIncluded_ASCII_PostDataString = 988,
        FileTypeReplacementPost_XWWWFormUrl = 987,
        GroupFile = 986,
        OBGroupFile = 985,
        JournalLog = 984,
        BriefcaseForm = 983,
        SandboxWithTheme = 982,
        UnityForms = UnityForm,
        // The Canvas document service's name for an Excel file, and the system's own files it
        // leaves out of a document's revision list; no source gives the latter's numbers.
        NativeMSExcel = MsExcel,
        SystemDB = 981,
        SystemStore = 980,
        SystemStoreTemp = 979,
        TransFile = 978,
        // The ROI packet task's CAR image file type, converted to PDF like TIFF; no source gives its
        // number, so it takes the free one below TransFile.
        CAR = 977,
        // The Canvas full-text results' names of the renditions left out of revision lists (text,
        // XML, the XDC document and the medical records server data); no source gives the numbers
        // of the last two, so they take the free ones below CAR.
        Txt = Text,
        xml = XML,
        xdcdoc = 976,
        MDServerData = 975,
        // The Canvas viewer's names: the DICOM studies, the text report its ModifyTextReports
        // privilege edits, the Office files under their extensions, the RTF and HTML kinds it can
        // search, and the image-rendered PDF of an audit trail (it is viewed as an image and takes
        // no markups). No source gives the numbers of the others, so they take the free ones below.
        DICOM = DICOMStudy,
        VNADICOM = VNADICOMStudy,
        TextReport = Text,
        Ppt = MsPowerPoint,
        Xls = MsExcel,
        Docx = DocX,
        RtfFrmtd = Rtf,
        HTMLFamily = HTMLUnicode,
        DocumentAuditTrail = ImageRenderedPdf,
        PdfPortableDocumentFormat = Pdf,
        MIMEHTML = 974,
        Xlsx = 973,
        Pptx = 972,
        Pub = 971,
        MPEG = 970,
        AuditReport = 969,
        // The Canvas upload service's name for a loose image file, which it saves redactions on
        // as on an image.
        LooseImage = Image,
        WordRtf = 968,
        // The signature pad administration leaves out document types of e-mail attachments; no
        // source gives the number, so it takes the high end of a free gap.
        EmailAttachment = 193,
    }

    /// <summary>
    /// Defines the capabilities of the IKeysetProvider. 
    /// </summary>
    public interface IKeysetProvider
    {
        /// <summary>
        /// Returns a collection of keysets.
        /// </summary>
        System.Collections.Generic.IEnumerable<IKeyset> GetKeysetsForUser();

        System.Collections.Generic.IEnumerable<IKeyset> GetKeysetsForDataSource();

        /// <summary>
        /// Returns a keyset for the matching Id.
        /// </summary>
        IKeyset Find(long keysetId);

        /// <summary>
        /// Returns a keyset for a matching name.
        /// </summary>
        IKeyset Find(string keysetName);
    }
    
    /// <summary>
    /// Data structure that specifies a note's text, display location, and display size.
    /// </summary>
    public interface INote : ICoreObjectIndexed, ICoreObjectIndexedById, ICoreObjectIndexedByName, INameLocalized
    {

        /// <summary>
        /// The unique identifier for a note.
        /// </summary>
        long ID { get; }
        /// <summary>
        /// Identifies the document the note belongs to. Stapled and OtherStaple IDs link it to
        /// another document.
        /// </summary>
        long DocumentID { get; }

        /// <summary>
        /// Zero indicates that it applies to the entire document. 1-N indicate what page the note is overlaid on.
        /// </summary>
        long Page { get; set; }
        long UserID { get; }
        long StapledDocumentID { get; }
        long OtherStapleID { get; }

        /// <summary>
        /// Text content of the note.
        /// </summary>
        string Text { get; set; }
        new string NameLocalized { get; }
        INoteType NoteType { get; }
        NoteDisplayFlags NoteFlags { get; }
        string DisplayName { get; }
        System.DateTime CreationDateTime { get; }
        bool DisplayOnAllPages { get; }
        bool AlwaysPrint { get; }
        bool AlwaysPrintIconOnly { get; }
        bool NeverPrint { get; }
        bool DisplayOnAllRevisions { get; }
        /// <summary>
        /// Checks whether the caller holds the given privilege for this note's type.
        /// </summary>
        bool CanI(NoteTypePrivilege privilegeWanted);
        long DocumentRevisionID { get; set; }
        /// <summary>
        /// Position and size are long coordinates, read back through out parameters.
        /// </summary>
        void SetPosition(long X, long Y);
        void SetSize(long width, long height);
        void GetPosition(out long X, out long Y);
        void GetSize(out long width, out long height);
    }
    
    /// <summary>
    /// A repository administrator configures the appearance and behavior of notes. For example, repository users see the appearance of the note, controlled by Note Name, Icon, Font Color, and Highlight Color, in the client application.
    /// </summary>
    public interface INoteType : ICoreObjectIndexed, ICoreObjectIndexedById, ICoreObjectIndexedByName
    {

        /// <summary>
        /// Unique identifier of the note type.
        /// </summary>
        long ID { get; }

        /// <summary>
        /// The localized name of the note type.
        /// </summary>
        string NameLocalized { get; }

        /// <summary>
        /// Icon ID used to display notes of this type.
        /// </summary>
        long IconID { get; }

        /// <summary>
        /// Reflects the font used for a note of this type.
        /// </summary>
        long FontID { get; }

        /// <summary>
        /// This note type is either a note or redaction.
        /// </summary>
        NoteTypeFlavor NoteFlavor { get; }

        /// <summary>
        /// This note type defines the display style, solid note vs. iconized.
        /// </summary>
        NoteTypeDisplayFlag NoteTypeDisplayFlag { get; }

        /// <summary>
        /// If the display style is solid, the note color is used to determine how the note box is displayed.
        /// </summary>
        long NoteColor { get; }

        /// <summary>
        /// The friendly name of the notetype.
        /// </summary>
        new string Name { get; }
        /// <summary>
        /// When checkPrivilege is true, the session's rights are checked before the note is
        /// created.
        /// </summary>
        INote CreateNote(ISession session, bool checkPrivilege);
    }
    
    /// <summary>
    /// Describes an overlay added to a document to add markup information only visible in client imaging mode.
    /// </summary>
    public interface IOverlayItem
    {
        long LeftMarginView { get; }
        long TopMarginView { get; }
    }
    
    /// <summary>
    /// Contains the data for a page of a document or revision.
    /// </summary>
    public interface IPageData : System.IDisposable
    {
        System.IO.Stream Stream { get; }
        /// <summary>
        /// The underscore names group these values under the page's general properties.
        /// </summary>
        long GeneralProperties_PageLineOffset { get; }
        
        string GeneralProperties_Extension { get; }
    }
    
    public interface IPageRangeSet
    {
        /// <summary>
        /// Expands the range set into a list of single page numbers, so a wide range gives a large
        /// list.
        /// </summary>
        System.Collections.Generic.List<long> ToPageList();
    }
    
    /// <summary>
    /// A permission to perform a configurable task.
    /// </summary>
    public interface IPermission
    {
        bool Value { get; }
    }
    
    /// <summary>
    /// Applications should not implement their own providers of this interface but use the version that already exists in the library.
    /// </summary>
    public interface IPermissionProvider
    {
        bool HasPermission(ConfigurationRight configurationRight);
        bool HasPermission(ClientPrivilege clientPrivilege);
    }
    
    public interface IPrivilegeProvider
    {
        /// <summary>
        /// Document privilege checks can be made by type or by a single document ID.
        /// </summary>
        bool HasPrivilegeForDocumentType(long documentTypeID, DocumentPrivilege documentPrivilege);
        bool HasPrivilegeForDocument(long documentId, DocumentPrivilege documentPrivilege);
        
        bool CanAccessRestrictedKeywords(Meldanix.Keywords.IKeywordTypeContainer keywordTypeContainer);

        /// <summary>
        /// Returns whether the user has an role that is marked "Can Access Encrypted Keywords."
        /// </summary>
        bool CanAccessEncryptedKeywords();
    }
    
    /// <summary>
    /// A predefined query (query definition and associated folder/search keywords or revision keywords).
    /// </summary>
    public interface ICustomQuery : ICoreObjectIndexed, ICoreObjectIndexedById, ICoreObjectIndexedByName
    {

        /// <summary>
        /// Indicates whether or not the custom query retrieves folders instead of documents. Because a workflow item is a folder, this property is also used to determine whether or not the custom query retrieves workflow items.
        /// </summary>
        bool FolderFilter { get; }

        /// <summary>
        /// The query instructions. This is a simple XML structure that defines the document or folder type groups and document or folder types that this object operates on. Do not access this property, instead always use GetDocumentTypeGroups(), GetDocumentTypes(), GetFolderTypes(), and/or GetKeywordTypes() to access the same information.
        /// </summary>
        string Instructions { get; }

        /// <summary>
        /// The localized name for this object.
        /// </summary>
        new string NameLocalized { get; }
        /// <summary>
        /// WorkflowFilterOnly and FolderFilter work together with Type to decide what the query
        /// returns.
        /// </summary>
        CustomQueryType Type { get; }

        /// <summary>
        /// Indicates whether or not the custom query allows you to work with documents or folders in a workflow. If WorkflowFilterOnly and FolderFilter are both false, then the query is of type Document.
        /// </summary>
        bool WorkflowFilterOnly { get; }
        System.Collections.Generic.IEnumerable<IDocumentTypeGroup> GetDocumentTypeGroups();
        System.Collections.Generic.IEnumerable<IDocumentType> GetDocumentTypes();
        System.Collections.Generic.IEnumerable<IDocumentType> GetDocumentTypes(ISession session);
        System.Collections.Generic.IEnumerable<IFolderType> GetFolderTypes();
        System.Collections.Generic.IEnumerable<IFolderType> GetFolderTypes(ISession session);
        System.Collections.Generic.IEnumerable<Meldanix.Keywords.IKeywordType> GetKeywordTypes();
    }
    
    public interface IKeysetValue
    {
        Meldanix.Keywords.IKeywordType KeywordType { get; }
        /// <summary>
        /// Set when a value changes so that only changed values are written.
        /// </summary>
        bool IsDirty { get; set; }
        bool IsBlank { get; }
        void CopyValueFromKeyword(Meldanix.Keywords.IKeyword keyword);
        bool CopyValueToKeyword(Meldanix.Keywords.IKeyword keyword);
        /// <summary>
        /// Comparison result as a long, in the manner of CompareTo: 0 means equal.
        /// </summary>
        long CompareToKeyword(Meldanix.Keywords.IKeyword keyword);
        /// <summary>
        /// When blankIfSecurityMasked is true, a value the user may not see comes back blank
        /// instead of being exposed.
        /// </summary>
        Meldanix.Keywords.IKeyword CreateKeyword(bool blankIfSecurityMasked);
        string GetLocalizedString();
        /// <summary>
        /// The requested T must match the keyword's data type.
        /// </summary>
        T GetValue<T>();
    }
    
    public interface ILicenseProvider
    {
        bool IsProductLicenseAccessible(long productType);
        /// <summary>
        /// Consumes a client licence that was deferred earlier. Call it once, when the licence is
        /// actually needed.
        /// </summary>
        void ConsumeDeferredClientLicense();

        /// <summary>
        /// Returns TRUE if the datasource is licensed for Mirorio Homecare Integration.
        /// </summary>
        bool IsLicensedForMirorioHomecareIntegration { get; }
    }
    
    public interface IDocumentLockStatus
    {        
        DocumentLock Status { get; }
        IUserInfo UserWithLock { get; }
    }

    /// <summary>
    /// DocumentLockObtained is 0 and means success. Every other value names the kind of lock that
    /// blocked the request.
    /// </summary>
    public enum DocumentLock : long
    {
        DocumentLockObtained = 0,
        DocLockLock = 1,
        DocCheckoutLock = 2,
        DocCheckoutLockSameSession = 3,
        PersistentLock = 4,
        ProcessLock = 5,
        AlreadyLocked = 6,
        CheckedOutFlagged = 7,
        Compound = 8,
        DocumentLockSameSession = 9,
        ExclusivelyLockedByCaller = 10,
        Is_Locked_By_A_Different_Session = 11,
        It_Or_A_Related_LockItem_Was_Locked = 12,
        LockObtained = 13,
        Locked = 14,
        LockedLocal = 15,
        LockedOnPage = 16,
        NotLocked = 17,
        Persistent = 18,
        SharedLockedByCaller = 19,
        Unlocked = 20,
        User = 21,
        Was_Locked = 22,
        Was_Locked_By_A_Different_Session = 23,
        CheckedOut = DocCheckoutLock,
        It_Was_Locked_By_A_DocCheckOut = DocCheckoutLock,
        It_was_locked_by_docLock = DocLockLock,
        LockedCheckedIn = DocLockLock,
        LockedCheckedOut = DocCheckoutLock,
        // The session asking for the lock already holds it.
        AlreadyLockedBySession = DocumentLockSameSession,
        // The document viewer's names: locked by another session, and a lock held for a Dvault
        // (the viewer treats it as acquired); no source gives the latter's number.
        LockedByAnother = Is_Locked_By_A_Different_Session,
        Dvault = 24,
        // The Unity API's lock results: obtained, already locked, checked out, locked by another
        // user, and any other failure (no source gives its number).
        Success = DocumentLockObtained,
        ErrorAlreadyLocked = AlreadyLocked,
        ErrorCheckedOut = DocCheckoutLock,
        ErrorUserLocked = Is_Locked_By_A_Different_Session,
        ErrorOther = 25,
        // The document save module's name for a lock this user obtained (and so releases), and
        // the batch service's status of a document already deleted; no source gives the latter's
        // number.
        LockedByUser = DocumentLockObtained,
        DeletedDocument = 99,
        // The Canvas E-Form service's name for a lock the session already holds.
        ExistingLock = DocumentLockSameSession,
        // The Canvas document service's names: a lock the session already holds, and a lock this
        // call itself obtained (and so releases).
        LockedByThisSession = DocumentLockSameSession,
        LockedByThisApplication = DocumentLockObtained,
        // The Canvas viewer's and upload service's names for a lock the session already holds.
        AlreadyLockedByUser = DocumentLockSameSession,
        LockedBySession = DocumentLockSameSession,
        // The Canvas keyword panel's name for the keyword lock the session already holds (as
        // FolderLockStatus.FolderLock.KeywordLock).
        KeywordLock = DocumentLockSameSession,
    }
    
    /// <summary>
    /// Flags: test each bit with a bitwise AND. There is no None member, so 0 means no reason.
    /// </summary>
    [System.Flags()]
    public  enum DocLockLockTypes : long
    {
        UnknownDocLock = 1,
        RecordsManagement = 2,
        ExternalClinicalDocument = 4,
        DestroyedByDocumentRetention = 8,
        ClinicalDocument = 16,
        DocumentRetention = 32,
        None = 0,
        Unknown = 64,
        All = 127,
        // The workflow core's names: the records management, external clinical document and
        // document retention locks; application, platform and read-only locks are kinds of their
        // own that no caller or data gives a bit for, so they take unused ones.
        Rm_Rm_Lock = RecordsManagement,
        Rm_ExternalClinicalDocument_Retention_Lock = ExternalClinicalDocument,
        Rm_EDoc_Lock = DocumentRetention,
        APPLICATIONS = 128,
        PLATFORM = 256,
        READONLYLOCK = 512,
    }

    /// <summary>
    /// Both a collection and its own enumerator, so enumerating it more than once may not start
    /// again. Dispose it after use.
    /// </summary>
    public interface IDocumentResults : System.Collections.Generic.IEnumerable<IDocument>, System.Collections.IEnumerable, System.Collections.Generic.IEnumerator<IDocument>, System.Collections.IEnumerator, System.IDisposable
    {
        IQueryDisplayItemList DisplayItems { get; }
    }
    
    public interface IQueryDisplayItem
    {
        bool Display { get; }
        
        bool Sort { get; }
        
        bool Group { get; }
        
        bool Filter { get; }
        
        long Index { get; }
        
        long ColumnWidth { get; }
        
        long DisplayIndex { get; }
        
        long SortIndex { get; }
        
        long GroupIndex { get; }
        
        long FilterIndex { get; }
        
        bool UseCustomHeading { get; }
        
        DisplayItemAttribute TokenValue { get; }
        
        DisplayItemOrder SortOrder { get; }
        
        string Heading { get; }
        
        Meldanix.Keywords.IKeywordType KeywordType { get; }
        
        string DisplayColumnType { get; }
    }
    
    /// <summary>
    /// Flags. AllPrivileges is 4503599618981887: 2 to the power 23 minus 1 (bits 0 to 22), plus bits 24
    /// to 31 (ViewLatestRevisionOnly, ProcessRetrieve, XReferenceRetrieve, DOC_PRIV_EXPORT,
    /// PurgeRevisionOfVersionDocument, VIEW_REDACTIONS, DocDeletePage,
    /// AccessAllRevisionsAndPages), plus bits 32 to 51 (HandlePage to ReportingDashboardDataSource,
    /// the document type privileges DocumentType and Document check). When a new privilege is added,
    /// AllPrivileges must be updated to include it.
    /// </summary>
    [System.Flags()]
    public  enum DocumentPrivilege : long
    {
        /// <summary>
        /// None is 0, so testing it with a bitwise AND is always false. Compare it for equality
        /// instead.
        /// </summary>
        None = 0,
        DocCreate = 1,
        DocView = 2,
        DocDelete = 4,
        DocModify = 8,
        DocRotate = 16,
        ReindexDocument = 32,
        PrintDocument = 64,
        MailDocument = 128,
        MailInternalDocument = 256,
        ViewRevisions = 512,
        CreateDeleteRevisions = 1024,
        ModifyKeywords = 2048,
        ViewKeywords = 4096,
        ViewVersions = 8192,
        CreateVersions = 16384,
        AccessRestrictedKeywords = 32768,
        CreateReference = 65536,
        DocumentHistory = 131072,
        DocDeleteUncommitted = 262144,
        ViewUnmaskedDocument = 524288,
        CopyToClipboard = 1048576,
        DocSeparate = 2097152,
        DocDeleteRendition = 4194304,
        SignWithSignaturePad = 8388608,
        /// <summary>
        /// The user sees only the latest revision of a document of the type.
        /// </summary>
        ViewLatestRevisionOnly = 16777216,
        ProcessRetrieve = 33554432,
        XReferenceRetrieve = 67108864,
        DOC_PRIV_EXPORT = 134217728,
        PurgeRevisionOfVersionDocument = 268435456,
        VIEW_REDACTIONS = 536870912,
        DocDeletePage = 1073741824,
        AccessAllRevisionsAndPages = 2147483648,
        HandlePage = 4294967296,
        GoldCopyDeleteDoc = 8589934592,
        ModifyFileType = 17179869184,
        ModifyPageSequence = 34359738368,
        Annotation = 68719476736,
        Note = 137438953472,
        Fax = 274877906944,
        Zip = 549755813888,
        Escape = 1099511627776,
        MediaStation = 2199023255552,
        ExportFormatted = 4398046511104,
        ExportExternal = 8796093022208,
        FileUpdate = 17592186044416,
        ForceNewVersion = 35184372088832,
        RedactionExempt = 70368744177664,
        OverrideImageMasking = 140737488355328,
        BypassHiddenKeywordsForDocument = 281474976710656,
        BypassSecurityGroup = 562949953421312,
        CanSearchMetadata = 1125899906842624,
        ReportingDashboardDataSource = 2251799813685248,
        ValidateDocumentType = 4503599627370496,
        AllPrivileges = 4503599618981887,

        // The names the core's callers use for the privileges above.
        NONE = None,
        AllFlags = AllPrivileges,
        Create = DocCreate,
        CREATE = DocCreate,
        Import = DocCreate,
        Store = DocCreate,
        StoreDocuments = DocCreate,
        View = DocView,
        VIEW = DocView,
        ViewDocument = DocView,
        ViewPermission = DocView,
        Retrieve = DocView,
        Read = DocView,
        ReadDocument = DocView,
        CanReadDocument = DocView,
        Delete = DocDelete,
        DELETE = DocDelete,
        DeleteDoc = DocDelete,
        DeleteDocument = DocDelete,
        CanDelete = DocDelete,
        SystemDelete = DocDelete,
        Modify = DocModify,
        MODIFY = DocModify,
        Edit = DocModify,
        EditDocument = DocModify,
        EditIndex = ReindexDocument,
        REINDEX = ReindexDocument,
        CanReindexDocument = ReindexDocument,
        Print = PrintDocument,
        Mail = MailDocument,
        // The form adapter's names: reading a form's stored content, changing its keyword values,
        // and storing its data as a new revision.
        GetNativeFormat = DocView,
        // HTMLServices reads a stored HTML form's fields with these overridden: viewing it.
        ViewDocWithOut = DocView,
        ViewImageFromKWForm = DocView,
        ModifyIndexValues = ModifyKeywords,
        StoreRevision = CreateDeleteRevisions,
        ViewRevision = ViewRevisions,
        CreateRevision = CreateDeleteRevisions,
        RevisionCreate = CreateDeleteRevisions,
        RevisionRemove = CreateDeleteRevisions,
        CanModifyKeywords = ModifyKeywords,
        RestrictedKeywordAccess = AccessRestrictedKeywords,
        RenditionRetrieve = DocView,
        PageRetrieve = DocView,
        EditKeywordsPriv = ModifyKeywords,
        ViewVersionedDoc = ViewVersions,
        DeletePage = DocDeletePage,
        DeletePages = DocDeletePage,
        Sign = SignWithSignaturePad,
        DOCUMENT_CREATE = DocCreate,
        SystemPrivilege_CREATE = DocCreate,
        DocumentPrivilege_REMOVE_PAGES = DocDeletePage,
        DOCUMENT_VIEW = DocView,
        OverrideRead = DocView,
        ViewPages = DocView,
        VIEWFILE = DocView,
        RETRIEVEFILE = DocView,
        RetrieveDoc = DocView,
        RetrieveDocumentContent = DocView,
        RetrieveDefaultRendition = DocView,
        RetrieveDefaultRenditionLatestRevision = DocView,
        RetrieveDocument = DocView,
        ModifyNativeDocument = DocModify,
        AppendNewVersion = CreateVersions,
        SwitchDefaultRendition = DocModify,
        Delete_Document = DocDelete,
        DOCUMENT_MODIFY = DocModify,
        DOC_PRIV_MODIFY = DocModify,
        ModifyDocument = DocModify,
        ModifyPages = DocModify,
        AddPagesToDocument = DocModify,
        UpdatePagesPermission = DocModify,
        OverwriteAllowed = DocModify,
        DOC_PRIV_PRINT = PrintDocument,
        OverrideViewRevisions = ViewRevisions,
        RevisionAllowed = CreateDeleteRevisions,
        Delete_Page = DocDeletePage,
        RemovePagesFromDocument = DocDeletePage,
        DOCUMENT_VIEWNATIVE = DocView,
        DOCUMENT_COMMIT = DocCreate,
        DOCUMENT_DELETE = DocDelete,
        DOCUMENT_DELETEPAGE = DocDeletePage,
        // Plan review: importing or reimporting is creating the document or a revision of it;
        // full control is every privilege.
        ManuallyImportOrReimportDocument = DocCreate | CreateDeleteRevisions,
        FullControl = AllPrivileges,
        DOCUMENT_DELETERENDITION = DocDeleteRendition,
        DOCUMENT_REINDEX = ReindexDocument,
        DOCUMENT_MODIFY_DELETE = CreateDeleteRevisions,
        DOCUMENT_SAVEANYREVISION = SignWithSignaturePad,
        DOCUMENT_VIEWMAXREVISIONONLY = ViewLatestRevisionOnly,
        DPRIVREAD = DocView,
        DPRIVCONTENT = DocView,
        DocTypeModify = DocModify,
        DTP_MODIFY_DOCUMENT = DocModify,
        DTP_EDIT_PAGES = DocRotate,
        // The names the medical records callers use for the privileges above.
        PrivStore = DocCreate,
        ViewFiles = DocView,
        Revision = CreateDeleteRevisions,
        AddNewRevision = CreateDeleteRevisions,
        AttachPage = DocModify,
        ViewLatestRevisionsOnly = ViewLatestRevisionOnly,
        CanSeeRestrictedDocumentTypeKeywords = AccessRestrictedKeywords,
        DOC_PRIV_DELETE = DocDelete,
        OverrideDelete = DocDelete,
        OverrideDeletePages = DocDeletePage,
        OverrideModify = DocModify,
        DeleteUnindexedScan = DocDeleteUncommitted,
        DOC_PRIV_QA_METADATA_MODIFY = 4503599627370496,
        StoreDocumentRendition = 9007199254740992,
        DocumentTypeReindex = ReindexDocument,
        PageRescan = 18014398509481984,
        // Not a stored bit: asks User for the delete-pages access that the type's privileges give.
        EffectiveDeletePages = 36028797018963968,
        // The legacy names User maps the overridable client privileges onto.
        SUPER_USER = AllPrivileges,
        ANNOTATE = Annotation,
        VIEW_CLASSIFICATION_POPUP = ViewKeywords,
        EDIT_CLASSIFICATION = ReindexDocument,
        ASSOCIATE_TO_DOCUMENTS = CreateReference,
        REMOVE_DOCUMENT_ASSOCIATIONS = CreateReference,
        EDIT_KEYWORDS = ModifyKeywords,
        ADD_PAGE_EDIT = HandlePage,
        ADD_INSERT_OTHER = DocModify,
        ADD_INSERT_SELF = DocModify,
        ADD_DELETE = DocDelete,
        ADD_APPEND_OTHER = DocModify,
        ADD_APPEND_SELF = DocModify,
        ADD_REVISION = CreateDeleteRevisions,
        ADD_SEND_WORKFLOW_SELF = None,
        ADD_REMOVE_WORKFLOW_OTHER_FROM_WORKFLOW = None,
        ADD_SEND_WORKFLOW_OTHER = None,
        ADD_NOTES = Note,
        EDIT_SELF_NOTES = Note,
        EDIT_ALL_NOTES = Note,
        DELETE_SELF_NOTES = Note,
        DELETE_ALL_NOTES = Note,
        ADD_OBSCURE = Annotation,
        ADD_HIGHLIGHT = Annotation,
        // Further names the callers use for the privileges above.
        CreateDocument = DocCreate,
        StoreDocument = DocCreate,
        ImportDocument = DocCreate,
        CreateDoc = DocCreate,
        UploadDocument = DocCreate,
        CreateDocWithKeys = DocCreate,
        DeleteDocuments = DocDelete,
        ModifyDocuments = DocModify,
        ModifyDoc = DocModify,
        DocumentModification = DocModify,
        DOC_PRIV_EDIT = DocModify,
        // The Canvas document query overrides viewing a document's text with editing while it reads a hit's file type.
        DOC_PRIV_TEXT_VIEW = DocView,
        // DocuSignJob reads a document's renditions with these overridden: viewing and editing its file data.
        ViewFileData = DocView,
        EditFileData = DocModify,
        // OfficeModule overrides these to describe a document for the Office add-in: checking it out
        // and reading its rendition's extension and file type.
        Update = DocModify,
        ViewRendition = DocView,
        EditKeywords = ModifyKeywords,
        EditIndexValues = ModifyKeywords,
        UpdateIndexValues = ModifyKeywords,
        UpdateIndexData = ModifyKeywords,
        AddRevision = CreateDeleteRevisions,
        CREATE_REVISION = CreateDeleteRevisions,
        CreateNewRevisions = CreateDeleteRevisions,
        DeleteRevision = CreateDeleteRevisions,
        CreateVersion = CreateVersions,
        StampVersion = CreateVersions,
        ExportDocument = DOC_PRIV_EXPORT,
        EXPORT_DOCUMENT = DOC_PRIV_EXPORT,
        Export_Document = DOC_PRIV_EXPORT,
        ViewRedactions = VIEW_REDACTIONS,
        SendMail = MailDocument,
        PrintPages = PrintDocument,
        CopyPages = CopyToClipboard,
        DT_HISTORY_VIEW = DocumentHistory,
        VIEW_KEYWORD_VALUES = ViewKeywords,
        VIEW_LATEST_REVISION = ViewLatestRevisionOnly,
        DeletePagesFromRenditions = DocDeletePage,
        DeleteEntireRenditions = DocDeleteRendition,
        // Folder relaxes the checks to these for reading a document's first page: read access,
        // and a related-linking access that no stored bit above holds.
        ReadOnlyPriv = DocView,
        RelatedLinkingOnly = 72057594037927936,
        // KeywordModule's check of the View Keywords privilege.
        IsKeywordView = ViewKeywords,
        // CoreDocument relaxes the checks to this with Retrieve for reading page data; no stored
        // bit above holds it.
        UsePageData = 144115188075855872,
        // Further names the core's callers use for the privileges above.
        PurgeVersions = PurgeRevisionOfVersionDocument,
        // The workflow core's names: modifying an existing document is DocModify, viewing its
        // item data is ViewKeywords.
        ModifyExisting = DocModify,
        ItemDataView = ViewKeywords,
        // Deleting for good is the delete privilege; a document shows in results when it may be
        // viewed.
        Delete_Permanent = DocDelete,
        IncludeInResults = DocView,
        // Automatic printing is the print privilege; managing renditions is the renditions one.
        AutoPrintEnabled = PrintDocument,
        ManageRenditions = DocDeleteRendition,
        Export = DOC_PRIV_EXPORT,
        ExportDocuments = DOC_PRIV_EXPORT,
        New = DocCreate,
        NEW = DocCreate,
        IsImport = DocCreate,
        NewVersion = CreateVersions,
        DocumentCreateAnnotation = Annotation,
        DocumentDeleteAnnotation = Annotation,
        CanOverrideGroups = BypassSecurityGroup,
        // The full text provider overrides the storage-based (security group) checks to read a rendition.
        StorageBasedSecurity = BypassSecurityGroup,
        DownloadDocument = DocView,
        EditDocumentStorage = DocModify,
        UPDATE_OR_ADD_RENDITIONS = StoreDocumentRendition,
        // Names the core's callers use that no stored bit above holds.
        Overlay = 288230376151711744,
        BaseOverride = 576460752303423488,
        KeywordsUnlocked = 1152921504606846976,
        DTP_CHECKOUT_DOCUMENT = 2305843009213693952,
        // The names the medical records callers override for the privileges above: renaming a
        // corrected document, reading revisions and renditions, notes, content shown in a portal,
        // and storing attached documents.
        ChangeDocumentName = ReindexDocument,
        ViewRevisionsAndRenditions = ViewRevisions,
        View_Notes = Note,
        Use_Auto_Generated_Notes = Note,
        DocViewContentInPortal = DocView,
        DocViewContentInPortalForIndexOnly = DocView,
        Entry = DocCreate,
        ViewAllRenditions = AccessAllRevisionsAndPages,
        // The ROI packet task's name: putting a document into a print-on-demand (POD) packet prints it.
        IncludeInPODPacket = PrintDocument,
        // Physical records: moving a record to another location, and altering a locator document,
        // modify the document.
        ChangeLocation = DocModify,
        ALTER = DocModify,
        // Further names the core's and the compatibility layer's callers override for the privileges above.
        Access = DocView,
        Privileges_Read = DocView,
        PageRead = DocView,
        CanView = DocView,
        ViewNative = DocView,
        RetrieveNative = DocView,
        // Names the ArchiveLink, GIS, third-party ECM and SharePoint parts use for viewing and storing.
        RetrieveBackingFile = DocView,
        ShowThumbnails = DocView,
        Download = DocView,
        ViewDocumentReadOnly = DocView,
        ViewPagesReadOnly = DocView,
        VIEW_PRIVILEGE = DocView,
        DocTypePrivilegeView = DocView,
        STORE_DOCUMENT = DocCreate,
        DocTypePrivilegeScan = DocCreate,
        GetObjectForFullTextSearch = DocView,
        GetDocument = DocView,
        DocTypePrivilegeCreate = DocCreate,
        DocTypePrivilegeReIndex = ReindexDocument,
        DocTypePrivilegeRevise = CreateDeleteRevisions,
        RetrieveFormatted = DocView,
        ViewText = DocView,
        ReadContent = DocView,
        CanReadRendition = DocView,
        LaunchRendition = DocView,
        ListDocuments = DocView,
        DocumentType_ReadDocuments_DocumentType = DocView,
        AllowAddToKnowledgeTransfer = DocView,
        CreateContent = DocCreate,
        CopyIn = DocCreate,
        AddByImportComparable = DocCreate,
        CreateDocumentOneDocTypeOneTrans = DocCreate,
        OverrideImportable = DocCreate,
        DocumentType_ModifyDocuments = DocModify,
        OverrideRename = ReindexDocument,
        EditMetaData = ModifyKeywords,
        ModifyDocumentProperties = ModifyKeywords,
        DocumentProperties = ViewKeywords,
        CanViewAnnotation = Annotation,
        REVIEW_REDACTIONS = VIEW_REDACTIONS,
        LogFileDateViewed = DocumentHistory,
        PvRubric = ViewRevisions,
        ShowAllRevisions = AccessAllRevisionsAndPages,
        RetrieveDeletedRenditions = AccessAllRevisionsAndPages,
        // Platter management reads the pages of a document it commits under both view privileges.
        ViewEdit = DocModify,
        ViewReadOnly = DocView,
        // The workflow scripting API's overrides: viewing documents in workflow and storing ones it submits.
        WorkflowView = DocView,
        WorkflowSubmit = DocCreate,
        // The names part 002's callers add to, override while reading a rendition, its pages,
        // revisions and annotations, or while storing a new rendition.
        Add = DocCreate,
        Insert = DocCreate,
        AddPage = DocModify,
        OpenDocument = DocView,
        AllowRead = DocView,
        Selfbrowse = DocView,
        ReadLast = DocView,
        ViewConvert = DocView,
        RENDER = DocView,
        RETRIEVE_LATEST_REVISION_OF_DOCUMENT = DocView,
        RenderingEntryPoint = DocView,
        RemoteRenderingEntryPoint = DocView,
        TransferTempFile = DocView,
        GetRendition = DocView,
        ReadRenditionPages = DocView,
        BrowseSensitiveData = ViewUnmaskedDocument,
        ReadRevision = ViewRevisions,
        Revise = CreateDeleteRevisions,
        CreateDocumentVersion = CreateVersions,
        GetAnnotations = Annotation,
        ViewAnnotations = Annotation,
        CreateRenditionAndNewVersion = StoreDocumentRendition,
        CreateRenditionNoNewVersion = StoreDocumentRendition,
        // The names WOPI editing and the document module use: saving a copy as a new document,
        // adding a rendition, storing edited native content as a revision, and deleting or
        // overwriting a rendition when a document is saved over.
        SaveCopyAsDocument = DocCreate,
        AddRendition = StoreDocumentRendition,
        ReplaceNativeContentOnRevision = CreateDeleteRevisions,
        DELETE_DOCUMENT_VERSION = DocDeleteRendition,
        OVERWRITE_AS_RENDITION = StoreDocumentRendition,
        // The document viewer's names: reading page data (EIS document utility), editing page
        // data (rotate, flip) and reading a document's revision information.
        DV_DP = DocView,
        ModifyPageData = DocRotate,
        ManageRevisions = ViewRevisions,
        // The web viewer controls' names of these privileges.
        AbilityToDelete = DocDelete,
        AbilityToIndexStandaloneDocument = ReindexDocument,
        AbilityToModify = DocModify,
        AbilityToPrintDocument = PrintDocument,
        AllowSaveACopy = DOC_PRIV_EXPORT,
        AutomatedDocumentStamping = CreateVersions,
        CheckOut = DTP_CHECKOUT_DOCUMENT,
        Checkinout = DTP_CHECKOUT_DOCUMENT,
        CopyDocument = DOC_PRIV_EXPORT,
        CreateExternalMailMessageForDocument = MailDocument,
        CreateInternalMailMessageForDocument = MailInternalDocument,
        CreateRevisionRendition = CreateDeleteRevisions,
        DeleteAllowed = DocDelete,
        DeleteAnyRevisions = CreateDeleteRevisions,
        DeleteConditionally = DocDeleteUncommitted,
        DeleteOrMoveRowsOrColumns = DocDeletePage,
        DeleteTransientDocument = DocDeleteUncommitted,
        DisplayPrint = PrintDocument,
        DisplayReindex = ReindexDocument,
        DocHistoryViewAllowed = DocumentHistory,
        DocumentAdvancedPrinting = PrintDocument,
        DocumentCreate = DocCreate,
        DocumentDelete = DocDelete,
        DocumentDeleteVersion = PurgeRevisionOfVersionDocument,
        DocumentIndexModify = ModifyKeywords,
        DocumentIndexView = ViewKeywords,
        DocumentPrint = PrintDocument,
        DocumentPrintRendition = PrintDocument,
        DocumentReIndex = ReindexDocument,
        DocumentSaveAndCopyRestricted = DOC_PRIV_EXPORT,
        DocumentUploadNativeFile = FileUpdate,
        DrmRight = CreateDeleteRevisions,
        ExternalEmailAllowed = MailDocument,
        GdPageDelete = DocDeletePage,
        Index = ReindexDocument,
        InternalEmailAllowed = MailInternalDocument,
        ModifyAllowed = DocModify,
        ModifyKeywordsInWorkflow = ModifyKeywords,
        ModifyRevisions = CreateDeleteRevisions,
        ModifyRotation = DocRotate,
        PageDeleteAllowed = DocDeletePage,
        ReIndex = ReindexDocument,
        ReadOnlyMetadataForSigning = SignWithSignaturePad,
        Reindex = ReindexDocument,
        RevisionComment = CreateDeleteRevisions,
        RevisionDisplay = ViewRevisions,
        RevisionRendition = ViewRevisions,
        SaveAndCopy = DOC_PRIV_EXPORT,
        SaveCopyAllowed = DOC_PRIV_EXPORT,
        SaveEncoding = DocModify,
        SaveRotations = DocRotate,
        SendExternalEmail = MailDocument,
        SendInternalEmail = MailInternalDocument,
        SoftDelete = DocDelete,
        StampedRevisionDisplay = ViewRevisions,
        StampedVersionRendition = ViewVersions,
        VersionRendition = ViewVersions,
        VersionRevisionRendition_View = ViewRevisions,
        ViewAllowed = DocView,
        ViewDocKeywords = ViewKeywords,
        ViewDocumentHistory = DocumentHistory,
        ViewDocumentKeywords = ViewKeywords,
        ViewGroupKeywordTypesOnly = ViewKeywords,
        ViewHistory = DocumentHistory,
        ViewKeywordsReadOnly = ViewKeywords,
        // The briefcase overrides relationship traversal while it loads a document's signature
        // instances; the document type reports list a type its users may view.
        AllowTraverseRelationships = RelatedLinkingOnly,
        DisplayViewInDocumentTypeReports = DocView,
        // The Unity API services' names: retrieving a document, indexing it, storing revisions
        // and renditions, and the serialized privilege names a client asks for.
        ViewDocumentPrivilege = DocView,
        DPRIV_RETRIEVE_DOCUMENT = DocView,
        UnityClient_Retrieve = DocView,
        DimProductRetrieve = DocView,
        StoreRevisions = CreateDeleteRevisions,
        OverrideRetentionOnRevProcess = CreateDeleteRevisions,
        StoreRenditions = StoreDocumentRendition,
        ViewEditMetaData = ViewRevisions,
        ser_priv_addPage = DocModify,
        ser_priv_modifyDocumentKeywords = ModifyKeywords,
        ser_priv_modifyDocumentProperties = DocModify,
        ser_priv_revise = CreateDeleteRevisions,
        ser_priv_viewDocumentNotes = Note,
        // The workflow tasks' names of these privileges; every bit is taken, so each names the
        // privilege it checks.
        APFlexFormSubmit = DocCreate,
        AddNote = Note,
        Archive = DocCreate,
        AttachRenditionFile = StoreDocumentRendition,
        ChangeSignature = SignWithSignaturePad,
        CoSign = SignWithSignaturePad,
        DX_STORE = DocCreate,
        DX_VIEW = DocView,
        DocumentTypeSecurityBypass = BypassSecurityGroup,
        ExpandedViewAnnotationHistory = DocumentHistory,
        Manipulate = DocModify,
        OverWriteRevision = CreateDeleteRevisions,
        OverridePageLock = BaseOverride,
        ReadPermanentRenditions = ViewRevisions,
        ReadRevisionMetadata = ViewRevisions,
        RenditionRead = ViewRevisions,
        ViewByteSource = DocView,
        ViewFormVersions = ViewVersions,
        ViewRenditions = ViewRevisions,
        // The medical records and Epic callers' names: reading a page's image, exporting the
        // original file, and finding documents by query.
        ViewImageText = DocView,
        EXPORT_ORIGINAL = DOC_PRIV_EXPORT,
        AllowQuery = DocView,
        // The canvas viewer's names: viewing a document and its page images, reading its low
        // resolution and redline renditions and its text, signing it, reading a stapled reference
        // document, making markups, and rotating or flipping its pages.
        DocumentView = DocView,
        DocumentViewImage = DocView,
        LowResReadRendition = DocView,
        RedlineRead = DocView,
        AddSignature = SignWithSignaturePad,
        StaplingBlankReferenceDocuments = CreateReference,
        CreateEditMarkup = Annotation,
        ModifyImages = DocRotate,
        ViewDocuments = DocView,
        ViewDocumentText = DocView,
        // The canvas WorkView service's name for inserting (creating) a document of the type.
        AllowInsert = DocCreate,
        // Document separation sets a revision comment; agenda/minutes' public documents override
        // the modify privilege check of the type.
        SetComment = RevisionComment,
        ModifyPermissions = DocModify,
        // The AutoVue service's name for updating a rendition of the document.
        updateRendition = DocModify,
        // The disk group promotion's names: viewing the file and its versions.
        AllowViewFile = DocView,
        AllowFileVersioning = ViewVersions,
        // The configuration item generator's and server methods' overrides: reading a template's
        // latest and original revisions, adding its pages to a new document, reading an attached
        // document's pages through a WorkView link, and reading an original document.
        ReadLatestRevision = DocView,
        ReadOriginalRevision = ViewRevisions,
        AnnotateExistingPages = Annotation,
        LinkAccess = DocView,
        ViewOriginal = DocView,
        // Document composition's names: reading a document (also for its duplicate search),
        // filing one into a type, exporting its file (Download, above, is the viewing right).
        READ = DocView,
        RETRIEVE = DocView,
        READ_COLLABORATE = DocView,
        FILE = DocCreate,
        EXPORT = DOC_PRIV_EXPORT,
        // The Canvas services' names: storing a signed PDF rendition, changing a document's
        // properties, annotating, uploading and exporting a template's file, and QA review's
        // overwrite of a revision's pages and change of the system-kept page flags.
        EditRenditions = StoreDocumentRendition,
        ModifyDocProperties = ModifyDocumentProperties,
        AnnotateDocuments = Annotation,
        ImportFile = FileUpdate,
        ExportFile = DOC_PRIV_EXPORT,
        OverwriteData = DocModify,
        ModifySystemManaged = DocModify,
        // Document separation reads a separated document's original revision and its resource files.
        DocTypeProtectedViewOriginalDoc = ReadOriginalRevision,
        DocTypeViewResourceFiles = DocView,
        // The Canvas E-Form service's names: filling in a form document and changing its keywords.
        MODIFY_FORM_FILL = DocModify,
        MODIFY_METADATA = ModifyKeywords,
        // The signature pad service's security override token: storing the signed document as a new
        // document or a new revision.
        CreateDocumentsAndRevise = DocCreate | CreateDeleteRevisions,
        // The briefcase overrides this to read documents of hidden types; no source gives its bit,
        // so it takes the highest free one.
        ViewHiddenItemTypes = 4611686018427387904,
        // The briefcase skips these when it lists a document type's privileges: the masks of the
        // document privileges (bits 0 to 31) and the document type privileges (bits 32 to 51).
        DocumentTypePrivilegeMask = 0xFFFFFFFFL,
        DocumentSubtypePrivilegeMask = 0xFFFFF00000000L,
        // The workflow tasks' names: reading a document's files, pages, PDF and sections, and the
        // full view a note's creation overrides; splitting a rendition is separating; import's
        // conversion choice and an import outside workflow are storing; updating and transforming
        // are modifying; reading indexes is viewing keywords; check-out and check-in is checking
        // out; a server administrator's purge is deleting.
        FileRetrieval = DocView,
        RETRIEVE_PAGES = DocView,
        ViewPdf = DocView,
        NavigateDocSections = DocView,
        AcquireFullAccessorDocView = DocView,
        SplitRendition = DocSeparate,
        SelectConversion = DocCreate,
        ImportWithoutWorkflowContext = DocCreate,
        UPDATE = DocModify,
        Transform = DocModify,
        ReadIndexes = ViewKeywords,
        PERFORM_CHECKOUT_CHECKIN = CheckOut,
        ServerAdministratorPurge = DocDelete,
        // The Canvas services' names: persistent check-out is the check-out document type
        // privilege; reindexing, restricted keyword access, viewing and modifying under their
        // other spellings; modifying the original revision and working on a document modify it;
        // rendering with annotations or redactions is their viewing.
        PersistentCheckout = DTP_CHECKOUT_DOCUMENT,
        DPRIV_REINDEX = ReindexDocument,
        DPRIV_OVERRIDE_RESTRICTED_KEYWORDS = AccessRestrictedKeywords,
        DPRIV_ACCESS_RESTRICTED_KEYWORDS = AccessRestrictedKeywords,
        DPRIV_CREATE_DOCUMENTS = DocCreate,
        DPRIV_EDIT_KEYWORDS = ModifyKeywords,
        DPRIV_VIEW_MASKED_KEYWORDS = ViewUnmaskedDocument,
        DPRIV_VIEW_HIDDEN_KEYWORDS = BypassHiddenKeywordsForDocument,
        // The keyword panel's privilege to index (key) documents of the type: their reindexing.
        DPRIV_ENABLE_INDEXING_DOCUMENTS = ReindexDocument,
        ViewPrivileges = DocView,
        ModifyPrivileges = DocModify,
        ModifyOriginal = DocModify,
        WorkOn = DocModify,
        RenderWithAnnotations = Annotation,
        RenderWithRedactions = VIEW_REDACTIONS,
        // The Canvas document service's privilege to view a document's dynamic tables. No source
        // gives its bit and every other bit is taken, so it takes the sign bit.
        AllowDynamicTables = long.MinValue,
        // The scan storage's (041) names for reading a document's revisions and renditions and
        // its versions while it stores scanned pages.
        Renditions = ViewRevisions,
        Versions = ViewVersions,
    }
    
    public interface IKeysetData : ICoreObjectIndexedById
    {
        ICoreObjectList<IKeysetValue> KeysetValues { get; }
        IKeyset Keyset { get; }
        IKeysetValue PrimaryValue { get; }
        /// <summary>
        /// Fills the keyset values from matching keyword types. The bool result reports whether any
        /// were set.
        /// </summary>
        bool SetKeysetValuesFromKeywords(System.Collections.Generic.IEnumerable<Meldanix.Keywords.IKeyword> keywords);
    }
    
    /// <summary>
    /// Provides access to the current session and the providers that belong to it.
    /// </summary>
    public  interface ICoreContext
    {

        /// <summary>
        /// Contains the current user's authentication credentials. Use this session to execute operations against a repository.
        /// </summary>
        ISession Session { get; }
        
        /// <summary>
        /// Each provider here is tied to the Session above.
        /// </summary>
        IUser CurrentUser { get; }
        IKeysetProvider Keysets { get; }
        IPermissionProvider PermissionProvider { get; }        
        ILicenseProvider LicenseProvider { get; }        
        IUserGroupProvider UserGroupProvider { get; }
        IDocumentTypeGroupProvider DocumentTypeGroupProvider { get; }
        ICurrencyFormatProvider CurrencyFormatProvider { get; }
    }


    /// <summary>
    /// Defines the capabilities of the KeywordTypeCollection.
    /// </summary>
    [System.Obsolete()]
    public interface IKeywordTypeCollection
    {
        Meldanix.Keywords.IKeywordType GetKeywordTypeByID(long typeid);

        Meldanix.Keywords.IKeywordType GetKeywordTypeByName(string typename);

        System.Collections.Generic.IEnumerator<Meldanix.Keywords.IKeywordType> GetEnumerator();

        /// <summary>
        /// Use this API to get the IEnumerable for the set feature.
        /// </summary>
        System.Collections.Generic.IEnumerable<Meldanix.Keywords.IKeywordType> GetIEnumerable();
    }
    
    /// <summary>
    /// NameFormat needs to be available out of ConfigItem; so, this interface must exist.  The other ConfigItem members are not required in the interface, so they are not present.
    /// </summary>
    public interface ILocalizedConfigItem
    {
        string TranslatedValue { get; }
    }

    public interface IDisposableList : System.IDisposable
    {
        /// <summary>
        /// Items added here are disposed along with the list.
        /// </summary>
        void Add(System.IDisposable item);
    }
    
    public interface IDateRange
    {
        
        System.DateTime Start { get; }
        
        System.DateTime End { get; }
    }

    public interface IDocumentQuery
    {
        bool AddCustomQuery(long id);
        bool AddCustomQuery(ICustomQuery query);
        /// <summary>
        /// Dates are used as given. Check that startDate is not after endDate.
        /// </summary>
        bool AddDateRange(System.DateTime startDate, System.DateTime endDate);
        bool AddDisplayAttribute(DisplayItemAttribute attribute);
        bool AddDisplayKeywordType(Meldanix.Keywords.IKeywordType keywordType);
        bool AddDocumentType(long documentTypeID);
        bool AddDocumentTypeGroup(long documentTypeGroupID);
        /// <summary>
        /// The ID range is taken as a pair of bounds, with no return value to report a problem.
        /// </summary>
        void AddIDRange(long startID, long endID);
        bool AddKeyword(Meldanix.Keywords.IKeyword keyword, Meldanix.Keywords.KeywordOperator udqOperator, Meldanix.Keywords.KeywordRelation relation);
        bool AddKeyword(Meldanix.Keywords.IKeyword keyword);
        bool AddKeywordRecord(IQueryRecord record, Meldanix.Keywords.KeywordRelation relation);
        bool AddSortAttribute(DisplayItemAttribute attribute, DisplayItemOrder order);
        bool AddSortKeywordType(Meldanix.Keywords.IKeywordType keywordType, DisplayItemOrder order);
        bool AddFolder(IFolder folder);
        /// <summary>
        /// Returns only the number of hits, without fetching the results.
        /// </summary>
        long ExecuteCount();
        IDocumentResults Execute();
        void RequireKeywordType(Meldanix.Keywords.IKeywordType keywordType);
        System.Collections.Generic.IEnumerable<IQueryKeyword> QueryKeywords { get; }
        /// <summary>
        /// Whether running the query consumes it, so that it cannot be run again.
        /// </summary>
        bool ConsumeQuery { get; set; }
        bool AllowDefaultSort { get; set; }
        
        void AddIDList(System.Collections.Generic.IEnumerable<long> listOfIDs);
    }

    #region IDocumentDisplayItem Interface
        
    /// <summary>
        /// Describes a display item that the documents within this result set should display when viewed in the client.
        /// </summary>
        public interface IDocumentDisplayItem
        {
            T GetValue<T>();
            Meldanix.Keywords.IKeywordType KeywordType { get; }
            Meldanix.Keywords.KeywordDataType DataType { get; }
            string Value { get; set; }
            bool Display { get; set; }
            long DisplayIndex { get; set; }
        }
        
        #endregion

    #region ICurrencyFormat Interface

    /// <summary>
    /// Currency Format Interface.
    /// </summary>
    public interface ICurrencyFormat : ICoreObject
    {
        long ID { get; }
        long CurrencyFormatId { get; }
        string CurrencyName { get; }
        long DecimalPlaces { get; }
        long GroupingDigits { get; }
        string DecimalSymbol { get; }
        string GroupingSymbol { get; }
        string CurrencySymbol { get; }
        CurrencyFlags CurrencyMask { get; }
        long InUse { get; }
        string IsoCurrencyName { get; }
        System.Globalization.NumberFormatInfo CurrencyFormatInfo { get; }
    }

    /// <summary>
    /// Interface containing methods for getting a currency setting.
    /// </summary>
    public interface ICurrencyFormatProvider
    {
        /// <summary>
        /// Gets the CurrencyFormat with the given ID.
        /// </summary>
        ICurrencyFormat GetCurrencyFormatByID(long id);

        /// <summary>
        /// Gets a collection of CurrencyFormat for the current datasource.
        /// </summary>
        ICoreObjectList<ICurrencyFormat> GetCurrencyFormatsFromDataSource();

        /// <summary>
        /// Gets a collection of CurrencyFormat for the current workstation.
        /// </summary>
        ICoreObjectList<ICurrencyFormat> GetCurrencyFormats();
    }
    
    #endregion
}

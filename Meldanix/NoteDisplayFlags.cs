using System;

namespace Meldanix
{
    /// <summary>
    /// Positions, not bit values: members count from zero in order, so adding or reordering shifts
    /// every later value.
    /// </summary>
    public enum NoteIs
    {
        zoomsAndRotates,
        drag2make,
        consideredAnnotation,
        showImage,
        showText,
        showDrawing,
        anyStaple,
        backStaple,
        medical,
        autoRotates,
        unsigned,
        // has signature info that can be blanked(!related to unsigned)
        signed,
        allPages,
        shareAcrossRevisions,
        redactAsBlack,
        redactAsWhite,
        redactAsColor,  //character is deprecated. Use Redact as Mask API
        burnable,
        //character is enabling burn behavior (related to burnable)
        burnEnabling,
        //character is Hide Note Window
        hideNoteWindow,
        createOpenNoteWind,
        //in CreateOpenNoteWindow mode ; the note window always shows up
        alwaysOpens,   //like for text notes, get overridden by non-selectable kws
        noPrivacyOptions,     //Even if there is a privily, not possible 
                              //for this note (yet privacy is "gettable")
        privacyNoView,        //Note cannot be viewed by other user(s)
        privacyNoModify,      //Note cannot be modified by other user(s)
        privacyNoDelete,      //Note cannot be deleted by other user(s)
        floatOnWindow,
        opaqueInViewer,
        forcePrint,
        neverPrint,
        noPrintText,
        moveable,
        deleteWithPage,
        stampKeepOriginalSize,
        stampTransparent,
        // M136: Notes can be made to scale with the doc: scale grows with the doc
        //       This is "like" a character, but isn't. See NoteType::GetScaledOnDoc()
        scaledAsChar,
        /// <summary>
        /// Count of characteristics; it must stay last to equal the number of entries above it.
        /// </summary>
        NumNoteCharacteristics
    }

    /// <summary>
    /// Bit flags stored as long; each bit is independent, so values combine with bitwise OR.
    /// </summary>
    [Flags]
    public enum NoteTypeDisplayFlag : long
    {
        Open = 0x0001,
        AllPages = 0x0002,
        RedactAsBlack = 0x0004,
        RedactAsWhite = 0x0008,
        AllRevisions = 0x0010,
        HideNoteWindow = 0x0020,
        PrivacyNoView = 0x0040,
        PrivacyNoModify = 0x0080,
        PrivacyNoDelete = 0x0100,
        FloatOnWindow = 0x0200,
        OpaqueInViewer = 0x0400,
        CreateOpenNoteWindow = 0x0800,
        ForcePrint = 0x1000,
        NoPrivacyOptions = 0x2000,    // M17191
        Moveable = 0x4000,    // M37099
        /// <summary>
        /// This jumps from 0x4000 to 0x20000, leaving 0x8000 and 0x10000 unused.
        /// </summary>
        DeleteWithPage = 0x00020000,
        StampKeepOriginalSize = 0x00040000,
        StampTransparent = 0x00080000,
        NeverPrint = 0x100000,
        AlwaysPrintIconOnly = 0x00200000,
        NT_COLLATED_END = 0x00400000,   // collated notes of the type go at the end of the institution's notes
        Black = 32768,
        BlackOpaque = 65536,
        ColorSet = 8388608,
        DestroyPrivate = 16777216,
        Floats = 33554432,
        IconOnly = 67108864,
        MergePaintRasterOperation = 134217728,
        ModifyPrivate = 268435456,
        NoPrint = 536870912,
        PerPage = 1073741824,
        PrintOnImage = 2147483648,
        ShowCoordinates = 4294967296,
        ViewPrivate = 8589934592,
        White = 17179869184,
        WhiteOpaque = 34359738368,
        DisplayOnAllPages = AllPages,
        DisplayOnAllRevisions = AllRevisions,
        // Note types the system writes as an audit trail; the document viewer offers no privacy
        // options on them. No source gives its bit, so it takes the next free one.
        AuditTrail = 68719476736,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        ShowRedaction = 0x2000000000,

        // The Canvas document service's names for the bits above: the note type's privacy
        // options, the note window shown on creation or hidden, open when the document is opened,
        // opaque in the viewer, a stamp kept at its native size, and moving (for an annotation,
        // the bit allows dragging; for a note, it forbids it).
        DisallowNoteDelete = PrivacyNoDelete,
        DisallowNoteUpdate = PrivacyNoModify,
        DisallowNoteView = PrivacyNoView,
        OpenOnCreation = CreateOpenNoteWindow,
        NoWindow = HideNoteWindow,
        OpenOnInquire = Open,
        ViewerTransparent = OpaqueInViewer,
        StampOneClickCreate = StampKeepOriginalSize,
        NoDrag = Moveable,
        // The mobile notes module's name for the same bit: notes of the type may be moved and resized.
        EnableRepositionResize = Moveable,
        // Its names with no bit above: a redaction stamped with text or with field values, and a
        // note type whose notes keep bounds in the viewer. No source gives their bits.
        RedactionStampText = 0x4000000000,
        RedactionStampFields = 0x8000000000,
        UseBounds = 0x10000000000,
    }

    /// <summary>
    /// The lowest two bits hold a rotation value, not separate flags: 1, 2 and 3 are 90, 180 and
    /// 270 degrees.
    /// </summary>
    [Flags]
    public enum NoteDisplayFlags : long
    {
        DF_ROTATE_0             = 0x0000,   // no rotation
        Rotate90                = 0x0001,
        Rotate180               = 0x0002,
        /// <summary>
        /// Rotate270 equals RotationMask, so testing HasFlag(Rotate90) is true for 270 as well;
        /// compare flags &amp; RotationMask with the wanted value instead.
        /// </summary>
        Rotate270               = 0x0003,   // ROTATION mask
        RotationMask            = 0x0003,   // new redundant name
        RedactAsBlack           = 0x0004,
        RedactAsWhite           = 0x0008,
        PrivacyNoView           = 0x0040,
        PrivacyNoUpdate         = 0x0080,
        PrivacyNoDelete         = 0x0100,
        ForcePrint              = 0x1000,
        /// <summary>
        /// NormalCoordinates and ViewerCoordinates are set apart from the rotation bits.
        /// </summary>
        NormalCoordinates       = 0x00010000,
        ViewerCoordinates       = 0x00020000,
        StampKeepOriginalSize   = 0x00040000, // aka A12_RESIZE_WHEN_SCALING
        StampTransparent        = 0x00080000, // aka A12_BLANK_BACKGROUND
        DF_COLLATE_INSTITUTION      = 0x00100000, // the note is collated with its institution's notes
        DF_COLLATE_INSTITUTION_END  = 0x00200000, // ... at the end of them
        AlwaysPrint = 16,
        BlackOpaque = 32,
        BlackWhiteVersion = 512,
        DestroyPrivate = 1024,
        Flag_MRMS_MergeIntoText = 2048,
        Image_RotateCounterClockwise = 8192,
        ModifyPrivate = 16384,
        NonTextOverlay = 32768,
        None = 0,
        PositionAbsolute = 4194304,
        PrivateNoDelete = 8388608,
        PrivateNoUpdate = 16777216,
        PrivateNoView = 33554432,
        Rotated = 67108864,
        ViewPrivate = 134217728,
        WhiteOpaque = 268435456,
        // The Canvas document service's marks of a note whose position is stored in pixels, or
        // relative to the page (as a percentage). No source gives the latter's bit.
        PixelAbsolute = PositionAbsolute,
        PixelRelative = 0x40000000,
        // The mobile notes module's names for the same marks, and for a note turned on its side
        // (its width and height swapped), which is the 90 degree rotation.
        Shape = PixelAbsolute,
        Ellipse = PixelRelative,
        Horizontal = Rotate90,
    }

    /// <summary>
    /// Not flags: gaps such as 3 and 9 to 99 carry no meaning, and the values must not be combined.
    /// </summary>
    public enum NoteTypeFlavor : long
    {
        Note                                = 0,
        Highlight                           = 1,
        Compound                            = 2,
        Redaction                           = 4,
        Arrow                               = 5,
        Ellipse                             = 6,
        OverlappedText                      = 7,
        IconStamp                           = 8,
        Staple                              = 100,
        BackStaple                          = 101,
        MedicalRecordsUnsignedSignature     = 120,
        MedicalRecordsSignedSignature       = 121,
        MedicalRecordsUndefined             = 122,
        MedicalRecordsDeficencyMessageNote  = 123,
        MedicalRecordsMissingForm           = 124,
        MedicalRecordsMissingInfoUnsigned   = 125,
        MedicalRecordsMissingInfoSigned     = 126,
        MedicalRecordsNotApprovedEdit       = 127,
        MedicalRecordsApprovedEdit          = 128,
        MedicalRecordsNeedsDualSignature    = 129,
        MedicalRecordsPartialDualSignature  = 130,
        MedicalRecordsApprovedDualSignature = 131,
        MedicalRecordsPhysicianAcknowledge  = 132,
        Annotated = 133,
        AnnotationArrow = 134,
        AnnotationEllipse = 135,
        AnnotationHighlight = 136,
        AnnotationRedaction = 137,
        AnnotationText = 138,
        Arrow1 = 139,
        AutoComment = 140,
        ChartComment = 141,
        Classic = 142,
        ClassicBarcode = 143,
        ClassicSnapshot = 144,
        ControlRemark = 145,
        DualSignature = 146,
        EditableTranscription = 147,
        Ellipse1 = 148,
        Extended = 149,
        GifIcon = 150,
        Highlight1 = 151,
        IncompleteSignature = 152,
        LongForm1 = 153,
        MedRecDocSigInfo = 154,
        MedRecMissingInfo = 155,
        MedRecSigCancel = 156,
        MedRecSigInfo = 157,
        MedRecSigVerify = 158,
        MedicalRecordsDeficiency = 159,
        MedicalRecordsNote = 160,
        MedicalRecordsNoteText = 161,
        MedicalRecordsQuery = 162,
        MedicalRecordsQueryText = 163,
        MedicalRecordsStagedDeficiency = 164,
        MetatagByte = 165,
        MissingForm = 166,
        MsrToMss = 167,
        MssToMsr = 168,
        MssToMss = 169,
        NoTransformRedaction = 170,
        OneThirdByte = 171,
        PDFText = 172,
        Rectangle = 173,
        Redaction1 = 174,
        SignaturePDFText = 175,
        Sticky = 176,
        SystemData = 177,
        Text = 178,
        TimedRelease = 179,
        TwoPartTagSlideStaple = 180,
        medRecordsDocDeficiency = 181,
        medRecordsMissingInfo = 182,
        medRecordsMissingInfoDeficiency = 183,
        medRecordsStagedDocDeficiency = 184,
        silOutRequest = 185,
        silOutRequestDeficiency = 186,
        MedRecsSignatureCosigners = 187,
        MedRecsBillingSignatureCosigners = 188,
        MedRecsTypeSpecific11 = 189,
        MedRecsDeprecatedTypeSpecific13 = 190,
        DeprecatedSpecial1 = 191,
        DeprecatedSpecial2 = 192,
        DeprecatedSpecial5 = 193,
        AnnotationAttentionFlag = 194,
        Annotation = 195,
        DeprecatedAnnotation3 = 196,
        DeprecatedAnnotation4 = 197,
        // Named by the compatibility note element; no caller or data gives their numbers.
        FacesheetNote = 198,
        SystemNote = 199,
        MedicalRecordsChecklistNote = 200,
        // The Unity API serializes these two besides the flavors below 100; no caller or data
        // gives their numbers.
        Pushpin = 201,
        Hyperlink = 202,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        CalloutLine = 203,
        CalloutLineLeft = 204,
        Free = 205,
        FreeHand = 206,
        Label = 207,
        PushPin = 208,
        StampText = 209,
        // The workflow note task's image-only flavors; no caller or data gives their numbers, so
        // they take the top of the gap below the staples.
        Drawing = 96,
        Multi = 97,
        Rubber = 98,
        Transparent = 99,
        // The Canvas document and mobile notes services' names: a stamp, the medical records
        // missing-information and note flavors above.
        Stamp = IconStamp,
        MedicalRecordsMissingInfo = MedRecMissingInfo,
        MedicalRecordNote = MedicalRecordsNote,
        // Their names with no number above; no caller or data gives their numbers, so they take
        // unused ones after the others.
        MedicalRecordsDetails = 210,
        MedicalRecordsMissingInfoText = 211,
        SpreadsheetFormula = 212,
        MedicalRecordsAlert = 213,
        MedicalRecordsAlertWithReviewAndAckReq = 214,
        Line = 215,
        AutoImage = 216,
        InlineText = 217,
        EditMedicalRecord = 218,
        Anonymizer = 219,
        NpiBlackout = 220,
        NpiBurnedIn = 221,
        NpiGenerateAutomatic = 222,
        NpiGenerateManually = 223,
        PhiBlackout = 224,
        PhiBurnedIn = 225,
        PhiGenerateAutomatic = 226,
        PhiGenerateManually = 227,
        BarcodeBlackout = 228,
        BarcodeBurnedIn = 229,
        Cover = 230,
        CoverLastPage = 231,
        MedRecordsMissingPageInfo = 232,
    }

    [Flags]
    public enum NoteTypePrivilege : long
    {
        None                = 0,
        Create              = 1,
        Modify              = 2,
        Delete              = 4,
        View                = 8,
        /// <summary>
        /// All four bits together equal 15.
        /// </summary>
        AllPrivileges     = (View | Create | Modify | Delete),
        // The briefcase's names for the four note type privileges.
        CanCreate = Create,
        CanModify = Modify,
        CanView = View,
        CanDelete = Delete,
        Add = 16,
        CompleteCorrect = 32,
        DeficiencyView = 64,
        Destroy = 128,
        Edit = 256,
        ManageNotes = 512,
        Move = 1024,
        Post = 2048,
        PrivilegeInsert = 4096,
        PrivilegeView = 8192,
        Read = 16384,
        ReadWrite = 32768,
        Update = 65536,
        WriteCreate = 131072,
        All = 262143,
        NewView = 262144,
        // The Canvas document service's name for creating a note of the type.
        New = Create,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        Private = 0x80000,
        Public = 0x100000,
        Systemguided = 0x200000,
        Workflow = 0x400000,
        // Deleting notes in workflow overrides every note type privilege check.
        ExemptFromAll = All,
        // The workflow note tasks' names: annotating and resizing a note are modifying it, moving
        // it is Move; notifying the group's members has no caller or data that gives its bit, so it
        // takes the next free one.
        AnnotateAll = Modify,
        ResizeAll = Modify,
        MoveAll = Move,
        NotifyGroupMembers = 0x800000,
    }
}

namespace Meldanix.WorkView
{
    /// <summary>
    /// Type of data that will be stored in an attribute definition.
    /// </summary>
    public enum AttributeType
    {
        /// <summary>
        /// Unknown at -1 keeps zero free for ShortInt, so a default zero value reads as ShortInt,
        /// not as an unknown type.
        /// </summary>
        Unknown = -1,

        /// <summary>
        /// Byte storage in the range of [0,255]
        /// </summary>
        ShortInt = 0,

        /// <summary>
        /// 64 bit integer storage
        /// </summary>
        LargeInt = 1,

        /// <summary>
        /// Monetary storage with a pre-defined two decimal precision.
        /// </summary>
        Currency = 2,

        /// <summary>
        /// Floating point storage
        /// 
        /// Note: For storing currency use <see cref="Meldanix.WorkView.AttributeType.Currency"/>
        /// and for highly precise calculations use <see 
        /// cref="Meldanix.WorkView.AttributeType.Decimal"/>
        /// </summary>
        Float = 3,

        /// <summary>
        /// Calendar date with a time value set to 12:00 AM
        /// </summary>
        Date = 4,

        /// <summary>
        /// The numbers jump from 11 to 15, so 12 through 14 have no member and a cast from those
        /// numbers gives an unnamed value.
        /// </summary>
        DateTime = 5,

        /// <summary>
        /// 30 Character of ASCII
        /// </summary>
        Char = 6,

        /// <summary>
        /// 2000 Character of ASCII
        /// 
        /// WorkView validates all text lengths before storing.
        /// </summary>
        Text = 7,

        /// <summary>
        /// Stores a foreign key value to the specified class id or class name 
        /// by name.
        /// </summary>
        Relation = 8,

        /// <summary>
        /// Checkbox that stores the option of TRUE/FALSE in WorkView.
        /// </summary>
        Boolean = 9,

        /// <summary>
        /// Decimal and EncryptedAlphanumeric follow at 15 and 16; new types should not take 12
        /// through 14 unless their meaning there is known.
        /// </summary>
        Document = 10,

        /// <summary>
        /// 50 Character RTF limit
        /// </summary>
        FormattedText = 11,

        /// <summary>
        /// Stores precise high precision decimal values.  Use for storing 
        /// currency and calculations that do not wish to lose precision.
        /// </summary>
        Decimal = 15,

        /// <summary>
        /// Encrypted value.  Has the same aspects and behaviors as 
        /// <see cref="Meldanix.WorkView.AttributeType.Char"/> except the values are 
        /// encrypted.
        /// </summary>
        EncryptedAlphanumeric = 16,

        /// <summary>
        /// The names callers use for the types above, with the numbers Meldanix.Unity.WorkView's
        /// AttributeType gives them.
        /// </summary>
        Integer = LargeInt,
        Alphanumeric = Char,
        /// <summary>
        /// The names the WorkView code uses beyond the types above. Neither the code nor the
        /// tables give their numbers, so each takes its own unused number from 17 on.
        /// </summary>
        ActiveContent = 17,
        AggregateClass = 18,
        AggregateItem = 19,
        AggregateNumber = 20,
        All = 21,
        Alpha = 22,
        AlphaNumeric = 23,
        AlphaString = 24,
        Annotation = 25,
        Audio = 26,
        AuditTrail = 27,
        AutoInc = 28,
        AutoIncrementNumber = 29,
        AutoNumber = 30,
        BCD = 31,
        BinaryAttribute = 32,
        BlankLine = 33,
        Blob = 34,
        BoundedString = 35,
        CalculationAttribute = 36,
        CentricText = 37,
        Character = 38,
        ChildAttr = 39,
        Choice = 40,
        Choice_ = 41,
        ClassPointer = 42,
        Clob = 43,
        Config = 44,
        Counter = 45,
        CrossReference = 46,
        Currency_XOR_DB = 47,
        Dataset = 48,
        DottedReference = 49,
        Double = 50,
        DynaCompute = 51,
        ElectronicDocuments = 52,
        Encrypted = 53,
        EncryptedAlpha = 54,
        EncryptedMemo = 55,
        Enum = 56,
        ExtendableCharacter = 57,
        External = 58,
        File = 59,
        Filename = 60,
        FixedNumber = 61,
        Flag_ = 62,
        Floating = 63,
        FloatingPoint = 64,
        Framed = 65,
        FreeformText = 66,
        FullText = 67,
        FullTextSegment = 68,
        GeoLocator = 69,
        GlobalChoice = 70,
        Graphic = 71,
        HperLinkText = 72,
        Hyperlink = 73,
        ILongTextReferenceCreateNew = 74,
        ITEM_LINK = 75,
        Image = 76,
        Int = 77,
        Item = 78,
        JulianDate = 79,
        Keyword = 80,
        LOBInternal = 81,
        Link = 82,
        Long = 83,
        LongAlpha = 84,
        LongAlphaNumeric = 85,
        LongAlphanumeric = 86,
        LongInteger = 87,
        LongText = 88,
        LongTextReferenceCreateNew = 89,
        LongTextWithEncryption = 90,
        Lookup = 91,
        MEMO = 92,
        Medium = 93,
        Memo = 94,
        MemoElectronicPackage = 95,
        MemoEnc = 96,
        Money = 97,
        MultItem = 98,
        Multi = 99,
        MultiChoice = 100,
        MultiItem = 101,
        MultiLineText = 102,
        Native = 103,
        None = 104,
        Note = 105,
        Number = 106,
        Numeric = 107,
        OL_ID = 108,
        Object = 109,
        ObjectAssociation = 110,
        ObjectLog = 111,
        ObjectReferenceList = 112,
        OptionBox = 113,
        Paragraph = 114,
        Phone = 115,
        PhoneNumber = 116,
        PlainText = 117,
        Raw = 118,
        Real = 119,
        Record = 120,
        RelatedClass = 121,
        RelatedField = 122,
        Relationship = 123,
        Relative = 124,
        RepeatingInt = 125,
        RepeatingLong = 126,
        RichTextEnc = 127,
        Sequence = 128,
        Short = 129,
        ShortText = 130,
        ShortTextAttribute = 131,
        SingleLineText = 132,
        Smallint = 133,
        SoundAnnotation = 134,
        StateFlags = 135,
        String = 136,
        SubtypeKeyValue = 137,
        System = 138,
        SystemLine = 139,
        TEXT = 140,
        Table = 141,
        Task = 142,
        TextAttribute = 143,
        TextLongAlphanumeric = 144,
        TextMultiline = 145,
        TextWordProcessing = 146,
        Time = 147,
        TimeFrame = 148,
        TimeOnly = 149,
        Timespan = 150,
        TransDefType = 151,
        UnformattedText = 152,
        UnityScripts = 153,
        Unsigned = 154,
        UnsignedInteger = 155,
        Unspecified = 156,
        User = 157,
        UserDefinedChoiceList = 158,
        UserGroup = 159,
        UserType = 160,
        Username = 161,
        VarChar = 162,
        VarCharLong = 163,
        Varchar = 164,
        WFDueDate = 165,
        WFStartDate = 166,
        WholeNumber = 167,
        Word = 168,
        WorkViewObject = 169,
        XML = 170,
        Yes = 171,
        digitalsignature = 172,
        integer = 173,
        longinteger = 174,
        timesync = 175,
        wvDataNone = 176,
        HTML = 177,
        WebLink = 178,
        Attachment = 179,
        SubItem = 180,
        /// <summary>
        /// The names 120's WVClass pieces give the Relation type: an attribute that points at a
        /// related class (RelatedClass, RelatedClassID).
        /// </summary>
        ClassKeyword = Relation,
        CrossRef = Relation,
        RelatedObject = Relation,
        RelationTo = Relation,
        /// <summary>
        /// The names the workflow's WorkView validation gives the types: the high precision
        /// decimal, the multi-line, long and memo texts; the US social security number has no
        /// caller or data giving its number, so it takes the next one.
        /// </summary>
        HighPrecisionNumber = Decimal,
        MultilineText = MultiLineText,
        VeryLongText = LongText,
        ExpandableText = Memo,
        UnitedStatesSocialSecurity = 181,
        // Names 120's configuration items use; no caller or data shows their numbers, so they take unused ones.
        Guid = 182,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        DocumentHandle = 183,
        Unqualified = 185,
        // The names the configuration repository's WorkView utilities (017) map column types to; the
        // last three have no caller or data that shows their numbers, so they take unused ones.
        SmallInt = Smallint,
        LongInt = LongInteger,
        FileTypeGroupKeyword = 197,
        FloatJulian = 198,
        MultiKeyword = 199,
        // The configuration repository's class handler (017) finds an association class's links under
        // this name: the attributes that relate it to its two classes.
        Association = Relation,
        // The Canvas query result writer's (127) names: the long and plain texts it wraps, and a
        // document attribute found by its parent object.
        ItemTextData = LongText,
        PlainTextData = PlainText,
        DocumentByParentObjectId = Document,
        // The Canvas filter service's (127) names: the drop-down lists the administrator (global
        // choice list) and the user define, and free-form text.
        DropdownAdmin = GlobalChoice,
        DropdownUser = UserDefinedChoiceList,
        FreeForm = FreeformText,
    }
}

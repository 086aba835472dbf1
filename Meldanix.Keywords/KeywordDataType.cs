namespace Meldanix.Keywords
{
    /// <summary>
    /// Values 7 and 8 are not used; the numbers are stored, so do not renumber.
    /// </summary>
    public enum KeywordDataType : long
    {
        Null = 0L,

        LargeNumeric = 1L,

        AlphaNumeric = 2L,

        Currency = 3L,

        Date = 4L,

        Float = 5L,

        SmallNumeric = 6L,

        DateTime = 9L,

        AlphaNumericSingleTable = 10L,

        SpecificCurrency = 11L,

        AlphaNumericCSInsensitiveSearch = 12L,

        AlphaNumericSingleTableCSInsensitiveSearch = 13L,

        /// <summary>The name callers also use for <see cref="LargeNumeric"/>.</summary>
        Numeric20 = LargeNumeric,

        /// <summary>The name callers also use for <see cref="SmallNumeric"/>.</summary>
        Numeric9 = SmallNumeric,

        /// <summary>The name callers also use for <see cref="Float"/>.</summary>
        FloatingPoint = Float,
        AlphaKind = 14,
        AlphaMixedCase = 15,
        AlphaNumericCaseSensitive = 16,
        AlphaNumericCaseSensitiveSingleTable = 17,
        AlphaNumericDualTable = 18,
        AlphaNumericLong = 19,
        AlphanumericMixedCase = 20,
        AlphanumericSingleTableMixedCase = 21,
        AlphanumericYesNo = 22,
        AutoFill = 23,
        Barcode = 24,
        BlobMemo = 25,
        BlockText = 26,
        Boolean = 27,
        BulkText = 28,
        CaseSensitiveAlphaKind = 29,
        CaseSensitiveCharacterKind = 30,
        CharacterKind = 31,
        Cs = 32,
        CurrencyEx = 33,
        DataList = 34,
        DateKind = 35,
        Decimal = 36,
        Double = 37,
        ExternalMoney = 38,
        File = 39,
        FloatingPointKind = 40,
        Foreign_Key = 41,
        FormattedNumeric = 42,
        Geography = 43,
        HiLow = 44,
        KeywordSetValue = 45,
        LinkedValue = 46,
        Logical = 47,
        LongMemo = 48,
        Memo = 49,
        MixedAlphaNumeric = 50,
        MixedCaseAlphaNumeric = 51,
        MixedCaseAlphaNumericDualTable = 52,
        Monetary = 53,
        MonetaryValue = 54,
        Money = 55,
        MoneyField = 56,
        MoneyKind = 57,
        MultiLineAlphaNumeric = 58,
        MultiLineMemo = 59,
        MultiValue = 60,
        MultiValueAlphaNumeric = 61,
        MultiValueTagCloud = 62,
        Multiline_String = 63,
        NamedCurrency = 64,
        Number = 65,
        Numeric = 66,
        NumericKind = 67,
        OCR = 68,
        Object = 69,
        OnBaseDataKey = 70,
        PickList = 71,
        Popup_String = 72,
        SerialNumber = 73,
        Serial_Number = 74,
        ShortCharacterKind = 75,
        SingleChoice = 76,
        SingleLine = 77,
        SingleLineMemo = 78,
        SingleTableMemo = 79,
        SingleTableString = 80,
        SmallInteger = 81,
        SmartCombo = 82,
        SmartDate = 83,
        SmartLookup = 84,
        SocialSecurity = 85,
        SocialSecurityNumber = 86,
        StringList = 87,
        SystemUrl = 88,
        Time = 89,
        TimeKind = 90,
        UFormAlphaNumeric = 91,
        UFormClobText = 92,
        UFormPassword = 93,
        UnnamedSingle = 94,
        User = 95,
        UserName = User,
        VariableLengthAlphaNumeric = 96,
        WVAlphaNumeric = 97,
        WVCurrency = 98,
        XMLTime = 99,
        dtKeywordSet = 100,
        SIN = 101,
        Value = 102,
        Timespan = 103,
        District = 104,
        ItemDataAlphaNumeric = 105,
        ItemDataDate = 106,
        ItemDataFloat = 107,
        ItemDataTime = 108,
        Alpha = AlphaNumeric,
        AlphaNumericCSInsensitiveSearch_SingleTable = AlphaNumericSingleTableCSInsensitiveSearch,
        AlphaNumeric_SingleTable = AlphaNumericSingleTable,
        Alphanumeric = AlphaNumeric,
        AlphanumericSingleTable = AlphaNumericSingleTable,
        Char = AlphaNumeric,
        Character = AlphaNumeric,
        CurrencyUSD = Currency,
        DATE = Date,
        DATETIME = DateTime,
        DateOnly = Date,
        Datetime = DateTime,
        Integer = SmallNumeric,
        LargeNumber = LargeNumeric,
        Long = LargeNumeric,
        LongInteger = LargeNumeric,
        NonSpecificCurrency = Currency,
        NumericLong = LargeNumeric,
        Specific_Currency = SpecificCurrency,
        String = AlphaNumeric,
        UFormatCurrencyWithSpecificCurrencyFormat = SpecificCurrency,
        UserDefinedDate = Date,
        /// <summary>The medical chart items' integer and money data (data types 6 and 3 there).</summary>
        Int = SmallNumeric,
        ItemDataMoney = Currency,
        AlphaNumericCSSearch = AlphaNumericCSInsensitiveSearch,
        AlphaNumericSingleTableCSSearch = AlphaNumericSingleTableCSInsensitiveSearch,
        DateType = Date,
        DateTimeType = DateTime,
        CurrencyType = Currency,
        AmountType = SpecificCurrency,
        FloatType = Float,
        BooleanType = Boolean,
        Combo = 109,
        // Named by the subscription server's mail keywords, which set them localized; no caller
        // or data gives their numbers.
        Item = 110,
        Line = 111,
        // The document history list's name of its plain text columns.
        Text = 112,
        // The disconnected data sets' names of the numeric types: the 20 and 9 digit numbers and
        // the floating point one.
        MixedNumeric = LargeNumeric,
        SingleInteger = SmallNumeric,
        SingleDecimal = Float,
        // The workflow keyword comparison's name for the specific (physical) currency kind.
        PhysCurrency = SpecificCurrency,
        // The workflow related-document keyword comparison's names of the string and text kinds
        // (dual and single table alphanumeric) and of the two currency kinds.
        STRING_KEYWORD = AlphaNumeric,
        TEXT_KEYWORD = AlphaNumericSingleTable,
        CURRENCY_KEYWORD = Currency,
        WHOLE_CURRENCY_KEYWORD = SpecificCurrency,
        // The keyword deletion's names for the multi-line text kind and the 20-digit number.
        MultiLineText = Multiline_String,
        BigInt = LargeNumeric,
        // The queue monitor's time-only kind, which it lists beside Time; no caller or data
        // gives its number, so it takes the next unused one.
        TimeOnly = 117,
        // The document packets' names of the currency types and of date and time.
        CurrencyNumeric = Currency,
        CurrencyBaseNumeric = SpecificCurrency,
        Timestamp = DateTime,
        // The Unity API's names: masked text, the system keywords' string, date and number kinds,
        // and URLs. No caller or data gives the numbers of the new ones, so they take the next
        // unused ones.
        Masked = 113,
        SystemString = 114,
        SystemDate = 115,
        SystemNumeric = 116,
        URL = SystemUrl,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        ASCII = 118,
        Array = 119,
        CSV = 120,
        NumericWhole = 121,
        // The GIS document utility's text kinds, read as strings; no caller or data gives their numbers.
        Special = 122,
        // The SharePoint search adapter's name for no type.
        Unknown = Null,
        Discrete = 123,
        // The load balancer's repeating text and currency kinds, which it matches beside String and
        // Currency; no caller or data gives their numbers, so they take unused ones from the top.
        StringRepeating = 198,
        CurrencyRepeating = 199,
        // The workflow tasks' names: the document date kind, which a rule reads beside Date, and
        // the text and phone number kinds a property copy maps to text and numbers. No caller or
        // data gives their numbers, so they take unused ones from the top.
        PhoneNumber = 193,
        SingleString = 194,
        LongString = 195,
        MultipleString = 196,
        DocumentDate = 197,
        // The autofill value task's names for the date, text and time kinds it sets the current
        // time into.
        DateTimeData = DateTime,
        DateData = Date,
        AlphaNumericData = AlphaNumeric,
        MultipleTableMatch = AlphaNumericDualTable,
        SingleTableMatch = AlphaNumericSingleTable,
        TimeData = Time,
        // The keyword replacement's names for links and long text, which it copies unmasked.
        Hyperlink = SystemUrl,
        LongText = LongMemo,
        // The keyword increment task's kinds, each a case of its own: phone numbers (the phone
        // kind above), and others whose numbers no caller or data gives, so they take unused ones.
        Phone = PhoneNumber,
        Other = 188,
        PersonName = 189,
        Card = 190,
        Financial = 191,
        // The GIS integration's names for the multi-line text and floating point kinds.
        MultiLine = Multiline_String,
        DoubleFloatingPoint = Float,
        // The Unity security keyword list's names: computer and OLE values it sends as text, and the
        // external ID it sends as a number. No caller or data gives their numbers, so they take
        // unused ones from the top of the gap below 188.
        Computer = 187,
        Ole = 186,
        ExternalID = 185,
        // The mobile custom query's name for the list keyword kind, on which wildcards may be used.
        List = DataList,
        // The workflow property bag utilities' names: links (the system URL kind) and birth dates
        // (a date); e-mail addresses have no number from any caller or data, so they take the
        // next unused one below 185.
        Url = SystemUrl,
        DateOfBirth = Date,
        EmailAddress = 184,
        // The REST API call's names: multi-line text and links; time zones and culture information
        // have no number from any caller or data, so they take the next unused ones below 184.
        MultilineText = Multiline_String,
        HyperLink = SystemUrl,
        TimeZone = 183,
        CultureInformation = 182,
        // The question box rule's names for the four alphanumeric kinds and currency.
        CharacterString = AlphaNumeric,
        MultiValuedKeyword = AlphaNumericSingleTable,
        SingleValuedKeyword = AlphaNumericCSInsensitiveSearch,
        SingleSelection = AlphaNumericSingleTableCSInsensitiveSearch,
        CurrencyValue = Currency,
        // The web request task's names: two more alphanumeric kinds, date and time, and no type;
        // the logical and variable maxima it refuses have no number from any caller or data, so
        // they take the next unused ones above 199.
        Varchar = AlphaNumericSingleTable,
        VariableFile = AlphaNumericSingleTableCSInsensitiveSearch,
        Date_Time = DateTime,
        Invalid = Null,
        LogicalMax = 200,
        Logical_Old = 201,
        VariableMax = 202,
        // The Canvas document query's text types subject to wildcard checks; no source gives
        // their numbers, so they take free ones from the top of the gap below CultureInformation.
        MediumText = 181,
        // The Canvas foldering service's names of the case-insensitive alphanumeric types.
        AlphanumericCSInsensitive = AlphaNumericCSInsensitiveSearch,
        AlphanumericCSInsensitiveSingleTable = AlphaNumericSingleTableCSInsensitiveSearch,
        LargeText = 180,
    }
}

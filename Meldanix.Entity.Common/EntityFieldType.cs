namespace Meldanix.Entity.Common
{
    /// <summary>
    /// The data type of an entity field or query column. Stored as a number (the field's data
    /// type, a static column's staticdatatype) and read back by name as well, so a member's name
    /// and number stay as they are. Other names that callers give the same type stand as aliases.
    /// </summary>
    public enum EntityFieldType
    {
        Unknown = 0,
        String = 1,
        Integer = 2,
        Date = 3,
        DateTime = 4,
        Currency = 5,
        Float = 6,
        YesNo = 7,
        Memo = 8,
        Numeric = 9,
        ListValue = 10,
        ReferenceList = 11,
        RelatedText = 12,
        Identifier = 13,
        Binary = 14,
        Text = 15,
        General = 16,
        LongString = 17,
        MultipleHyperlink = 18,
        SmartLink = 19,
        AutofillKeyword = 20,
        SysProtMap = 21,
        NumericOld = 22,
        Double = 23,
        Decimal = 24,
        Time = 25,
        Timestamp = 26,
        Text50 = 27,
        Text255 = 28,
        MessageDigest = 29,
        Character = 30,
        Long = 31,
        CurrencyAlias = 32,
        Long_Text = 33,
        Int = Integer,
        Boolean = YesNo,
        Number = Numeric,
        DateValue = Date,
        DatetimeValue = DateTime,
        SingleLineString = String,
        ftInteger = Integer,
        ftLong = Long,
        ftNumeric = Numeric,
        ftDate = Date,
        ftTimestamp = Timestamp,
        ftText = Text,
        ftMemo = Memo,
        ftBool = YesNo
    }
}

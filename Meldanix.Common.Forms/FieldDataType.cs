namespace Meldanix.Common.Forms
{
    public enum FieldDataType
    {
        Numeric9 = 0,
        Numeric20 = 1,
        FloatingPoint = 2,
        Date = 3,
        AlphaNumeric = 4,
        Currency = 5,
        SpecificCurrency = 6,
        Decimal = 11,
        Boolean = 12,
        DateTime = 14,
        String = 15,
        Table = 16,
        // The names the web services publishing callers give the whole number types: up to 9
        // and up to 20 digits.
        Integer = Numeric9,
        BigInteger = Numeric20,
        // The field types of a form bound to an entity record (part 146's entity form adapter):
        // its date, number and currency types are the form's own; the related-record and
        // key/value types have no number in any code or data.
        DateType = Date,
        NumberType = FloatingPoint,
        CurrencyType = Currency,
        DecimalNumberType = Decimal,
        RelatedEntityIdType = 17,
        ExternalRelatedEntityIdType = 18,
        ForeignEntityType = 19,
        KeyValuePair = 20,
        StringKeyValuePair = 21,
    }
}

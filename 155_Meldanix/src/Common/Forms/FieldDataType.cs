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
    }
}

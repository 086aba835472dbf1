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
        FloatingPoint = Float
    }
}

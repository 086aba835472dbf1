namespace Meldanix.Common.Core.Repository
{
    /// <summary>
    /// The data type of a keyword type as the repository shows it. Items cast the stored data type
    /// number to it, so the members that match a stored type take its number (Meldanix.Keywords
    /// numbers them the same way); the others are kinds the repository adds.
    /// </summary>
    public enum KeywordDataType : long
    {
        Numeric = 1,
        Alphanumeric = 2,
        Currency = 3,
        Date = 4,
        Float = 5,
        DateTime = 9,
        SpecificCurrency = 11,
        Alphabetic = 100,
        ASCII = 101,
        String = 102,
        CurrencyLocator = 103,
    }
}

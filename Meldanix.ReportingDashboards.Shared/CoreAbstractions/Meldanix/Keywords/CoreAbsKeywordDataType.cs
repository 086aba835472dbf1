/*
 * Keyword data types by code. Alphanumeric kinds come in single-table and case-sensitive variants,
 * and numeric kinds in standard and large forms.
 */
namespace Meldanix.ReportingDashboards.Shared.CoreAbstractions.Meldanix.Keywords {
    public enum CoreAbsKeywordDataType {
        Alphanumeric = 0,
        AlphanumericSingleTable = 1,
        AlphanumericCaseSensitive = 2,
        AlphanumericCaseSensitiveSingleTable = 3,
        Currency = 4,
        CurrencyLarge = 5,
        Date = 6,
        time = 7,
        Fractional = 8,
        NumericStandard = 9,
        NumericLarge = 10,
    }
}

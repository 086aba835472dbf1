/*
 * Kinds of search field value, numbered from zero with None as the default.
 */
namespace Meldanix.Common.MedicalRecords
{
    public enum SearchFieldType
    {
        None,
        AlphaNumeric,
        Date,
        DateRange,
        Boolean,
        Currency,
        Option,
        Text,
        Phone,
        List,
        Submitted
    }
}

/*
 * Request sort types, numbered from zero with None first.
 */
namespace Meldanix.Common.MedicalRecords.ROI
{
    public enum RequestTypeSort
    {
        None,
        Single,
        MultiplePP,
        Keyword,
        DateAdded,
        DocumentDate
    }
}

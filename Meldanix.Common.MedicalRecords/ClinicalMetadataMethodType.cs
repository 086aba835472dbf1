/*
 * Names four clinical metadata method types, from Keyword (0) to StoredDate (3).
 */
namespace Meldanix.Common.MedicalRecords
{
    public enum ClinicalMetadataMethodType
    {
        Keyword,
        ChartMetadata,
        ItemDate,
        StoredDate
    }
}

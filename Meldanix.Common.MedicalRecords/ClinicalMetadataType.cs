/*
 * Has one member, RelevantDate, which is 0 and so is also the default.
 */
namespace Meldanix.Common.MedicalRecords
{
    public enum ClinicalMetadataType
    {
        RelevantDate
    }
}

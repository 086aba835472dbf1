/*
 * ROI batch kinds; GatherExternalMedicalRecord is the only member, zero.
 */
namespace Meldanix.Common.MedicalRecords.ROI
{
    public enum ROIBatchType
    {
        GatherExternalMedicalRecord
    }
}

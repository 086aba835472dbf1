/*
 * Whether an ROI batch is Active (zero) or Inactive (one).
 */
namespace Meldanix.Common.MedicalRecords.ROI
{
    public enum ROIBatchState
    {
        Active,
        Inactive
    }
}

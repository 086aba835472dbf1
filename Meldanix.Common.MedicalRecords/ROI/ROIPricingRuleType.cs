/*
 * ROI pricing rule kinds: Flat (zero) or Page (one).
 */
namespace Meldanix.Common.MedicalRecords.ROI
{
    public enum ROIPricingRuleType
    {
        Flat,
        Page
    }
}

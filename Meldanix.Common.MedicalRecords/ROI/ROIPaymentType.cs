/*
 * ROI payment types; no members are declared, so the default is an unnamed zero.
 */
namespace Meldanix.Common.MedicalRecords.ROI
{
    public enum ROIPaymentType
    {

    }
}

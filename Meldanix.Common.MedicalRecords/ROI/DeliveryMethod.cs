/*
 * Delivery methods; no members are declared, so its default is an unnamed zero.
 */
namespace Meldanix.Common.MedicalRecords.ROI
{
    public enum DeliveryMethod
    {
    }
}

/*
 * ROI template kinds, numbered from zero with BillingStatement first.
 */
namespace Meldanix.Common.MedicalRecords.ROI
{
    public enum ROITemplateType
    {
        BillingStatement,
        CoverSheet,
        Inventory,
        BILL,
        BillStatement
    }
}

/*
 * Which ROI requests a list shows; AllRequests is zero.
 */
namespace Meldanix.Common.MedicalRecords.ROI
{
    public enum RequestListFilter
    {
        AllRequests,
        AssignedRequests,
        UnassignedRequests,
        BillingRequests
    }
}

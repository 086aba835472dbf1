/*
 * Date ranges a document list is filtered by; Weekly is zero.
 */
namespace Meldanix.Common.MedicalRecords.ROI
{
    public enum VPDDocumentListDateRangeFilter
    {
        Weekly,
        MonthtoDate,
        All,
        AllDocuments
    }
}

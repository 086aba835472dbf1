/*
 * ROI request metadata fields, numbered from zero in declared order with DateOfService first;
 * DateOfServiceRange is a separate value.
 */
namespace Meldanix.Common.MedicalRecords.ROI
{
    public enum ROIMetaDataType
    {
        DateOfService,
        DateOfServiceRange,
        PatientName,
        PatientDOB,
        PatientNumber,
        Priority,
        RequestStatus,
        RequesterPhone,
        RequestComment,
        RequestDaysUntilDueByIdentifier,
        RequestDueDate
    }
}

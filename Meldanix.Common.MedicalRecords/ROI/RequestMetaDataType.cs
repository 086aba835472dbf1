/*
 * ROI request metadata fields, numbered from zero in declared order; similar names such as
 * ROIRequestID and RequestId, or PatientDOB and DateOfBirth, are distinct values.
 */
namespace Meldanix.Common.MedicalRecords.ROI
{
    public enum RequestMetaDataType
    {
        ROIRequestID,
        PatientID,
        PatientName,
        PatientDOB,
        RequestorName,
        RequestorPhone,
        ReferenceNumber,
        Facility,
        Status,
        SubmittedDate,
        PatientFirstName,
        PatientLastName,
        RequestId,
        MasterPatientIdValue,
        ExternalRequestNumber,
        DateOfBirth
    }
}

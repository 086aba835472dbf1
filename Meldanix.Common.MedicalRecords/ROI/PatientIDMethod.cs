/*
 * Ways a patient is identified, numbered from zero in declared order; MpiID is the default.
 */
namespace Meldanix.Common.MedicalRecords.ROI
{
    public enum PatientIDMethod
    {
        MpiID,
        MrnID,
        None,
        MRN,
        MasterPatientIndex,
        MedicalRecordNumber,
        MasterPatientNumber,
        MedicalRecord,
        CompanyID,
        System
    }
}

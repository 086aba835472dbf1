/*
 * Names ten kinds of clinical container, numbered 0 (PatientDocumentsList) to 9 (Chart) in
 * declared order.
 */
namespace Meldanix.Common.MedicalRecords
{
    public enum ClinicalContainerType
    {
        PatientDocumentsList,
        Patient,
        MissingInfoDocuments,
        MedicalRecordContainer,
        ChartlessDocument,
        SecureChart,
        ClinicalMetadata,
        PatientMetadata,
        MedicalRecord,
        Chart
    }
}

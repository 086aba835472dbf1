namespace Meldanix.Common.MedicalRecords
{
    public enum AssigningAuthorityInitializerStepType
    {
        AutofillKeywordSets,
        DocumentUpdating,
        PatientIDValue,
        MedicalRecordValue,
        EncounterNumberValue
    }
}

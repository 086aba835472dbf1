namespace Meldanix.Common.Core.Scheduler {
    public enum AssigningAuthorityInitializerStepType {
        DocumentUpdating = 0,
        AutofillKeywordSets = 1,
        PatientIDValue = 2,
        MedicalRecordValue = 3,
        EncounterNumberValue = 4,
    }
}

/*
 * Five initialization steps, numbered 0 to 4 in declaration order, with AutofillKeywordSets as the
 * default.
 */
namespace Meldanix.Common.Core.Healthcare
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

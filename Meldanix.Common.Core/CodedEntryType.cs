/*
 * Kinds of coded entry, numbered implicitly from ADM_ASSIGNING (0) to ConfidentialityCode (6).
 */
namespace Meldanix.Common.Core
{
    public enum CodedEntryType
    {
        ADM_ASSIGNING,
        EncounterType,
        EncounterClass,
        UserClinicalViewVisibility,
        AssigningAuthority,
        PatientIDAssigningAgency,
        ConfidentialityCode,
    }
}

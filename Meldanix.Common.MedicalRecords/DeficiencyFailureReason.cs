/*
 * Reasons a deficiency check can give, with Valid as the zero value and default.
 */
namespace Meldanix.Common.MedicalRecords
{
    public enum DeficiencyFailureReason
    {
        Valid,
        InvalidType,
        RequiredSignature,
        NoDualSignature,
        NoEditableTranscription,
        SignatureNotRequired,
        MissingNote
    }
}

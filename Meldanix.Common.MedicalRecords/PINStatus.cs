/*
 * States a PIN check reports, numbered from zero with Exceeded first.
 */
namespace Meldanix.Common.MedicalRecords
{
    public enum PINStatus
    {
        Exceeded,
        ResetNeeded,
        Expired,
        Verified,
        Required,
        Locked
    }
}

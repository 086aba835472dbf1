/*
 * Internal long-backed field selectors for a patient search, numbered 0 to 5.
 */
namespace Meldanix.Core.Data
{
    internal enum GECentricitySearchParameter : long
    {
        Name = 0,
        PatientID = 1,
        MedicalRecordNumber = 2,
        SocialSecurityNumber = 3,
        ExternalID = 4,
        PatientDOB = 5
    }
}

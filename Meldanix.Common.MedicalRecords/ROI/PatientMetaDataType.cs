/*
 * Patient metadata fields, numbered from zero with CompanyIdValue first.
 */
namespace Meldanix.Common.MedicalRecords.ROI
{
    public enum PatientMetaDataType
    {
        CompanyIdValue,
        SiteCode,
        FirstName,
        LastName,
        SocialSecurityNumber,
        DateOfBirth
    }
}

/*
 * Marks an external identifier as belonging to a master patient index.
 */
namespace Meldanix.Core.MedicalRecords.MedicalIdentifiers.ExternalMedicalIdentifier
{
    internal interface IMasterPatientIndexExternalID : IExternalMedicalIdentifier
    {
    }
}

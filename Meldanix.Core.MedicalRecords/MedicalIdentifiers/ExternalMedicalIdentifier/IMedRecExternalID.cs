/*
 * Marks an external identifier as belonging to a medical record.
 */
namespace Meldanix.Core.MedicalRecords.MedicalIdentifiers.ExternalMedicalIdentifier
{
    internal interface IMedRecExternalID : IExternalMedicalIdentifier
    {
    }
}

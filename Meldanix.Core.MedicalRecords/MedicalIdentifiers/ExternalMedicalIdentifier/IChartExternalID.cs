/*
 * Marks an external identifier as belonging to a chart.
 */
namespace Meldanix.Core.MedicalRecords.MedicalIdentifiers.ExternalMedicalIdentifier
{
    internal interface IChartExternalID : IExternalMedicalIdentifier
    {
    }
}

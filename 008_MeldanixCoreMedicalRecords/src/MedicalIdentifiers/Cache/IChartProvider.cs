namespace Meldanix.Core.MedicalRecords.MedicalIdentifiers.Cache
{
    using Meldanix.Core.MedicalRecords.MedicalIdentifiers.ExternalMedicalIdentifier;

    /// <summary>
    /// Chart lookups by external identifier or chart number.
    /// </summary>
    internal interface IChartProvider
    {
        Chart FromChartIDNumber(IChartExternalID chartExternalID);

        Chart ChartFromInternalID(long chtnum);

    }
}

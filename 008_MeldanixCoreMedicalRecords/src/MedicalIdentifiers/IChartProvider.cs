using System.Linq;
using Meldanix.Core.MedicalRecords.MedicalIdentifiers.ExternalMedicalIdentifier;
using Meldanix.Core.MedicalRecords.MedicalIdentifiers.Cache;

namespace Meldanix.Core.MedicalRecords.MedicalIdentifiers
{
    /// <summary>
    /// An interface for our chart provider
    /// </summary>
    internal interface IChartProvider
    {
        /// <summary>
        /// Finds a chart object from the given external chart ID
        /// </summary>
        /// <param name="chartExternalID"></param>
        Chart FromChartIDNumber(IChartExternalID chartExternalID);

        /// <summary>
        /// Finds a chart object from the given internal chart ID
        /// </summary>
        /// <param name="chtnum"></param>
        Chart ChartFromInternalID(long chtnum);

    }
}

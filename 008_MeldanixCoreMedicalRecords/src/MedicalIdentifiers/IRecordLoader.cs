using System.Linq;
using Meldanix.Core.MedicalRecords.MedicalIdentifiers.Cache;
using Meldanix.Core.MedicalRecords.MedicalIdentifiers.ExternalMedicalIdentifier;

namespace Meldanix.Core.MedicalRecords.MedicalIdentifiers
{
    /// <summary>
    ///     Retrieves medical records, charts, and masterpatientindexes from a specified ID
    /// </summary>
    internal interface IRecordLoader : IPatientRecordProvider, IChartProvider, IMasterPatientIndexProvider, IMedicalRecordProvider
    {
        /// <summary>
        ///     Finds a record specified by the given external ID.
        /// </summary>
        /// <param name="id"></param>
        IRelatedPatientRecords FindMPIAndMRNByMRNExternalID(IMedRecExternalID id);

    }
}

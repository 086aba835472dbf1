using Meldanix.Core.MedicalRecords.MedicalIdentifiers.ExternalMedicalIdentifier;

namespace Meldanix.Core.MedicalRecords.MedicalIdentifiers.Cache
{
    /// <summary>
    /// Covers every lookup the patient record cache serves, so the cache can stand in for the
    /// provider it wraps.
    /// </summary>
    internal interface IPatientRecordProvider
        : IChartProvider, IMasterPatientIndexProvider, IMedicalRecordProvider
    {
    }
}

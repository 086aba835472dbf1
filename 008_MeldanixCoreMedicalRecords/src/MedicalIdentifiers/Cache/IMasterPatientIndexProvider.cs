using Meldanix.Core.MedicalRecords.MedicalIdentifiers.ExternalMedicalIdentifier;

namespace Meldanix.Core.MedicalRecords.MedicalIdentifiers.Cache
{
    /// <summary>
    /// Master patient index lookups by external identifier or index number.
    /// </summary>
    internal interface IMasterPatientIndexProvider
    {
        MasterPatientIndex FromMasterPatientIndexNumber(IMasterPatientIndexExternalID mpiExternalID);

        MasterPatientIndex MPIFromInternalID(long mpinum);
    }
}

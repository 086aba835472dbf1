using System.Linq;
using Meldanix.Core.MedicalRecords.MedicalIdentifiers.ExternalMedicalIdentifier;
using Meldanix.Core.MedicalRecords.MedicalIdentifiers.Cache;

namespace Meldanix.Core.MedicalRecords.MedicalIdentifiers
{
    /// <summary>
    /// An interface for our mpi provider
    /// </summary>
    internal interface IMasterPatientIndexProvider
    {
        /// <summary>
        /// Finds a mpi object from the given external mpi ID
        /// </summary>
        /// <param name="mpiExternalID"></param>
        MasterPatientIndex FromMasterPatientIndexNumber(IMasterPatientIndexExternalID mpiExternalID);

        /// <summary>
        /// Finds a mpi object from the given internal mpi ID
        /// </summary>
        /// <param name="mpinum"></param>
        MasterPatientIndex MPIFromInternalID(long mpinum);
    }
}

using System;
using System.Collections.Generic;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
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

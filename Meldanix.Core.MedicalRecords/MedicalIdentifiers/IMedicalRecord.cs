using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using Meldanix.Core.MedicalRecords.MedicalIdentifiers.ExternalMedicalIdentifier;
using Meldanix.Core.MedicalRecords.MedicalIdentifiers.Interfaces;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.MedicalRecords.MedicalIdentifiers.Cache;

namespace Meldanix.Core.MedicalRecords.MedicalIdentifiers
{
    /// <summary>
    ///     A Medical Record number (MRN) represents a series of encounter experiences which occur over a period of time.
    ///     This number is assigned by a healthcare facility and specifies a single, stand alone patient experience.
    /// </summary>
    public interface IMedicalRecord : IUniqueID
    {
        /// <summary>
        ///     The MPI index to which ID value belongs. Patients encountered at a given healthcare facility are given a
        ///     Master Patient Index ID.  The Master Patient Index ID (MPI) and the Medical Record Number form an assertion
        ///     that a patient has had multiple encounters during a lifetime
        /// </summary>
        long MasterPatientIndexID { get; }

        /// <summary>
        ///     Checks whether or not the given Master Patient Index number is the parent of this record
        ///     It's a check up the chain, vs a down test
        /// </summary>
        /// <param name="mpi"></param>
        /// <returns></returns>
        bool ChildOfMPI(IMasterPatientIndex mpi);
    }
}

using System.Collections.Generic;
using System.Linq;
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
using System;

namespace Meldanix.Core.MedicalRecords.MedicalIdentifiers
{
    /// <summary>
    ///     A chart is a specialized document consisting of a series of documents which
    ///     relate to a medical record, but follows a specific form.
    /// </summary>
    internal interface IChart : IUniqueID
    {
        /// <summary>
        ///     The MasterPatientIndex ID to which the Chart is associated
        /// </summary>
        long MPIID { get; }

        /// <summary>
        ///     The MedicalRecord ID to which the Chart is associated
        /// </summary>
        long MRNumber { get; }

        /// <summary>
        ///     Checks whether or not the given MedicalRecord number is the parent of this record
        ///     It's a check up the chain, vs a down test
        /// </summary>
        /// <returns></returns>
        bool ChildOfMRN(IMedicalRecord mpi);

        /// <summary>
        ///     Checks whether or not the given Master Patient Index number is the parent of the chart
        ///     It's a check up the chain, vs a down test
        /// </summary>
        /// <returns></returns>
        bool ChildOfMPI(IMasterPatientIndex mpi);
    }
}

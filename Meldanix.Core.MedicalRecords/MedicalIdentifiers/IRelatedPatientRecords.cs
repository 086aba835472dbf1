using System;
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
using System.Collections.Generic;

namespace Meldanix.Core.MedicalRecords.MedicalIdentifiers
{
    /// <summary>
    ///     A specific set of patient data which belongs to a single patient
    ///     though they have two or more MRNs
    /// </summary>
    internal interface IRelatedPatientRecords
    {
        /// <summary>
        ///     The related MPI record which references the related patient records.
        /// </summary>
        IMasterPatientIndex Patient { get; }

        /// <summary>
        ///     The set of related MRNs which belong to the patient
        /// </summary>
        IEnumerable<IMedicalRecord> MedRecs { get; }
    }
}

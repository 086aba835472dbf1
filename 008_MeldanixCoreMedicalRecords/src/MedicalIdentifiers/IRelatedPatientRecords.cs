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

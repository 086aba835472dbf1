/*
 * Groups a master patient index with its medical records. Records are added only in the
 * constructors, so MedRecs holds none or exactly one, exposed as an enumerable over the internal
 * list.
 */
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
using Meldanix.Common;
using Meldanix.Core.MedicalRecords.MedicalIdentifiers;
using System.Collections.Generic;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords
{
    internal sealed class RelatedPatientRecords : IRelatedPatientRecords
    {
        public IMasterPatientIndex Patient { get; }
        private readonly ICollection<IMedicalRecord> _medicalRecords;
        public IEnumerable<IMedicalRecord> MedRecs => _medicalRecords;

        /// <summary>
        /// Empty result: Patient is null and MedRecs enumerates nothing.
        /// </summary>
        public RelatedPatientRecords()
        {
            Patient = null;
            _medicalRecords = new List<IMedicalRecord>();
        }

        public RelatedPatientRecords(IMasterPatientIndex mpi)
        {
            Patient = mpi;
            _medicalRecords = new List<IMedicalRecord>();
        }

        /// <summary>
        /// Only this constructor runs the null guards; the single-argument one stores whatever it
        /// is given.
        /// </summary>
        public RelatedPatientRecords(IMasterPatientIndex mpi, IMedicalRecord mrn)
        {
            Guard.VerifyArgumentNotNull(mpi);
            Guard.VerifyArgumentNotNull(mrn);
            Patient = mpi;
            _medicalRecords = new List<IMedicalRecord>();
            _medicalRecords.Add(mrn);
        }
    }
}

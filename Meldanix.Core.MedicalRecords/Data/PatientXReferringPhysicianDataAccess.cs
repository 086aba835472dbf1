/*
 * Reads and replaces the referring physicians linked to a patient's MPI number in
 * mpixreferringphys. Saving deletes every row for the MPI and then inserts the given physicians,
 * all inside one transaction scope. Commit is the last step, so if the delete or any insert
 * throws, the scope is disposed without committing.
 */
using System;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System.Collections.Generic;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Schema = FenteLor;

namespace Meldanix.Core.MedicalRecords.Data
{
    internal class PatientXReferringPhysicianDataAccess : DataAccessBase
    {
        public PatientXReferringPhysicianDataAccess(string dataSourceName)
            : base(dataSourceName)
        { }

        public IEnumerable<PatientXReferringPhysician> GetReferringPhysiciansByPatientMPI(long mpiID)
        {
            return _referringPhysiciansSelectByPatientMPI.ExecuteListAs<DataObjectList<PatientXReferringPhysician>>(NewDataOperation(), mpiID);
        }

        public void SaveReferringPhysiciansByPatientMPI(long mpiID, IEnumerable<PatientXReferringPhysician> physicians)
        {
            // The delete and the inserts share this scope, so the old and new lists are never both
            // committed.
            using (var transaction = ObtainTransactionScope())
            {

                _deleteReferringPhysiciansByPatientMPI.Execute(NewDataOperation(), mpiID);
                // Each physician is inserted as given, without setting its MPI number from mpiID.
                // An empty sequence leaves the patient with no referring physicians.
                foreach (var physician in physicians)
                {
                    this.Insert(physician);
                }

                transaction.Commit();
            }

        }

        /// <summary>
        /// Unlike the select query, this is an instance field, built again for each object.
        /// </summary>
        private IModifierQuery<mpixreferringphys> _deleteReferringPhysiciansByPatientMPI =
            Meldanix.Data.Delete<Schema.mpixreferringphys>
                .Where.Column(Schema.mpixreferringphys.Columns.MPINUM).Equals.Value
                .EndQuery;

        private static IQuery _referringPhysiciansSelectByPatientMPI =
            Select
                .From<Schema.mpixreferringphys>()
                .Where.Column(Schema.mpixreferringphys.Columns.MPINUM).Equals.Value
                .EndQuery;
    }
}

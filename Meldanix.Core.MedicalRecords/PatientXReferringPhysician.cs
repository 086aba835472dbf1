using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Types;
using Guard = Meldanix.Data.Guard;

namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// Represents the mpixreferringphys table
    /// </summary>
    public class PatientXReferringPhysician :
        DataObjectContainer<mpixreferringphys>
    {
        #region Static Methods

        /// <summary>
        /// Gets all the referring physicians associated to the passed in patient MPI
        /// </summary>
        public static IEnumerable<PatientXReferringPhysician> GetReferringPhysiciansForPatient(string dataSourceName, long mpiID)
        {
            Guard.StringIsNotNullOrEmpty(dataSourceName, "dataSourceName");

            PatientXReferringPhysicianDataAccess access =
                new PatientXReferringPhysicianDataAccess(dataSourceName);

            return access.GetReferringPhysiciansByPatientMPI(mpiID);
        }

        /// <summary>
        /// Saves a list of Patient's Referring Physicians
        /// </summary>
        public static void SaveReferringPhysiciansForPatient(
            string dataSourceName,
            long mpiID,
            IEnumerable<PatientXReferringPhysician> referringPhysicians)
        {
            // The list is materialised once so the MPI stamped on each item is the same set passed
            // to the save.
            Guard.StringIsNotNullOrEmpty(dataSourceName, "dataSourceName");
            Guard.VerifyArgumentNotNull(referringPhysicians, "referringPhysicians");

            List<PatientXReferringPhysician> list = referringPhysicians.ToList();
            foreach (PatientXReferringPhysician pxrp in list)
            {
                // Every item is forced onto this patient, whatever MPI it had before.
                pxrp.MPIID = mpiID;
            }

            PatientXReferringPhysicianDataAccess access =
                new PatientXReferringPhysicianDataAccess(dataSourceName);
            // Saves the whole list for this MPI in one call.
            access.SaveReferringPhysiciansByPatientMPI(mpiID, list);
        }

        #endregion Static Methods

        #region Public Properties

        /// <summary> Maps to mpinum field in mpixreferringphys table. </summary>
        public long MPIID
        {
            get => dataObject.mpinum;
            set => dataObject.mpinum = value;
        }

        /// <summary> Maps to referdatetime field in mpixreferringphys table. </summary>
        public DateTime ReferDate
        {
            get => dataObject.referdatetime;
            set => dataObject.referdatetime = value;
        }

        /// <summary> Maps to referringphysnum field in mpixreferringphys table. </summary>
        public long PhysicianUserID
        {
            get => dataObject.referringphysnum;
            set => dataObject.referringphysnum = value;
        }

        #endregion Public Properties

        public PatientXReferringPhysician()
        { }
    }
}

using System;
using System.Collections.Generic;

using Meldanix.Common;
using Meldanix.Common.Core.HealthcareFormManager;
using Meldanix.Core.Applications.PaperlessRegistrationForms.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.Applications.PaperlessRegistrationForms {
    /// <summary>
    /// Wraps one prfpendingset schema row; every property reads and writes that row directly, so
    /// changes are only persisted through the static data-access methods below.
    /// </summary>
    public sealed class PrfPendingSet : DataObjectContainer<FenteLor.prfpendingset> {
        /// <summary>
        /// Expiry window in hours, compared against TotalHours in IsExpired. A value of 2 means a
        /// set requested at 10:00 expires after 12:00.
        /// </summary>
        internal const double PacketExpirationTimeLimit = 2;

        public PrfPendingSet() : base() { }

        /// <summary>
        /// Date of Birth of the patient
        /// </summary>
        public DateTime DateOfBirth { get { return base.dataObject.ptdob; } set { base.dataObject.ptdob = value; } }

        /// <summary>
        /// DepartmentID of the Paperless Registration Form Pending Set
        /// </summary>
        public long DepartmentID { get { return base.dataObject.dptnum; } set { base.dataObject.dptnum = value; } }

        /// <summary>
        /// ID of the Paperless Registration Form Pending Set
        /// </summary>
        public long ID { get { return base.dataObject.prfpendingsetnum; } set { base.dataObject.prfpendingsetnum = value; } }

        /// <summary>
        /// LocaleID of the Paperless Registration Form Pending Set
        /// </summary>
        public long LocaleID { get { return base.dataObject.lcid; } set { base.dataObject.lcid = value; } }

        /// <summary>
        /// Serialized medical record ID of the Paperless Registration Form Pending Set 
        /// </summary>
        public string MedicalRecordID { get { return base.dataObject.prfmedrecnumber; } set { base.dataObject.prfmedrecnumber = value; } }

        /// <summary>
        /// Name of the patient in the Paperless Registration Form Pending Set
        /// </summary>
        public string PatientName { get { return base.dataObject.patientname; } set { base.dataObject.patientname = value; } }

        /// <summary>
        /// Date the Paperless Registration Form Pending Set was requested for review
        /// </summary>
        public DateTime RequestDate { get { return base.dataObject.requestdate; } set { base.dataObject.requestdate = value; } }

        /// <summary>
        /// Status of the Paperless Registration Form Pending Set
        /// </summary>
        public long Status { get { return base.dataObject.status; } set { base.dataObject.status = value; } }

        /// <summary>
        /// Gets and sets the patient encounter number for the Paperless Registration Form Pending Set
        /// </summary>
        public string PatientEncounter { get { return base.dataObject.patientencounter; } set { base.dataObject.patientencounter = value; } }

        /// <summary>
        /// Gets and sets the patient chart number for the Paperless Registration Form Pending Set
        /// </summary>
        public long ChartID { get { return base.dataObject.patientchtnum; } set { base.dataObject.patientchtnum = value; } }

        /// <summary>
        /// Gets a list of Paperless Registration Form Pending Set Xitem records that are incomplete for a pending set
        /// </summary>
        /// <param name="dataSourceName">The name of the data source</param>
        /// <param name="prfPendingSetID">The pending set ID</param>
        public static PrfPendingSetXitemList GetIncompleteDocumentsForPrfPendingSetID(string dataSourceName, long prfPendingSetID) {
            // A new data-access object is created per call and bound to the named data source, so
            // each static method works only against the source it is given.
            PaperlessRegistrationFormsDataAccess prfda = new PaperlessRegistrationFormsDataAccess(dataSourceName);
            return prfda.GetIncompleteDocumentsForPrfPendingSetID(prfPendingSetID);
        }

        /// <summary>
        /// Gets a list of Packet records associated with a particular PrfPendingSet
        /// </summary>
        /// <param name="dataSourceName">The name of the data source</param>
        /// <param name="prfPendingSetID">The pending set ID</param>
        public static PrfPacketList GetPrfPacketsForPrfPendingSetID(string dataSourceName, long prfPendingSetID) {
            PaperlessRegistrationFormsDataAccess prfda = new PaperlessRegistrationFormsDataAccess(dataSourceName);
            return prfda.GetPrfPacketsForPrfPendingSetID(prfPendingSetID);
        }

        /// <summary>
        /// Gets a Paperless Registration Form Pending Set by ID
        /// </summary>
        /// <param name="dataSourceName">The name of the data source</param>
        /// <param name="prfpendingsetID">The pending set ID</param>
        public static PrfPendingSet GetPrfPendingSetByID(string dataSourceName, long prfpendingsetID) {
            PaperlessRegistrationFormsDataAccess prfda = new PaperlessRegistrationFormsDataAccess(dataSourceName);
            return prfda.GetPrfPendingSetByID(prfpendingsetID);
        }

        /// <summary>
        /// Gets a list of Paperless Registration Form Pending Set records with a patient MPI field
        /// </summary>
        /// <param name="dataSourceName">The name of the data source</param>
        /// <param name="MPI">The patient MPI</param>
        /// <returns>List of prf pending sets</returns>
        public static PrfPendingSetList GetPrfPendingSetsByPatientMPI(string dataSourceName, string MPI) {
            PaperlessRegistrationFormsDataAccess prfda = new PaperlessRegistrationFormsDataAccess(dataSourceName);
            return prfda.GetPrfPendingSetsByPatientMPI(MPI);
        }

        /// <summary>
        /// Gets a list of Paperless Registration Form Pending Set Xitem records for a pending set
        /// </summary>
        /// <param name="dataSourceName">The name of the data source</param>
        /// <param name="prfPendingSetID">The pending set ID</param>
        public static PrfPendingSetXitemList GetPrfPendingSetXitemsForPrfPendingSetID(string dataSourceName, long prfPendingSetID) {
            PaperlessRegistrationFormsDataAccess prfda = new PaperlessRegistrationFormsDataAccess(dataSourceName);
            return prfda.GetPrfPendingSetXitemsForPrfPendingSetID(prfPendingSetID);
        }

        /// <summary>
        /// Determines if the PRF Pending Set has expired
        /// </summary>
        /// <param name="prfPendingSet">The Paperless Registration form pending set</param>
        /// <param name="dataSourceName">The name of the data source</param>
        /// <returns>Whether the Paperless Registration Form Pending Set has expired</returns>
        public static bool IsExpired(PrfPendingSet prfPendingSet, string dataSourceName) {
            // RequestDate is read from the set, so a null set is rejected before the time
            // arithmetic.
            Guard.VerifyArgumentNotNull(prfPendingSet, "prfPendingSet");

            // Uses the data source's clock rather than the local machine's, so the age is measured
            // on the same clock that stored RequestDate. The comparison is strictly greater-than:
            // at exactly 2.0 hours the set is still not expired. A RequestDate later than the data
            // source time gives a negative age and is never expired.
            return DataSource.GetDataSourceTime(dataSourceName).Subtract(prfPendingSet.RequestDate).TotalHours > Meldanix.Core.Applications.PaperlessRegistrationForms.PrfPendingSet.PacketExpirationTimeLimit;
        }

        /// <summary>
        /// Returns null when the data access yields no chart for the given CSN, so callers must
        /// handle a missing chart.
        /// </summary>
        public static long? GetChartIDByCSN(string dataSourceName, string CSN) {
            PaperlessRegistrationFormsDataAccess prfda = new PaperlessRegistrationFormsDataAccess(dataSourceName);
            return prfda.GetChartIDByCSN(CSN);
        }

        /// <summary>
        /// Always inserts rather than updating. The ID is read from the set after Insert, so it is
        /// the value the set holds once Insert returns.
        /// </summary>
        public static long Save(string dataSourceName, Meldanix.Core.Applications.PaperlessRegistrationForms.PrfPendingSet prfPendingSet) {
            // Checked before the data-access object is created, so a null set never reaches
            // Insert.
            Guard.VerifyArgumentNotNull(prfPendingSet, "prfPendingSet");

            PaperlessRegistrationFormsDataAccess dataAccess = new PaperlessRegistrationFormsDataAccess(dataSourceName);
            dataAccess.Insert(prfPendingSet);
            return prfPendingSet.ID;
        }

        /// <summary>
        /// Changing the request date restarts the expiry window that IsExpired measures from it.
        /// </summary>
        public static void UpdatePrfPendingSetRequestDate(string dataSourceName, long prfPendingSetID, DateTime requestDate) {
            PaperlessRegistrationFormsDataAccess prfda = new PaperlessRegistrationFormsDataAccess(dataSourceName);
            prfda.UpdatePrfPendingSetRequestDate(prfPendingSetID, requestDate);
        }

        /// <summary>
        /// Stores the status by set ID without loading the set, so an already loaded PrfPendingSet
        /// keeps its old Status value.
        /// </summary>
        public static void UpdatePrfPendingSetStatus(string dataSourceName, long prfPendingSetID, PrfPendingSetStatus status) {
            PaperlessRegistrationFormsDataAccess prfda = new PaperlessRegistrationFormsDataAccess(dataSourceName);
            prfda.UpdatePrfPendingSetStatus(prfPendingSetID, status);
        }
    }
}

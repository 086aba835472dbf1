using System;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using System.Collections.Generic;

namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// Used to store the joined table info for the notices and mpix and facility tables.
    /// </summary>
    public class MpiXNoticeXFacility : CoreDataObjectContainerDataSourceBased<mpixnoticexfacility>
    {
        #region Public Properties

        /// <summary>
        /// Gets the Mpi ID
        /// </summary>
        public long MpiID
        {
            get => dataObject.mpinum;
            private set => dataObject.mpinum = value;
        }

        /// <summary>
        /// Gets the UDD Notice ID
        /// </summary>
        public long NoticeID
        {
            get => dataObject.noticenum;
            private set => dataObject.noticenum = value;
        }

        /// <summary>
        /// Gets the Facility ID
        /// </summary>
        public long FacilityID
        {
            get => dataObject.facilitynum;
            private set => dataObject.facilitynum = value;
        }

        #endregion

        public MpiXNoticeXFacility() { }

        #region Public Static Methods

        /// <summary>
        /// Returns a dictionary of facility ids mapped to counts of notices of interest for the patient with the passed mpiid.
        /// Only facilities with at least one notice sent will be included.
        /// </summary>
        /// <param name="dataSourceName">The datasource name.</param>
        /// <param name="mpiID">The mpiid to check notice counts on; may not be 0.</param>
        /// <returns>A dictionary of facility ids mapped to the counts of notices of interest.</returns>
        public static Dictionary<long, long> GetNoticeCountByFacility(string dataSourceName, long mpiID)
        {
            MpiXNoticeXFacilityDataAccess dataAccess = new MpiXNoticeXFacilityDataAccess(dataSourceName);
            return dataAccess.GetNoticeCountByFacility(mpiID);
        }

        /// <summary>
        /// Performs an update to the NoticeXFacility table for a given patient and facility.
        /// </summary>
        internal static void UpdatePatientNotices(string dataSourceName, long mpiID, long facilityID, IEnumerable<long> noticeIDs)
        {
            // Replaces instead of merging: every notice for this patient and facility is removed
            // first, so an empty or null id list clears them all.
            deleteAll(dataSourceName, mpiID, facilityID);
            // Insert only when there are ids, so an empty list leaves the pair with no notices.
            if (noticeIDs.HasItems())
            {
                add(dataSourceName, mpiID, facilityID, noticeIDs);
            }
        }

        #endregion

        /// <summary>
        /// One insert per id; a repeated id is inserted again, and a failure part way leaves the
        /// earlier rows in place after the delete has already run.
        /// </summary>
        private static void add(string dataSourceName, long mpiID, long facilityID, IEnumerable<long> noticeIDs)
        {
            MpiXNoticeXFacilityDataAccess dataAccess = new MpiXNoticeXFacilityDataAccess(dataSourceName);
            foreach (long nID in noticeIDs)
            {
                MpiXNoticeXFacility notice = new MpiXNoticeXFacility
                {
                    MpiID = mpiID,
                    NoticeID = nID,
                    FacilityID = facilityID
                };
                dataAccess.Insert(notice);
            }
        }

        private static void deleteAll(string dataSourceName, long mpiID, long facilityID)
        {
            MpiXNoticeXFacilityDataAccess dataAccess = new MpiXNoticeXFacilityDataAccess(dataSourceName);
            dataAccess.DeleteAll(mpiID, facilityID);
        }
    }
}

using System.Linq;
using Meldanix.Core.Healthcare.Data;

namespace Meldanix.Core.Healthcare.Services
{
    public class ConfidentialityCodeXPatientService : IConfidentialityCodeXPatientService
    {
        private readonly Session _session;

        public ConfidentialityCodeXPatientService(Session session)
        {
            _session = session;
        }

        /// <summary>
        /// Returns true if the session contains a user associated with at least one User Group that
        /// can access all of the non VVIP Confidentialitycode objects associated with this Mpi number.
        /// Otherwise false.
        /// </summary>
        /// <param name="mpiID"></param>
        /// <returns>Return true if the session contains a user associated with at least one User Group that
        /// can access all of the non VVIP Confidentialitycode objects associated with this Mpi number.
        /// Otherwise false</returns>
        /// <remarks>
        /// Visitors:
        /// Joe has User Group 1, and 2.
        ///     User Group 1 can access Confidentialitycode 1, 2, and 3
        ///     User Group 2 can access Confidentialitycode 4
        /// Joe will have access to Visitors that are associated with Confidentialitycodes 1-3.
        /// Joe will have access to Visitors that are associated with Confidentialitycode 4.
        /// Joe will have access to Visitors that are associated with Confidentialitycodes 2 and 4.
        /// 
        /// Joe will not have access to Visitors that are associated with Confidentialitycodes 1 and 4.
        /// Joe also will not have access to Visitors that are associated with a Confidentialitycode
        /// which is not associated with any Usergroup.
        /// 
        /// Patients:
        /// Both patients above are associated with mpiNum 1.
        /// If Joe has access to either or both of the visitors when searching for the Patient he will open it.
        /// If Joe does not have access to either visitor he will not see the Patient in his search results.
        /// 
        /// Additionally:
        /// If the mpiNum is a Visitor and it is associated with one or more VVIP Confidentialitycodes,
        /// and the session is a user with the rights to see that Visitor, true will still be returned.
        /// 
        /// </remarks>
        public bool HasAccess(long mpiID)
        {
            // This set is cached in the session, so it reflects the user's groups at the time it
            // was first loaded.
            var userConfidentialityCodeIDs = UserGroupXConfidentialityCode.GetConfidentialityCodeIDs(_session);

            var confidentialityCodeIDs = new ConfidentialityCodeXPatientDataAccess(
                _session.DataSourceName).GetNonVVIPConfidentialityCodeIDs(mpiID);

            // Every non-VVIP code on the patient must be in the user's set. A patient with no such
            // codes gives true, since All over an empty list is true.
            return confidentialityCodeIDs.All(userConfidentialityCodeIDs.Contains);
        }

        public bool IsVVIP(long mpiID)
        {
            return new ConfidentialityCodeXPatientDataAccess(_session.DataSourceName).IsVVIP(mpiID);
        }
    }
}

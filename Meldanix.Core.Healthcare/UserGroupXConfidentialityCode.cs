using System.Collections.Generic;
using Meldanix.Core.Healthcare.Services;
using FenteLor;

namespace Meldanix.Core.Healthcare
{
    /// <summary>
    /// Represents a collection of associated Usergroup and Confidentialitycode objects.
    /// </summary>
    public class UserGroupXConfidentialityCode: CoreDataObjectContainerSessionBased<mrusergxconfcode>
    {
        /// <summary>
        /// Return the IDs of all Confidentialitycode objects associated with the User Groups associated with the user of the session.
        /// </summary>
        /// <param name="session"></param>
        /// <returns>A list of Confidentialitycode IDs.</returns>
        /// <remarks>
        /// If the session does not contain a value for CacheKey.HealthcareConfidentialityCodeIDs,
        /// one will be loaded.
        /// </remarks>
        public static IEnumerable<long> GetConfidentialityCodeIDs(Session session)
        {
            // The result is cached in the session, so group changes take effect only in a new
            // session.
            return new UserGroupXConfidentialityCodeService(session).GetConfidentialityCodeIDs();
        }
    }
}

/*
 * Gets the confidentiality code IDs for the session user. It loads them from the data access layer
 * on first use and stores them in the session cache under HealthcareConfidentialityCodeIDs; later
 * calls return the cached sequence.
 */
using System.Collections.Generic;
using Meldanix.Core.Healthcare.Data;

namespace Meldanix.Core.Healthcare.Services
{
    public class UserGroupXConfidentialityCodeService : IUserGroupXConfidentialityCodeService
    {
        private readonly Session _session;

        public UserGroupXConfidentialityCodeService(Session session)
        {
            _session = session;
        }

        public IEnumerable<long> GetConfidentialityCodeIDs()
        {
            if (!_session.Cache.ContainsKey(CacheKey.HealthcareConfidentialityCodeIDs))
            {
                IEnumerable<long> confidentialityCodeIDs = new UserGroupXConfidentialityCodeDataAccess(_session.DataSourceName).GetConfidentialityCodeIDs(_session.User.ID);
                _session.Cache.AddItem(CacheKey.HealthcareConfidentialityCodeIDs, confidentialityCodeIDs, true);
                // The first call returns the freshly loaded sequence itself, the same object that
                // was placed in the cache.
                return confidentialityCodeIDs;
            }

            return _session.Cache.GetItem(CacheKey.HealthcareConfidentialityCodeIDs) as IEnumerable<long>;
        }
    }
}

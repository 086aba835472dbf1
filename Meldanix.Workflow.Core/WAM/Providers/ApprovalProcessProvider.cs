/*
 * Serves approval processes as a singleton, reading per-data-source lists from the data source
 * cache and per-session lists from the session cache. Lookups by id go through the per-data-source
 * list, so a single process and the full list for a source come from the same cached data.
 */
using Microsoft.Extensions.DependencyInjection;
using Meldanix.Providers;
using Meldanix.Workflow.Internal;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.WAM;
using Meldanix.Workflow.WAM.Providers;

namespace Meldanix.Workflow.Core.WAM.Providers
{
    [DependencyInjected(ServiceLifetime.Singleton, typeof(IApprovalProcessProvider))]
    internal class ApprovalProcessProvider : IApprovalProcessProvider
    {
        /// <summary>
        /// Holds the per-data-source process lists; GetApprovalProcess reaches it only through
        /// GetApprovalProcessess.
        /// </summary>
        private readonly IDataSourceCache _dataSourceCache;
        private readonly ISessionCache _sessionCache;

        public ApprovalProcessProvider(IDataSourceCache dataSourceCache, ISessionCache sessionCache)
        {
            Shared.Guard.VerifyArgumentNotNull(dataSourceCache, nameof(dataSourceCache));
            Shared.Guard.VerifyArgumentNotNull(sessionCache, nameof(sessionCache));

            _dataSourceCache = dataSourceCache;
            _sessionCache = sessionCache;
        }

        public IApprovalProcess GetApprovalProcess(string dataSourceName, long id)
        {
            Shared.Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Shared.Guard.VerifyArgumentGreaterThanEqualZero(id, nameof(id));

            // An id of zero returns null at once, with no cache lookup.
            if (id == 0)
            {
                return null;
            }

            // Any other id is searched for in the whole cached list for that data source, so an id
            // is matched only within that one source.
            return GetApprovalProcessess(dataSourceName).Find(id);
        }

        public ICoreObjectList<IApprovalProcess> GetApprovalProcessess(string dataSourceName)
        {
            Shared.Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

            return _dataSourceCache.GetApprovalProcesses(dataSourceName);
        }

        public ICoreObjectList<IApprovalProcess> GetAllApprovalProcessesForSession(ISession session)
        {
            Shared.Guard.VerifyArgumentNotNull(session, nameof(session));

            return _sessionCache.GetAllApprovalProcesses(session);
        }
    }
}

/*
 * Resolves workflow actions either for a whole data source, through the data source cache, or for
 * a user session, through the session cache. Each single-action lookup reuses the matching list
 * method and searches that list by ID, so it sees the same actions as the list overload.
 */
using Meldanix.Workflow.Internal;
using Meldanix.Workflow.Providers;
using Microsoft.Extensions.DependencyInjection;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Core.Providers
{
    [DependencyInjected(ServiceLifetime.Scoped, typeof(IActionProvider))]
    internal class ActionProvider : IActionProvider
    {
        private readonly IDataSourceCache _dataSourceCache;
        private readonly ISessionCache _sessionCache;

        public ActionProvider(IDataSourceCache dataSourceCache, ISessionCache sessionCache)
        {
            Guard.VerifyArgumentNotNull(dataSourceCache, nameof(dataSourceCache));
            Guard.VerifyArgumentNotNull(sessionCache, nameof(sessionCache));

            _dataSourceCache = dataSourceCache;
            _sessionCache = sessionCache;
        }

        public IAction GetAction(string dataSourceName, long id)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentGreaterThanEqualZero(id, nameof(id));

            // An ID of 0 returns null without reading any cache, so 0 can be passed to mean no
            // action.
            if (id == 0)
                return null;

            return GetActions(dataSourceName).Find(id);
        }

        public IAction GetAction(Meldanix.ISession session, long id)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentGreaterThanEqualZero(id, nameof(id));

            if (id == 0)
                return null;

            return GetActions(session).Find(id);
        }

        public Meldanix.ICoreObjectList<IAction> GetActions(string dataSourceName)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

            return _dataSourceCache.GetActions(dataSourceName);
        }

        /// <summary>
        /// Session lookups go straight to the session cache, with no service-account fallback of
        /// the kind some other providers here use.
        /// </summary>
        public Meldanix.ICoreObjectList<IAction> GetActions(Meldanix.ISession session)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));

            return _sessionCache.GetActions(session);
        }
    }
}

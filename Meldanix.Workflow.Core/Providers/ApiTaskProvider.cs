/*
 * Supplies API tasks from the data source cache or the session cache. For a session, service
 * accounts are redirected to the full data-source list, while other users get the session cache's
 * list. Each single-task lookup searches whichever list the matching overload returns.
 */
using Meldanix.Workflow.Internal;
using Meldanix.Workflow.Providers;
using Microsoft.Extensions.DependencyInjection;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Core.Providers
{
    [DependencyInjected(ServiceLifetime.Scoped, typeof(IApiTaskProvider))]
    internal class ApiTaskProvider : IApiTaskProvider
    {
        private readonly IDataSourceCache _dataSourceCache;
        private readonly ISessionCache _sessionCache;

        public ApiTaskProvider(IDataSourceCache dataSourceCache, ISessionCache sessionCache)
        {
            Guard.VerifyArgumentNotNull(dataSourceCache, nameof(dataSourceCache));
            Guard.VerifyArgumentNotNull(sessionCache, nameof(sessionCache));

            _dataSourceCache = dataSourceCache;
            _sessionCache = sessionCache;
        }

        public Meldanix.ICoreObjectList<IApiTask> GetApiTasks(string dataSourceName)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

            return _dataSourceCache.GetApiTasks(dataSourceName);
        }

        public Meldanix.ICoreObjectList<IApiTask> GetApiTasks(Meldanix.ISession session)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));

            // A service account's session is resolved by its DataSourceName, so it sees the same
            // list as GetApiTasks(string) rather than a session-cached one.
            if (session.User.IsServiceAccount)
            {
                return GetApiTasks(session.DataSourceName);
            }

            return _sessionCache.GetApiTasks(session);
        }

        public IApiTask GetApiTask(string dataSourceName, long id)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentGreaterThanEqualZero(id, nameof(id));

            // ID 0 short-circuits to null, so no cache is loaded for it.
            if (id == 0)
                return null;

            return GetApiTasks(dataSourceName).Find(id);
        }

        public IApiTask GetApiTask(Meldanix.ISession session, long id)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentGreaterThanEqualZero(id, nameof(id));

            if (id == 0)
                return null;

            // Goes through GetApiTasks(session), so the service-account redirect applies here too.
            return GetApiTasks(session).Find(id);
        }
    }
}

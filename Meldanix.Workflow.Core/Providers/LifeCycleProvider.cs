/*
 * Supplies life cycles for a data source or a session, either from the caches or, in the NoCache
 * variants, straight from ILifeCycleDataAccess. When a service account makes a session call, it
 * falls back to the data-source-wide list. Other users go through the session cache or the
 * per-session data access query. Single life-cycle lookups search the list returned by the
 * matching cached overload.
 */
using Meldanix.Types;
using Meldanix.Workflow.Data;
using Meldanix.Workflow.Internal;
using Meldanix.Workflow.Providers;
using System.Linq;
using Microsoft.Extensions.DependencyInjection;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;

namespace Meldanix.Workflow.Core.Providers
{
    [DependencyInjected(ServiceLifetime.Scoped, typeof(ILifeCycleProvider))]
    internal class LifeCycleProvider : ILifeCycleProvider
    {
        private readonly IDataSourceCache _dataSourceCache;
        private readonly ISessionCache _sessionCache;
        private readonly ILifeCycleDataAccess _lifeCycleDataAccess;

        public LifeCycleProvider(IDataSourceCache dataSourceCache, ISessionCache sessionCache, ILifeCycleDataAccess lifeCycleDataAccess)
        {
            Guard.VerifyArgumentNotNull(dataSourceCache, nameof(dataSourceCache));
            Guard.VerifyArgumentNotNull(sessionCache, nameof(sessionCache));
            Guard.VerifyArgumentNotNull(lifeCycleDataAccess, nameof(lifeCycleDataAccess));
            
            _dataSourceCache = dataSourceCache;
            _sessionCache = sessionCache;
            _lifeCycleDataAccess = lifeCycleDataAccess;
        }

        public Meldanix.ICoreObjectList<ILifeCycle> GetLifeCycles(string dataSourceName)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

            return _dataSourceCache.GetLifeCycles(dataSourceName);
        }

        public Meldanix.ICoreObjectList<ILifeCycle> GetLifeCyclesNoCache(string dataSourceName)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

            // Reads every life cycle for the data source from the data access layer, bypassing the
            // cache, and returns it in the order that layer gives.
            return _lifeCycleDataAccess.GetAllLifeCycles(dataSourceName);
        }

        public Meldanix.ICoreObjectList<ILifeCycle> GetLifeCycles(Meldanix.ISession session)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));

            if (session.User.IsServiceAccount)
            {
                return GetLifeCycles(session.DataSourceName);
            }

            return _sessionCache.GetLifeCycles(session);
        }

        public Meldanix.ICoreObjectList<ILifeCycle> GetLifeCyclesNoCache(Meldanix.ISession session)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));

            Meldanix.ICoreObjectList<ILifeCycle> allLifecycles;

            // Service accounts read all life cycles of the data source; other users read the
            // session-specific set.
            if (session.User.IsServiceAccount)
            {
                allLifecycles = _lifeCycleDataAccess.GetAllLifeCycles(session.DataSourceName);
            }
            else
            {
                allLifecycles = _lifeCycleDataAccess.GetAllLifeCyclesForSession(session);
            }

            // Results from either branch are sorted by NameLocalized into a new list, so names
            // Beta then Alpha come back as Alpha, Beta; the data-source NoCache overload does no
            // such sorting.
            return new Meldanix.Common.Core.CoreObjectList<ILifeCycle>(allLifecycles.OrderBy(o => o.NameLocalized));
        }

        public ILifeCycle GetLifeCycle(string dataSourceName, long id)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentGreaterThanEqualZero(id, nameof(id));

            // ID 0 returns null before any cache is read.
            if (id == 0)
                return null;

            return GetLifeCycles(dataSourceName).Find(id);
        }

        public ILifeCycle GetLifeCycle(Meldanix.ISession session, long id)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentGreaterThanEqualZero(id, nameof(id));

            if (id == 0)
                return null;

            // Searches the list from GetLifeCycles(session), so a service account looks up its ID
            // in the data-source list.
            return GetLifeCycles(session).Find(id);
        }
    }
}

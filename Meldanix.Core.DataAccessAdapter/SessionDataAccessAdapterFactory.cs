/*
 * Builds session adapters around either a DatabaseContext or a data source name. The short
 * overloads create a data context from that context or name, add a new RegisterDataCache, and pass
 * both to the longer overloads that construct the adapter. Only the DatabaseContext path supplies
 * a session cache, and the name-only path supplies no clock.
 */
namespace Meldanix.Core.DataAccessAdapter
{
    using Meldanix.Core.Data;
    using Meldanix.Core.Infrastructure;
    using Meldanix.Data;
    using Meldanix.PlatformRuntimeServices;
    using System;

    public class SessionDataAccessAdapterFactory : ISessionDataAccessFactory
    {
        public ISessionDataAccess Create(DatabaseContext dbContext, IClock clock, ISessionObjectCache sessionCache)
        {
            // All three arguments are checked before the data context is created from dbContext.
            if (dbContext == null)
            {
                throw new ArgumentNullException("dbContext");
            }
            if (clock == null)
            {
                throw new ArgumentNullException("clock");
            }
            if (sessionCache == null)
            {
                throw new ArgumentNullException("sessionCache");
            }
            return this.Create(dbContext, clock, sessionCache, SessionDataContext.Create(dbContext), new SessionDataAccessAdapter.RegisterDataCache());
        }

        public ISessionDataAccess Create(DatabaseContext dbContext, IClock clock, ISessionObjectCache sessionCache, ISessionDataContext context, SessionDataAccessAdapter.RegisterDataCache registerDataCache)
        {
            // No checks here; context and registerDataCache are passed on as given.
            return new SessionDataAccessAdapter(dbContext, clock, sessionCache, context, registerDataCache);
        }

        /// <summary>
        /// The clock argument is passed on, so the adapter built here can heartbeat and register
        /// expiring tokens.
        /// </summary>
        public ISessionDataAccess Create(string dataSourceName, IClock clock)
        {
            // The data context is created before the longer overload checks the name and clock.
            return this.Create(dataSourceName, clock, SessionDataContext.Create(dataSourceName), new SessionDataAccessAdapter.RegisterDataCache());
        }

        public ISessionDataAccess Create(string dataSourceName, IClock clock, ISessionDataContext context, SessionDataAccessAdapter.RegisterDataCache registerDataCache)
        {
            // Validates the name and clock for both the short overload and direct callers; context
            // and registerDataCache are not checked.
            if (string.IsNullOrEmpty(dataSourceName))
            {
                throw new ArgumentNullException("dataSourceName");
            }
            if (clock == null)
            {
                throw new ArgumentNullException("clock");
            }
            return new SessionDataAccessAdapter(dataSourceName, clock, context, registerDataCache);
        }

        public ISessionDataAccess Create(string dataSourceName)
        {
            if (string.IsNullOrEmpty(dataSourceName))
            {
                throw new ArgumentNullException("dataSourceName");
            }
            // The adapter built on this path has no clock.
            return this.Create(dataSourceName, SessionDataContext.Create(dataSourceName), new SessionDataAccessAdapter.RegisterDataCache());
        }

        public ISessionDataAccess Create(string dataSourceName, ISessionDataContext context, SessionDataAccessAdapter.RegisterDataCache registerDataCache)
        {
            // No checks here; the name is passed on as given.
            return new SessionDataAccessAdapter(dataSourceName, context, registerDataCache);
        }
    }
}

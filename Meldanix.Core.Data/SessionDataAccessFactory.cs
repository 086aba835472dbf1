/*
 * Builds SessionDataAccess through three overloads that match its constructors, checking arguments
 * first. A null dependency, or a null or empty datasource name, raises ArgumentNullException. The
 * overload that takes only a datasource name leaves the clock to the constructor, which creates a
 * DatabaseClock. Both overloads that take a datasource name end up with the shared static session
 * cache, while the first overload uses the cache it is given.
 */
using System;
using Meldanix.Data;
using Meldanix.PlatformRuntimeServices;

namespace Meldanix.Core.Data
{
    /// <summary>
    /// This class implements <see cref="ISessionDataAccessFactory"/> interface.
    /// </summary>
    internal class SessionDataAccessFactory : ISessionDataAccessFactory
    {
        /// <inheritdoc/>
        public ISessionDataAccess Create(DatabaseContext dbContext, IClock clock, ISessionObjectCache sessionCache)
        {
            // These reassignments only throw on null; the values passed on are unchanged.
            dbContext = dbContext ?? throw new ArgumentNullException(nameof(dbContext));
            clock = clock ?? throw new ArgumentNullException(nameof(clock));
            sessionCache = sessionCache ?? throw new ArgumentNullException(nameof(sessionCache));

            return new SessionDataAccess(dbContext, clock, sessionCache);
        }
        
        /// <inheritdoc/>
        public ISessionDataAccess Create(string datasourceName, IClock clock)
        {
            if (string.IsNullOrEmpty(datasourceName))
            {
                throw new ArgumentNullException(nameof(datasourceName));
            }

            clock = clock ?? throw new ArgumentNullException(nameof(clock));

            return new SessionDataAccess(datasourceName, clock);
        }

        /// <inheritdoc/>
        public ISessionDataAccess Create(string datasourceName)
        {
            if (string.IsNullOrEmpty(datasourceName))
            {
                throw new ArgumentNullException(nameof(datasourceName));
            }

            return new SessionDataAccess(datasourceName);
        }
    }    
}

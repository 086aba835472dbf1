using System;
using Meldanix.Data;
using Meldanix.PlatformRuntimeServices;

namespace Meldanix.Core
{
    /// <summary>
    /// Represents a clock to get the time at a database
    /// All codes that requires coordination between server should use this class.
    /// </summary>
    public sealed class DatabaseClock : IClock
    {
        private readonly string _datasourceName;

        /// <summary>
        /// Creates a DatabaseClock
        /// </summary>
        /// <param name="datasourceName">The data source whose clock is read</param>
        public DatabaseClock(string datasourceName)
        {
            // A null name fails here rather than at the first time read.
            _datasourceName = datasourceName ?? throw new ArgumentNullException("datasourceName");
        }

        /// <summary>
        /// Gets Coordinated Universal Time (UTC) of the system underlying the database.
        /// </summary>
        /// <returns>
        /// A coordinated universal time (UTC)
        /// </returns>
        public DateTime GetCurrentTimeUTC()
        {
            // The time is read from the database on every call, so servers sharing one data source
            // see the same clock.
            return DBUtils.GetUTCDatabaseTime(_datasourceName);
        }
    }
}

/*
 * Supplies the current UTC time by asking the database behind a named datasource on every call,
 * with no caching.
 */
using Meldanix.Data;
using System;

namespace Meldanix.PlatformRuntimeServices
{
    #region Internal Implementations

    internal sealed class DatabaseClock : IClock
    {
        private readonly string _datasourceName;

        public DatabaseClock(string datasourceName)
        {
            _datasourceName = datasourceName ?? throw new ArgumentNullException(nameof(datasourceName));
        }

        public DateTime GetCurrentTimeUTC()
        {
            return DBUtils.GetUTCDatabaseTime(_datasourceName);
        }
    }

    #endregion
}

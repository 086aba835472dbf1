/*
 * Supplies lock timestamps from the database's clock rather than the local machine's, opening a
 * new database context on every call and converting the database's date-time offset to UTC.
 */
using System;
using BRARENEX.Interop.LeaseLocks.StorageProvider;
using BRARENEX.Interop.Utilities;
using BRARENEX.Interop.OnBaseLeaseLocks.DatabaseContextProvider;

namespace BRARENEX.Interop.OnBaseLeaseLocks.StorageProvider
{
    /// <inheritdoc />
    public sealed class OnBaseTimeProvider : ITimeProvider
    {
        private readonly IDatabaseContextProvider _contextProvider;

        /// <summary>
        /// Constructs an instance of an <see cref="OnBaseTimeProvider"/>
        /// </summary>
        /// <param name="databaseContextProvider">The backing database's <see cref="IDatabaseContextProvider"/></param>
        public OnBaseTimeProvider(IDatabaseContextProvider databaseContextProvider)
        {
            // The provider is only stored here, and no database work happens until GetUtcTime is
            // called.
            Guard.VerifyArgumentNotNull(databaseContextProvider, nameof(databaseContextProvider));
            _contextProvider = databaseContextProvider;
        }

        /// <inheritdoc />
        public DateTime GetUtcTime() => _contextProvider.CreateDatabaseContext().GetDatabaseDateTimeOffset().UtcDateTime;
    }
}

using Meldanix.Common;
using System;

namespace Meldanix.Core.FHIR
{
    /// <summary>
    /// Provides DateTime information.
    /// </summary>
    public sealed class DateTimeProvider : IDateTimeProvider
    {
        /// <summary>
        /// Name of the data source.
        /// </summary>
        private readonly string _dataSourceName;

        /// <summary>
        /// Initializes a new instance of the <see cref="DateTimeProvider"/> class.
        /// </summary>
        /// <param name="dataSource">
        /// Represents the source of data, commonly a database.
        /// </param>
        public DateTimeProvider(IDataSource dataSource)
        {
            // The constructor rejects a null source before Name is read from it.
            Guard.VerifyArgumentNotNull(dataSource, nameof(dataSource));

            // Only the name is kept, not the source object, and every later time query is routed
            // through that name.
            _dataSourceName = dataSource.Name;
        }

        /// <summary>
        /// Gets the UTC Date and time of the data source server.
        /// </summary>
        /// <returns>
        /// The UTC DateTime that represents the current date and time of the data
        /// source server.
        /// </returns>
        public DateTime GetDateTimeUTC()
        {
            // The time comes from the data source server rather than from this machine's local
            // clock, so timestamps taken through this provider agree with that server.
            return DataSource.GetUTCDataSourceTime(_dataSourceName);
        }
    }
}

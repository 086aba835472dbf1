using FenteLor;
using System;

namespace Meldanix.Core.ExternalListener 
{
    /// <summary>
    /// Provides utility methods for database communication.
    /// </summary>
    internal class ExternalDatabaseUtilities : IDatabaseUtilities
    {
        #region Fields
        private readonly string _datasourceName;
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="ExternalDatabaseUtilities"/> class.
        /// </summary>
        /// <param name="datasourceName">Name of the datasource.</param>
        public ExternalDatabaseUtilities(string datasourceName)
        {
            // A null name is rejected here so that key generation and time lookups never run
            // without a datasource.
            _datasourceName = datasourceName ?? throw new ArgumentNullException(nameof(datasourceName));
        }

        #region IDatabaseUtilities Implementation
        /// <summary>
        /// Keys are drawn from the named datasource; by default they come from the vendor key
        /// space.
        /// </summary>
        public long GenerateLegacyKey(LegacyKeys legacyKeys = LegacyKeys.ExternalEventNum)
        {
            return KeyGenerator.GenerateLegacyKey(_datasourceName, legacyKeys);
        }
        /// <summary>
        /// Uses the database clock rather than the local machine clock, so timestamps agree across
        /// servers.
        /// </summary>
        public DateTime GetDatabaseTime()
        {
            return DataSource.GetDataSourceTime(_datasourceName);
        }
        #endregion
    }
}

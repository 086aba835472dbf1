using System.Configuration;
using Meldanix.Data.Utils;

namespace Meldanix.Data.DataProvider.DatabaseOperation
{
    /// <summary>
    /// Represents configuration settings that apply when creating database operations
    /// against a data source.
    /// </summary>
    /// <remarks>
    /// This class exists strictly for use internally in the data provider infrastructure,
    /// not by normal application code.
    /// </remarks>
    public sealed class DatabaseOperationProviderConfiguration
    {
        /// <summary>
        /// The connection string used when opening a connection to the target data source.
        /// </summary>
        public ConnectionStringSettings ConnectionString { get; }
        /// <summary>
        /// True if the connection is allowed (and assumed) to support 64-bit integers.
        /// </summary>
        public bool Use64BitIntegers { get; internal set; }
        /// <summary>
        /// True if the connection supports storage of unicode strings.
        /// </summary>
        public bool UseUnicode { get; internal set; }

        /// <summary>
        /// True if the connection is assumed to point to a OnBase custom's database;
        /// False if it should be presumed to be a custom schema in a non OnBase database.
        /// </summary>
        public bool IsOnBaseDatabase { get; internal set; }

        /// <summary>
        /// The logger used  when performing database operations
        /// </summary>
        public Logger Logger { get; internal set; }

        /// <summary>
        /// Only the connection string is required here. The flags and the logger keep their
        /// defaults (false, null) until internal code sets them.
        /// </summary>
        public DatabaseOperationProviderConfiguration (ConnectionStringSettings settings)
        {
            // A null settings object is rejected, so ConnectionString is never null afterwards.
            Guard.VerifyArgumentNotNull (settings, "settings", null);
            this.ConnectionString = settings;
        }
    }
}

using System.Data.SqlClient;
using Meldanix.Data.DataProvider.DatabaseOperation;

namespace Meldanix.Data.SqlServer.DatabaseOperation
{
    /// <summary>
    /// Creates the SqlServerDatabaseReader implementation that matches the data operation configuration.
    /// </summary>
    internal class DatabaseReaderFactory
    {
        /// <summary>
        /// Read on every Create call, so each reader follows the configuration given at
        /// construction.
        /// </summary>
        private DataOperationConfiguration _config;

        internal DatabaseReaderFactory(DataOperationConfiguration dataOperationConfiguration)
        {
            _config = dataOperationConfiguration;
        }

        /// <summary>
        /// Creates a database reader, using the OnBase reader when the configuration targets an OnBase database.
        /// </summary>
        /// <param name="sqlDataReader">The SQL data reader.</param>
        /// <returns></returns>
        internal DatabaseReader Create(SqlDataReader sqlDataReader)
        {
            // The OnBase reader also receives Use64BitIntegers; the plain reader takes no
            // configuration.
            if (_config.IsOnBaseDatabase)
            {
                return new SqlServerOnBaseDatabaseReader(sqlDataReader, _config.Use64BitIntegers);
            }
            else
            {
                return new SqlServerDatabaseReader(sqlDataReader);
            }
        }
    }
}

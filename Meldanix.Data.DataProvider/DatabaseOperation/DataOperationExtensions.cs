/*
 * Adds an extension that creates a connection from a DatabaseOperationProvider and logs any
 * failure against the named data source.
 */
using System;
using Meldanix.Data.Utils;

namespace Meldanix.Data.DataProvider.DatabaseOperation
{
    internal static class DataOperationExtensions
    {
        /// <summary>
        /// Creates a DatabaseConnection wrapped in exception handling and logging.
        /// </summary>
        internal static DatabaseConnection CreateWithLogging (this DatabaseOperationProvider databaseOperationProvider, Logger logger, string dataSourceName)
        {
            try {
                return databaseOperationProvider.CreateConnection ();
            } catch (Exception ex){
                logger.LogError (StringFormatter.Invariant ("An error occurred creating a connection to data source: {0}", dataSourceName), ex);
                // The bare throw rethrows the original exception with its stack trace after
                // logging.
                throw;
            }
        }
    }
}

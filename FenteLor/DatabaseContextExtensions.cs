using Meldanix.Data;
using Meldanix.Data.Database;

namespace FenteLor
{
    /// <summary>
    /// The extension class to contain some helper methods for DatabaseContext class
    /// </summary>
    internal static class DatabaseContextExtensions
    {

        /// <summary>
        /// Get a instance of DatabaseProperties class of the current database context
        /// </summary>
        /// <param name="databaseContext">A DatabaseContext instance to get its 
        /// DatabaseProperties</param>
        /// <returns>The DatabaseProperties of current database context</returns>
        internal static DatabaseProperties GetDbProperties(
            this DatabaseContext databaseContext)
        {
            // Properties are looked up by the context's data source name, so two contexts on the
            // same data source share one cached DatabaseProperties instance.
            return DatabasePropertiesCache.GetDatabaseProperties(
                databaseContext.DataSourceName);
        }
    }
}

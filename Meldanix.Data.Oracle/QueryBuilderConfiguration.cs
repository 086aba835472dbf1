/*
 * Holds the three settings the Oracle converters read: 64-bit integers, Unicode, and whether the
 * database is an OnBase one. It is copied from either a query builder configuration or a database
 * management configuration, and the factory uses IsOnBaseDatabase to choose the converter.
 */
namespace Meldanix.Data.Oracle
{
    using Meldanix.Data.DataProvider.DatabaseManagement;
    using Meldanix.Data.DataProvider.QueryBuilder;

    /// <summary>
    /// A container for configuration values that the Query Builder uses to build Queries
    /// </summary>
    internal class QueryBuilderConfiguration
    {
        internal QueryBuilderConfiguration() { }

        internal static QueryBuilderConfiguration Create(QueryBuilderProviderConfiguration configuration)
        {
            return new QueryBuilderConfiguration
            {
                Use64BitIntegers = configuration.Use64BitIntegers,
                UseUnicode = configuration.UseUnicode,
                IsOnBaseDatabase = configuration.IsOnBaseDatabase
            };
        }

        /// <summary>
        /// Copies the same three values as the other Create, so both paths yield identical settings
        /// for equal inputs.
        /// </summary>
        internal static QueryBuilderConfiguration Create(DatabaseManagementConfiguration configuration)
        {
            return new QueryBuilderConfiguration
            {
                Use64BitIntegers = configuration.Use64BitIntegers,
                UseUnicode = configuration.UseUnicode,
                IsOnBaseDatabase = configuration.IsOnBaseDatabase
            };
        }

        internal bool Use64BitIntegers { get; set; } = false;
        internal bool UseUnicode { get; set; }
        internal bool IsOnBaseDatabase { get; set; }
    }
}

/*
 * Holds the three flags that shape query text and parameter types: 64-bit integers, Unicode
 * strings and the base-database layout. The two Create overloads copy the same flags, from either
 * a query builder configuration or a database management configuration, so both paths yield the
 * same kind of settings.
 */
namespace Meldanix.Data.SqlServer
{
    using DataProvider.DatabaseManagement;
    using DataProvider.QueryBuilder;

    internal class QueryBuilderConfiguration
    {
        /// <summary>
        /// Parameterless and internal, so only this assembly creates instances, through Create or
        /// an object initializer.
        /// </summary>
        internal QueryBuilderConfiguration()
        {
        }

        internal static QueryBuilderConfiguration Create(QueryBuilderProviderConfiguration configuration)
        {
            return new QueryBuilderConfiguration
            {
                Use64BitIntegers = configuration.Use64BitIntegers,
                UseUnicode = configuration.UseUnicode,
                IsOnBaseDatabase = configuration.IsOnBaseDatabase
            };
        }

        internal static QueryBuilderConfiguration Create(DatabaseManagementConfiguration configuration)
        {
            return new QueryBuilderConfiguration
            {
                Use64BitIntegers = configuration.Use64BitIntegers,
                UseUnicode = configuration.UseUnicode,
                IsOnBaseDatabase = configuration.IsOnBaseDatabase
            };
        }

        internal bool Use64BitIntegers { get; set; }
        internal bool UseUnicode { get; set; }
        internal bool IsOnBaseDatabase { get; set; }
    }
}

/*
 * Carries the settings a SQL Server data operation reads: 64-bit integer use, Unicode use, the
 * base-database flag and the connection string. Create fills a new instance by copying those four
 * values from the provider's operation configuration.
 */
namespace Meldanix.Data.SqlServer
{
    using System.Configuration;

    internal class DataOperationConfiguration
    {
        internal bool Use64BitIntegers { get; set; }
        internal bool UseUnicode { get; set; }
        internal bool IsOnBaseDatabase { get; set; }
        internal ConnectionStringSettings ConnectionString { get; set; }

        internal static DataOperationConfiguration Create(DataProvider.DatabaseOperation.DatabaseOperationProviderConfiguration configuration)
        {
            return new DataOperationConfiguration
            {
                Use64BitIntegers = configuration.Use64BitIntegers,
                UseUnicode = configuration.UseUnicode,
                IsOnBaseDatabase = configuration.IsOnBaseDatabase,
                ConnectionString = configuration.ConnectionString
            };
        }
    }
}

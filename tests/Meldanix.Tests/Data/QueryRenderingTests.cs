/*
 * Checks that the query builder renders one SELECT the same way for the SQL Server and Oracle
 * providers. Provider properties are built through DatabasePropertiesCache's non-public factory
 * methods with a stub properties source, so no server is contacted. The query's single value is
 * written into the SQL as a literal in the debug text.
 */
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Reflection;
using FenteLor;
using Meldanix.Core.Root;
using Meldanix.Data;
using Meldanix.Data.Database;
using Meldanix.Data.DataProvider;
using Meldanix.Data.DataProvider.DatabaseManagement;
using Meldanix.Data.StaticQuery;
using Xunit;

namespace Meldanix.Tests.Data
{
    public class QueryRenderingTests
    {
        // What the database would report when its properties are read; no server is opened.
        private sealed class NoServerProperties : DatabasePropertiesProvider
        {
            public override IEnumerable<IdentityColumn> GetAllIdentityColumns() => Enumerable.Empty<IdentityColumn>();
            public override string GetDatabaseName() => "OnBase";
            public override OnBaseDatabaseProperties GetOnBaseDatabaseProperties() => null;
        }

        /// <summary>
        /// Builds the properties for a provider name from a connection string that points nowhere,
        /// so nothing is opened.
        /// </summary>
        private static DatabaseProperties PropertiesFor(string providerName)
        {
            var settings = new ConnectionStringSettings("ds_" + providerName, "Data Source=nowhere", providerName);
            var cache = typeof(DatabasePropertiesCache);
            var factory = cache.GetMethod("GetDatabaseProviderFactory", BindingFlags.Static | BindingFlags.NonPublic)
                .Invoke(null, new object[] { DatabasePropertiesCache.GetDatabaseProvider(settings) });
            var create = cache.GetMethod("CreateProvidersDatabaseProperties", BindingFlags.Static | BindingFlags.NonPublic);
            // The fifth parameter is an enum, and the call passes its zero value, whatever that
            // type is.
            var options = System.Enum.ToObject(create.GetParameters()[4].ParameterType, 0);
            return (DatabaseProperties)create.Invoke(null, new[] { settings, factory, new NoServerProperties(), true, options });
        }

        [Fact]
        public void TheStartRegistersProvidersThatRenderTheBatchProcessingLogQuery()
        {
            // Must run before rendering, because it registers the database providers the
            // properties depend on.
            CoreCompositionRoot.Initialize();
            // The query BatchLogHistoryContext runs for a batch's processing log.
            var query = (IDebugString)Select.From<processinglog>()
                .Where.Column(processinglog.Columns.BATCHNUM).Equals.Value
                .OrderDescendingBy.Column(processinglog.Columns.LOGDATE)
                .EndQuery;

            // The table is prefixed with the dranerel schema and aliased tbl1, every column is
            // listed explicitly, and the bound value 42 appears inline.
            const string expected = "SELECT tbl1.processinglognum, tbl1.usernum, tbl1.registernum, tbl1.logdate, tbl1.messagetext, "
                + "tbl1.actionnum, tbl1.subactionnum, tbl1.severityflag, tbl1.batchnum, tbl1.parsefilenum, tbl1.verifyitemnum, "
                + "tbl1.extrainfo1, tbl1.tracelvl, tbl1.isacknowledged FROM dranerel.processinglog tbl1 "
                + "WHERE tbl1.batchnum = 42 ORDER BY tbl1.logdate DESC";
            Assert.Equal(expected, query.GetDebugString(PropertiesFor("System.Data.SqlClient"), 42L));
            // Both providers must produce exactly the same text.
            Assert.Equal(expected, query.GetDebugString(PropertiesFor("Oracle.ManagedDataAccess.Client"), 42L));
        }
    }
}

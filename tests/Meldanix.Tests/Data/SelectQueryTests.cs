/*
 * Tests the Oracle rendering of a dynamic select over an aliased table, and how the parameter
 * setting passes from sub-queries to the outer query. The properties helper builds Oracle
 * properties through DatabasePropertiesCache's non-public methods with a stub source, so no server
 * is opened. The first test needs CoreCompositionRoot.Initialize before it compiles the query. The
 * second test only builds its query and reads the setting, without rendering.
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
using DynamicQuery = Meldanix.Data.DynamicQuery;

namespace Meldanix.Tests.Data
{
    public class SelectQueryTests
    {
        // What the database would report when its properties are read; no server is opened.
        private sealed class NoServerProperties : DatabasePropertiesProvider
        {
            /// <summary>
            /// Gives the cache's property reads fixed answers, with no identity columns and no
            /// OnBase properties.
            /// </summary>
            public override IEnumerable<IdentityColumn> GetAllIdentityColumns() => Enumerable.Empty<IdentityColumn>();
            public override string GetDatabaseName() => "OnBase";
            public override OnBaseDatabaseProperties GetOnBaseDatabaseProperties() => null;
        }

        /// <summary>
        /// A fresh set of Oracle properties is built for each call, from a connection string that
        /// is never opened.
        /// </summary>
        private static DatabaseProperties OracleProperties()
        {
            var settings = new ConnectionStringSettings("ds_select", "Data Source=nowhere", "Oracle.ManagedDataAccess.Client");
            var cache = typeof(DatabasePropertiesCache);
            var factory = cache.GetMethod("GetDatabaseProviderFactory", BindingFlags.Static | BindingFlags.NonPublic)
                .Invoke(null, new object[] { DatabasePropertiesCache.GetDatabaseProvider(settings) });
            var create = cache.GetMethod("CreateProvidersDatabaseProperties", BindingFlags.Static | BindingFlags.NonPublic);
            // The fifth parameter's enum type is read from the method itself, and its zero value
            // is passed.
            var options = System.Enum.ToObject(create.GetParameters()[4].ParameterType, 0);
            return (DatabaseProperties)create.Invoke(null, new[] { settings, factory, new NoServerProperties(), true, options });
        }

        [Fact]
        public void DynamicSelectOfAnAliasedTablesColumnsKeepsTheAlias()
        {
            CoreCompositionRoot.Initialize();
            // Every processinglog column is qualified with the alias "r" instead of a generated
            // alias.
            var all = DatabaseColumn.Create("r", processinglog.Columns.All);
            const string columns = "r.processinglognum, r.usernum, r.registernum, r.logdate, r.messagetext, r.actionnum, "
                + "r.subactionnum, r.severityflag, r.batchnum, r.parsefilenum, r.verifyitemnum, r.extrainfo1, r.tracelvl, "
                + "r.isacknowledged FROM dranerel.processinglog r";
            // Runs the same check with and without DISTINCT, so that both builder paths keep the
            // alias.
            foreach (var distinct in new[] { false, true })
            {
                var query = new DynamicQuery.DynamicQuery();
                query.Add(distinct ? DynamicQuery.Select.Distinct.Columns(all).From<processinglog>("r").End
                    : DynamicQuery.Select.Columns(all).From<processinglog>("r").End);
                // The only difference expected between the two forms is the DISTINCT keyword. The
                // column list and "FROM dranerel.processinglog r" are identical in both.
                Assert.Equal((distinct ? "SELECT DISTINCT " : "SELECT ") + columns,
                    ((IDebugString)query.Compile()).GetDebugString(OracleProperties()));
            }
        }

        [Fact]
        public void AQueryBindsNoParametersWhenAnySubQueryNeedsLiterals()
        {
            var literal = Select.Columns(processinglog.Columns.BATCHNUM).From<processinglog>().EndQuery;
            // Only the first sub-query asks for literals.
            literal.SuppressParameterization = true;
            var query = Select.Columns(processinglog.Columns.PROCESSINGLOGNUM).From<processinglog>()
                .Where.Column(processinglog.Columns.BATCHNUM).InQuery(literal)
                .And.Column(processinglog.Columns.USERNUM).InQuery(Select.Columns(processinglog.Columns.USERNUM).From<processinglog>().EndQuery)
                .EndQuery;
            // The outer query takes the setting from that one sub-query, even though its other
            // sub-query does not ask for literals.
            Assert.True(query.SuppressParameterization);
        }
    }
}

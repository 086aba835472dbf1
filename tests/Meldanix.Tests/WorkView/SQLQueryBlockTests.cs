/*
 * Runs a report template's SQL query block against the created database after defining a variable
 * called name, then reads the first row. The processor is created without its constructor and is
 * given only a session. The query block's component list is set by hand before the iteration is
 * opened.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;
using Meldanix.Tests.Data;
using Meldanix.Tests.Workflow;
using Meldanix.WorkView.Core;
using Xunit;

namespace Meldanix.Tests.WorkView
{
    /// <summary>
    /// A report template's SQL query block, run against the created database.
    /// </summary>
    [Collection(CreatedDatabaseCollection.Name)]
    public class SQLQueryBlockTests
    {
        private const BindingFlags Internal = BindingFlags.Instance | BindingFlags.NonPublic;

        public SQLQueryBlockTests(CreatedDatabase database)
        {
            Assert.True(database.Created);
        }

        /// <summary>
        /// Both queries put the variable inside a quoted SQL literal, and the value contains an
        /// apostrophe. The value must come through whole, so the row reads back O'Neill, either
        /// alone or after the text Mr.
        /// </summary>
        [Theory]
        [InlineData("SELECT CAST('{#name}' AS VARCHAR(40)) AS name FROM dranerel.systemtable", "O'Neill")]
        [InlineData("SELECT CAST('Mr {#name}' AS VARCHAR(40)) AS name FROM dranerel.systemtable", "Mr O'Neill")]
        public void AVariableInTheQueryIsReadAsItsValue(string sql, string expected)
        {
            Assembly core = typeof(ReportManager).Assembly;
            Type processorType = core.GetType("Meldanix.WorkView.Core.ReportProcessor.ReportProcessor", true);
            Type blockType = core.GetType("Meldanix.WorkView.Core.ReportProcessor.TemplateBlock", true);
            Type queryType = core.GetType("Meldanix.WorkView.Core.ReportProcessor.SQLQueryBlock", true);
            object processor = FormatterServices.GetUninitializedObject(processorType);
            processorType.GetField("_session", Internal).SetValue(processor,
                Fakes.Of<ISession>((name, args) => name == "get_DataSourceName" ? CreatedDatabase.DataSourceName : null));
            object report = blockType.GetConstructor(Internal, null, new[] { typeof(Meldanix.WorkView.Internal.IMacroStringManagerFactory), processorType }, null)
                .Invoke(new[] { null, processor });
            blockType.GetMethod("AddVariable", Internal).Invoke(report, new object[] { new Meldanix.WorkView.Core.ReportProcessor.Variable("name", "", "O'Neill") });
            // The static switch is set to the string "true" before the block is built, and it
            // stays set for the rest of the process.
            queryType.GetField("_strSQLQueryBlockEnabled", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, "true");
            object query = Activator.CreateInstance(queryType, Internal, null,
                new[] { report, sql }, null);
            // The block is built through its non-public constructor from only the parent block and
            // the SQL, so its component list is assigned here.
            blockType.GetField("_components", Internal).SetValue(query, Activator.CreateInstance(core.GetType("Meldanix.WorkView.Core.ReportProcessor.TemplateBlockList", true), true));

            // Opens the query. ShutdownIteration runs in finally, so the query is closed even when
            // the assertion fails.
            queryType.GetMethod("InitializeIteration", Internal).Invoke(query, new object[] { null });
            try
            {
                // The row is keyed by the column alias, here name.
                var row = (IDictionary<string, object>)queryType.GetMethod("GetNextObject", Internal).Invoke(query, null);
                Assert.Equal(expected, row["name"]);
            }
            finally
            {
                queryType.GetMethod("ShutdownIteration", Internal).Invoke(query, null);
            }
        }
    }
}

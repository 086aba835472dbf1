/*
 * Builds the internal DynamicQuery for an external class through reflection, using fakes for the
 * attribute, class, dotted address and providers. The query selects attribute 7 and filters it
 * with EQUALS "X". The test then creates the class table in the shared created database and
 * inserts the rows 'x' and 'y'. It calls GetSQL, then ExecuteForCount, and expects a count of 1,
 * dropping the table afterwards whatever the outcome.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Meldanix.Common.Core;
using Meldanix.Data;
using Meldanix.Data.DatabaseTableFactory;
using Meldanix.Tests.Data;
using Meldanix.Tests.Workflow;
using Meldanix.WorkView;
using Meldanix.WorkView.Core;
using Meldanix.WorkView.Providers;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace Meldanix.Tests.WorkView
{
    /// <summary>
    /// A class's dynamic query, run against a class table in the created database.
    /// </summary>
    [Collection(CreatedDatabaseCollection.Name)]
    public class DynamicQueryTests
    {
        /// <summary>
        /// The database shared by the CreatedDatabase collection.
        /// </summary>
        private readonly CreatedDatabase _database;

        public DynamicQueryTests(CreatedDatabase database)
        {
            // Fails every test at once if the fixture could not create the database.
            Assert.True(database.Created);
            _database = database;
        }

        [Fact]
        public void ACountAfterTheRowQueryCountsTheRowsTheWhereClauseMatches()
        {
            // The data source name shared by the fakes, the query parts and DatabaseContext.
            const string source = CreatedDatabase.DataSourceName;
            const long classID = 9101;
            // Declared first so the attribute's lambda captures the variable and sees the class
            // assigned below.
            IClass wvClass = null;
            // Attribute 7: alphanumeric, Varchar of length 20, in column attr7 of this class.
            IAttribute attribute = Fakes.Of<IAttribute>((name, args) =>
                name == "get_ID" ? 7L : name == "get_ClassID" ? classID : name == "get_Type" ? AttributeType.Alphanumeric
                : name == "get_DataLen" ? 20L : name == "get_DBType" ? DataType.Varchar : name == "get_ColumnName" || name == "get_ExtColumnName" ? "attr7"
                : name == "get_DataSourceName" ? source : name == "get_Class" ? wvClass : (object)null);
            // A class whose records live in a table of its own in the same database.
            wvClass = Fakes.Of<IClass>((name, args) =>
                name == "get_ID" ? classID : name == "get_Attributes" ? new CoreObjectList<IAttribute> { attribute }
                : name == "get_ExtTableName" ? "extclass9101" : name == "get_IsExternal" ? true
                : name == "IsAnyFlagSet" ? ClassFlags.External.Equals(args[0]) : (object)null);
            // A one-step dotted address whose only and last attribute is attribute 7.
            IDottedAddress address = Fakes.Of<IDottedAddress>((name, args) =>
                name == "get_Length" ? 1L : name == "GetAllDottedAddressAttributes" ? new List<IAttribute> { attribute }
                : name == "GetLastAttribute" ? attribute : (object)null);
            // The dotted address provider fake answers the address to every call; the class
            // provider answers wvClass to FromID.
            IProviderAccess providers = Fakes.Of<IProviderAccess>((name, args) =>
                name == "get_DottedAddressProvider" ? Fakes.Of<IDottedAddressProvider>((n, a) => address)
                : name == "get_ClassProvider" ? Fakes.Of<IClassProvider>((n, a) => n == "FromID" ? wvClass : null) : (object)null);
            Assembly core = typeof(NotificationBarItem).Assembly;
            // The helper implements the internal IDataObjectHelperPrivate, so its type is fetched
            // by name.
            object helper = Fakes.Of(core.GetType("Meldanix.WorkView.Core.IDataObjectHelperPrivate", true),
                (name, args) => name == "get_ProviderAccess" ? providers : null);
            Type queryType = core.GetType("Meldanix.WorkView.Core.FilterQuery.DynamicQuery.DynamicQuery", true);
            ConstructorInfo create = queryType.GetConstructors().Single();
            // The session's type is read from the constructor's second parameter.
            object session = Fakes.Of(create.GetParameters()[1].ParameterType, (name, args) => name == "get_DataSourceName" ? source : null);
            // Arguments go in constructor order: helper, session, class.
            object query = create.Invoke(new[] { helper, session, wvClass });
            // Picks the non-generic AddSelect overload. The FilterColumn gets attribute id "7" as
            // a string, plus the data source and class id.
            queryType.GetMethods().Single(m => m.Name == "AddSelect" && !m.GetParameters()[0].ParameterType.IsGenericType).Invoke(query,
                new[] { Activator.CreateInstance(core.GetType("Meldanix.WorkView.Core.FilterQuery.DynamicQuery.FilterColumn", true), helper, "7", source, classID) });
            // The 11-parameter constructor; its parameter types let each enum value be parsed at
            // positions 2, 4, 5 and 9.
            ConstructorInfo where = core.GetType("Meldanix.WorkView.Core.FilterQuery.DynamicQuery.FilterWhereClause", true)
                .GetConstructors().Single(c => c.GetParameters().Length == 11);
            Type[] parameters = where.GetParameters().Select(p => p.ParameterType).ToArray();
            queryType.GetMethods().Single(m => m.Name == "AddWhere" && !m.GetParameters()[0].ParameterType.IsGenericType).Invoke(query,
                new[] { where.Invoke(new[] { helper, "7", Enum.Parse(parameters[2], "EQUALS"), "X", Enum.Parse(parameters[4], "And"),
                    Enum.Parse(parameters[5], "NoParens"), source, 0L, 0L, Enum.Parse(parameters[9], "None"), classID }) });

            // Name, column and length match ExtTableName, ColumnName and DataLen above.
            var table = new TableDefinition("extclass9101",
                new[] { new ColumnDefinition("objectid", DataType.Integer), new ColumnDefinition("attr7", DataType.Varchar, 20) },
                new IndexDefinition[0]);
            using (var context = new DatabaseContext(source))
            {
                // The table is created in the data source's context, and that context is disposed
                // before the raw connection opens.
                TableFactory.CreateTable(context, table);
            }
            using (var connection = new OracleConnection(_database.ConnectionString))
            {
                connection.Open();
                OracleCommand command = connection.CreateCommand();
                try
                {
                    // Two rows: objectid 1 holds 'x', objectid 2 holds 'y'.
                    command.CommandText = "INSERT INTO dranerel.extclass9101 (objectid, attr7) VALUES (1, 'x')";
                    command.ExecuteNonQuery();
                    command.CommandText = "INSERT INTO dranerel.extclass9101 (objectid, attr7) VALUES (2, 'y')";
                    command.ExecuteNonQuery();

                    // GetSQL runs with -1 and true before the count, as the test name sets.
                    queryType.GetMethod("GetSQL").Invoke(query, new object[] { -1L, true });
                    long count = (long)queryType.GetMethod("ExecuteForCount").Invoke(query, new object[] { false });

                    Assert.Equal(1L, count);
                }
                finally
                {
                    // In finally, so the table is dropped even when the assert fails, and the next
                    // run can create it again.
                    command.CommandText = "DROP TABLE dranerel.extclass9101";
                    command.ExecuteNonQuery();
                }
            }
        }
    }
}

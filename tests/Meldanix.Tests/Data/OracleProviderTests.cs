/*
 * Checks that reading a schema's tables and indexes from the Oracle provider stays within that
 * schema. Tables with the same name are created under two owners, one owner is read back, and the
 * test checks that nothing of the other owner's table is mixed in. Raw SQL then drops both tables.
 */
using System.Linq;
using Meldanix.Data;
using Meldanix.Data.DatabaseTableFactory;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace Meldanix.Tests.Data
{
    /// <summary>
    /// The Oracle provider's schema reads against the created database.
    /// </summary>
    [Collection(CreatedDatabaseCollection.Name)]
    public class OracleProviderTests
    {
        private readonly CreatedDatabase _database;

        public OracleProviderTests(CreatedDatabase database)
        {
            _database = database;
        }

        [Fact]
        public void ASchemasTablesAndIndexesAreReadWithoutAnotherOwnersTableOfTheSameName()
        {
            // The two tables share the name and column "a", but differ in their second column and
            // in their index names, so any mixing shows up in the read result.
            var a = new ColumnDefinition("a", DataType.Integer);
            var ours = new TableDefinition("ownertest", new[] { a, new ColumnDefinition("d", DataType.Integer) },
                new[] { new IndexDefinition("ownertest1", a) }, schemaName: "dranerel");
            var theirs = new TableDefinition("ownertest", new[] { a, new ColumnDefinition("b", DataType.Integer) },
                new[] { new IndexDefinition("ownertest2", a) }, schemaName: "viewer");
            using (var context = new DatabaseContext(CreatedDatabase.DataSourceName))
            {
                TableFactory.CreateTable(context, ours);
                TableFactory.CreateTable(context, theirs);
                try
                {
                    TableFactory.CreateIndex(context, ours.Indexes[0]);
                    TableFactory.CreateIndex(context, theirs.Indexes[0]);
                    // The viewer schema must hold exactly one table, with viewer's columns a and b
                    // and only its own index.
                    TableDefinition read = Assert.Single(TableFactory.GetAllTableDefinitionsFromSchema(context, "viewer"));
                    Assert.Equal(new[] { "a", "b" }, read.Columns.Select(c => c.ColumnName));
                    Assert.Equal("ownertest2", Assert.Single(read.Indexes).IndexName);
                    // The index of that name is dranerel's, not viewer's.
                    var probe = new TableDefinition("ownertest", theirs.Columns, new[] { new IndexDefinition("ownertest1", a) }, schemaName: "viewer");
                    // The probe asks for ownertest1 under viewer. That index exists only on
                    // dranerel's table, so the lookup must take the owner into account.
                    Assert.False(TableFactory.DoesIndexExist(context, probe.Indexes[0]));
                }
                finally
                {
                    // The tables are dropped over a raw connection using the fixture's connection
                    // string. In Oracle, dropping a table also drops its indexes.
                    using (var connection = new OracleConnection(_database.ConnectionString))
                    {
                        connection.Open();
                        OracleCommand drop = connection.CreateCommand();
                        drop.CommandText = "DROP TABLE dranerel.ownertest";
                        drop.ExecuteNonQuery();
                        drop.CommandText = "DROP TABLE viewer.ownertest";
                        drop.ExecuteNonQuery();
                    }
                }
            }
        }
    }
}

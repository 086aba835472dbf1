using System;
using System.Data;
using FenteLor;
using Meldanix.Data;
using Meldanix.Data.DatabaseTableFactory;
using Meldanix.Data.StaticQuery;
using Xunit;

namespace Meldanix.Tests.Data
{
    /// <summary>
    /// The data layer against the database the Oracle client stand-in reaches; the database is
    /// made and created once for the class (creation takes about half a minute).
    /// </summary>
    [Collection(CreatedDatabase.Collection)]
    public class OracleDatabaseTests
    {
        private readonly CreatedDatabase _database;

        public OracleDatabaseTests(CreatedDatabase database)
        {
            _database = database;
        }

        private static admittype Admit(long number, string name) =>
            new admittype { admittypenum = number, admittypename = name, admittypenamehl7 = name, flags = 0 };

        [Fact]
        public void CreationMakesTheTablesAndTheirDefaultData()
        {
            Assert.True(_database.Created);
            using (var context = new DatabaseContext(CreatedDatabase.DataSourceName))
            {
                Assert.True(TableFactory.DoesTableExist(context, TableDefinitionManager.GetTableDefinition<itemdata>()));
                DataTable keyType = context.ExecuteDataTable(Select.From<keytypetable>().Where.Column(keytypetable.Columns.KEYTYPE).Equals.Value.EndQuery, "ISBatchID");
                long keyTypeNumber = Convert.ToInt64(((DataRow)Assert.Single(keyType.Rows))["keytypenum"]);
                // The batch indexing field (102) is the ISBatchID keyword.
                DataTable field = context.ExecuteDataTable(Select.From<procparsefields>().Where.Column(procparsefields.Columns.FIELDNUM).Equals.Value.EndQuery, 102L);
                Assert.Equal(keyTypeNumber, Convert.ToInt64(((DataRow)Assert.Single(field.Rows))["keytypenum"]));
                Assert.True(context.ExecuteCount(Select.From<ediparsefields>().EndQuery) > 0);
            }
        }

        [Fact]
        public void QueryBuildersSelectInsertUpdateWithARowLimitAndDelete()
        {
            using (var context = new DatabaseContext(CreatedDatabase.DataSourceName))
            {
                Assert.True(context.BulkInsert(new[] { Admit(101, "Inpatient"), Admit(102, "Outpatient"), Admit(103, "Emergency") }, overrideMaxNumKey: true));

                long updated = context.Execute(Update<admittype>.Set.Column(admittype.Columns.FLAGS).Equals.Value
                    .Where.MAXROWCOUNT(2).And.Column(admittype.Columns.ADMITTYPENUM).GreaterThan.Value.EndQuery, 7L, 100L);
                Assert.Equal(2, updated);
                Assert.Equal(2, context.ExecuteCount(Select.From<admittype>().Where.Column(admittype.Columns.FLAGS).Equals.Value.EndQuery, 7L));

                DataTable last = context.ExecuteDataTable(Select.From<admittype>().Where.MAXROWCOUNT(1).And.Column(admittype.Columns.ADMITTYPENUM).GreaterThan.Value
                    .OrderDescendingBy.Column(admittype.Columns.ADMITTYPENUM).EndQuery, 100L);
                DataRow row = (DataRow)Assert.Single(last.Rows);
                Assert.Equal(103L, Convert.ToInt64(row["admittypenum"]));
                Assert.Equal("Emergency", Convert.ToString(row["admittypename"]).Trim());

                Assert.Equal(3, context.Execute(Delete<admittype>.Where.Column(admittype.Columns.ADMITTYPENUM).GreaterThan.Value.EndQuery, 100L));
                Assert.Equal(0, context.ExecuteCount(Select.From<admittype>().Where.Column(admittype.Columns.ADMITTYPENUM).GreaterThan.Value.EndQuery, 100L));
            }
        }

        [Fact]
        public void TheLegacyLayerReadsTheDatabaseTime()
        {
            DateTime time = DBUtils.GetDatabaseTime(CreatedDatabase.DataSourceName);
            Assert.InRange(time, DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
        }

        [Fact]
        public void AFailedInsertInATransactionLeavesTheTransactionGoing()
        {
            using (var context = new DatabaseContext(CreatedDatabase.DataSourceName))
            {
                using (DatabaseTransaction transaction = context.BeginTransaction())
                {
                    Assert.True(context.Insert(Admit(201, "Transfer"), overrideMaxNumKey: true));
                    // The same key again: the unique constraint refuses it and the call says so.
                    Assert.False(context.Insert(Admit(201, "Transfer again"), overrideMaxNumKey: true, failOnConstraintViolation: false));
                    Assert.True(context.Insert(Admit(202, "Newborn"), overrideMaxNumKey: true));
                    transaction.Commit();
                }
                Assert.Equal(2, context.Execute(Delete<admittype>.Where.Column(admittype.Columns.ADMITTYPENUM).GreaterThan.Value.EndQuery, 200L));
            }
        }
    }
}

/*
 * Runs a legacy-layer select against the shared created database. The row is inserted through the
 * newer DatabaseContext, read back through a legacy DataOperation, and deleted again in a finally
 * block.
 */
using FenteLor;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Xunit;

namespace Meldanix.Tests.Data
{
    /// <summary>
    /// The legacy data layer's operations against the created database.
    /// </summary>
    [Collection(CreatedDatabaseCollection.Name)]
    public class LegacyDataOperationTests
    {
        /// <summary>
        /// Subclass that opens the protected NewDataOperation to the test, bound to the created
        /// database's data source.
        /// </summary>
        private sealed class LegacyAccess : DataAccessBase
        {
            public LegacyAccess() : base(CreatedDatabase.DataSourceName) { }

            public DataOperation Operation => NewDataOperation();
        }

        /// <summary>
        /// Taking the fixture makes xUnit create the database before any test in this class runs.
        /// </summary>
        public LegacyDataOperationTests(CreatedDatabase database)
        {
        }

        [Fact]
        public void ARowIsReadWithItsAmountsAsStored()
        {
            using (var context = new DatabaseContext(CreatedDatabase.DataSourceName))
            {
                // The row is inserted with its given key, 301, which the select and the delete
                // both use.
                Assert.True(context.Insert(new rsfeeschedule { feetypenum = 301, feename = "Copy", feeamount = 12.34m, basefeeamount = 0.5m }, overrideMaxNumKey: true));
                try
                {
                    var where = new WhereClause();
                    where.Add(rsfeeschedule.ColumnNames.FEETYPENUM, 301L);
                    // The operation returns the single row whose feetypenum is 301.
                    rsfeeschedule fee = new LegacyAccess().Operation.Select<rsfeeschedule>(where);

                    Assert.Equal(12.34m, fee.feeamount);
                    Assert.Equal(0.5m, fee.basefeeamount);
                }
                finally
                {
                    // The delete in the finally block keeps a failed assertion from leaving row
                    // 301 behind for the next run.
                    context.Execute(Delete<rsfeeschedule>.Where.Column(rsfeeschedule.Columns.FEETYPENUM).Equals.Value.EndQuery, 301L);
                }
            }
        }
    }
}

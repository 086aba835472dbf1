/*
 * Exercises the save context's transaction lifecycle against the shared database. NewContext
 * builds a session through its non-public constructor and a context for version 1.0.
 * WorkViewDataAccess calls the generic GetDataAccess for an internal type found by name. The tests
 * check that data access taken after a commit has no open transaction, and that one context can
 * open and commit a second transaction after the first.
 */
using System;
using System.Reflection;
using Meldanix.Core;
using Meldanix.Core.Configuration.Repository;
using Meldanix.Data;
using Meldanix.Tests.Data;
using Xunit;

namespace Meldanix.Tests.Configuration
{
    /// <summary>
    /// The configuration repository's (017) save context, whose transaction a save opens and
    /// commits, run against the created database.
    /// </summary>
    [Collection(CreatedDatabaseCollection.Name)]
    public class SaveContextTests
    {
        public SaveContextTests(CreatedDatabase database)
        {
            Assert.True(database.Created);
        }

        private static SaveContext NewContext() => new SaveContext((Session)Activator.CreateInstance(typeof(Session),
            BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { CreatedDatabase.DataSourceName, 1L, Guid.NewGuid().ToString(), null }, null),
            new System.Version(1, 0));

        /// <summary>
        /// MakeGenericMethod is needed because the type argument is internal and known only at run
        /// time.
        /// </summary>
        private static object WorkViewDataAccess(SaveContext context) => typeof(SaveContext).GetMethod("GetDataAccess")
            .MakeGenericMethod(typeof(SaveContext).Assembly.GetType("Meldanix.Core.Configuration.Repository.Data.WVRepositoryDataAccess")).Invoke(context, null);

        [Fact]
        public void DataAccessTakenAfterACommitWorksWithoutTheFinishedTransaction()
        {
            SaveContext context = NewContext();
            using (context.CreateTransaction())
            {
                // Taken while the transaction is open, so this data access exists before the
                // commit.
                WorkViewDataAccess(context);
                context.CommitTransaction();
            }

            // Taken again after the commit. Its database context for the data source is expected
            // to carry no open transaction.
            object dataAccess = WorkViewDataAccess(context);
            var databaseContext = (DatabaseContext)dataAccess.GetType().GetMethod("GetDatabaseContext").Invoke(dataAccess, new object[] { CreatedDatabase.DataSourceName });
            Assert.False(databaseContext.HasOpenTransaction);
        }

        [Fact]
        public void AContextTakesASecondTransactionAfterCommittingTheFirst()
        {
            SaveContext context = NewContext();
            using (context.CreateTransaction())
            {
                context.CommitTransaction();
            }

            // A second transaction on the same context must open and commit without throwing after
            // the first one was committed and disposed.
            using (context.CreateTransaction())
            {
                context.CommitTransaction();
            }
        }
    }
}

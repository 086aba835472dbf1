/*
 * Seeds a coding queue in the shared created database and fetches it with CodingQueue.GetQueue for
 * two separate sessions. Each session is built through Session's non-public constructor with its
 * own GUID. The queue returned to the first session must still report that session after the
 * second fetch. A queue shared through the cache must therefore not be rebound to whichever
 * session asked last.
 */
using System;
using System.Reflection;
using FenteLor;
using Meldanix.Core;
using Meldanix.Core.MedicalRecords;
using Meldanix.Data;
using Meldanix.Tests.Data;
using Xunit;

namespace Meldanix.Tests.Healthcare
{
    /// <summary>
    /// Coding queues of the created database, which the data source's cache holds for every
    /// session.
    /// </summary>
    [Collection(CreatedDatabaseCollection.Name)]
    public class CodingQueueTests
    {
        public CodingQueueTests(CreatedDatabase database)
        {
            Assert.True(database.Created);
        }

        /// <summary>
        /// A new GUID on each call keeps the two sessions distinct.
        /// </summary>
        private static Session NewSession() => (Session)Activator.CreateInstance(typeof(Session), BindingFlags.Instance | BindingFlags.NonPublic, null,
            new object[] { CreatedDatabase.DataSourceName, 1L, Guid.NewGuid().ToString(), null }, null);

        [Fact]
        public void AQueueFetchedForOneSessionKeepsItWhenAnotherSessionFetchesTheSameQueue()
        {
            const long queueID = 73101;
            using (var context = new DatabaseContext(CreatedDatabase.DataSourceName))
            {
                context.Insert(new codingqueue { codingqueuenum = queueID, codingqueuename = "Inpatient" }, false);
            }
            Session first = NewSession();
            Session second = NewSession();

            CodingQueue queue = CodingQueue.GetQueue(first, queueID);
            CodingQueue.GetQueue(second, queueID);

            Assert.Equal("Inpatient", queue.Name);
            // Assert.Same compares references, so a different Session object, even an equal one,
            // fails.
            Assert.Same(first, queue.Session);
        }
    }
}

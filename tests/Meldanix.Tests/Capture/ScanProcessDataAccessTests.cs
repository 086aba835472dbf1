/*
 * Saves a named, active process for scan queue 9401, then an unnamed one for the same queue, and
 * counts the process-to-queue pairs that belong to that queue.
 */
using System.Linq;
using Meldanix.Core.Batch;
using Meldanix.Core.Data;
using Meldanix.Tests.Data;
using Xunit;

namespace Meldanix.Tests.Capture
{
    /// <summary>
    /// The custom scan processes of a scan queue, run against the created database.
    /// </summary>
    [Collection(CreatedDatabaseCollection.Name)]
    public class ScanProcessDataAccessTests
    {
        /// <summary>
        /// xUnit hands in the collection's CreatedDatabase fixture, and this assertion stops every
        /// test here if the database was not built.
        /// </summary>
        public ScanProcessDataAccessTests(CreatedDatabase database)
        {
            Assert.True(database.Created);
        }

        [Fact]
        public void AnUnnamedProcessForAQueueWithAProcessIsStoredAsAnotherRevision()
        {
            var dataAccess = new ScanProcessDataAccess(CreatedDatabase.DataSourceName);
            dataAccess.SaveCustomScanProcess(new ScanQueueProcess { ScanQueueID = 9401, ProcessName = "Intake 1", Active = true });

            dataAccess.SaveCustomScanProcess(new ScanQueueProcess { ScanQueueID = 9401 });

            // A count of 2 means the second save added a revision instead of replacing the first;
            // each pair's Value is its queue number.
            Assert.Equal(2, dataAccess.GetScanProessIDsAndQueueIDs().Count(p => p.Value == 9401));
        }
    }
}

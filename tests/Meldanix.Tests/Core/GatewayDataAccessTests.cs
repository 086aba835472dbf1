using Meldanix.Core.DataAccessAdapter;
using Meldanix.Tests.Data;
using Xunit;

namespace Meldanix.Tests.Core
{
    /// <summary>
    /// The renditions queued as stale on an application-server gateway, run against the created
    /// database.
    /// </summary>
    [Collection(CreatedDatabaseCollection.Name)]
    public class GatewayDataAccessTests
    {
        public GatewayDataAccessTests(CreatedDatabase database)
        {
            Assert.True(database.Created);
        }

        [Fact]
        public void AQueuedStaleRenditionIsStored()
        {
            var dataAccess = new GatewayDataAccessAdapterFactory().Create(CreatedDatabase.DataSourceName);

            dataAccess.QueueStaleRendition(9601, 9602, 1, 2);

            Assert.Single(dataAccess.GetLocationsForThisDocument(9602));
        }
    }
}

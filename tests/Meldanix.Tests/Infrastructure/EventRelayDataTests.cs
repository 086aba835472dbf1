using FenteLor;
using Meldanix.Core.ERS.DefaultImpl;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Tests.Data;
using Xunit;

namespace Meldanix.Tests.Infrastructure
{
    /// <summary>
    /// The event relay's clean-up of relayed events (part 125, DefaultERSData.Cleanup) against the
    /// created database: an event goes once every endpoint it targets has been sent it (flag 2).
    /// </summary>
    [Collection(CreatedDatabaseCollection.Name)]
    public class EventRelayDataTests
    {
        [Fact]
        public void CleanupRemovesOnlyEventsThatEveryEndpointHasBeenSent()
        {
            using (var context = new DatabaseContext(CreatedDatabase.DataSourceName))
            {
                // 9101: sent to one endpoint, still waiting for the other; 9102: sent to both.
                context.Insert(new externalevents { externaleventnum = 9101 }, true);
                context.Insert(new urlxexternalevent { externaleventnum = 9101, exteventurlnum = 1, processflag = 2 }, true);
                context.Insert(new urlxexternalevent { externaleventnum = 9101, exteventurlnum = 2, processflag = 0 }, true);
                context.Insert(new externalevents { externaleventnum = 9102 }, true);
                context.Insert(new urlxexternalevent { externaleventnum = 9102, exteventurlnum = 1, processflag = 2 }, true);
                context.Insert(new urlxexternalevent { externaleventnum = 9102, exteventurlnum = 2, processflag = 2 }, true);

                new DefaultERSData(CreatedDatabase.DataSourceName).Cleanup();

                long Events(long number) => context.ExecuteCount(Select.From<externalevents>()
                    .Where.Column(externalevents.Columns.EXTERNALEVENTNUM).Equals.Value.EndQuery, number);
                long Endpoints(long number) => context.ExecuteCount(Select.From<urlxexternalevent>()
                    .Where.Column(urlxexternalevent.Columns.EXTERNALEVENTNUM).Equals.Value.EndQuery, number);
                Assert.Equal(1L, Events(9101));
                Assert.Equal(2L, Endpoints(9101));
                Assert.Equal(0L, Events(9102));
                Assert.Equal(0L, Endpoints(9102));
            }
        }
    }
}

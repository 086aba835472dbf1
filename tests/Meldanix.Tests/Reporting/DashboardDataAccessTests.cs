/*
 * Inserts public dashboard 8601 (mode 1), links it to provider 8602, and grants user 8603 on that
 * provider. It then checks that this user may view the dashboard's item data even though the
 * dashboard has no assignments of its own.
 */
using FenteLor;
using Meldanix.Data;
using Meldanix.ReportingDashboards.Core.Data;
using Meldanix.Tests.Data;
using Xunit;

namespace Meldanix.Tests.Reporting
{
    /// <summary>
    /// The reporting dashboards' access to item data, against the created database.
    /// </summary>
    [Collection(CreatedDatabaseCollection.Name)]
    public class DashboardDataAccessTests
    {
        private const string DataSource = CreatedDatabase.DataSourceName;

        public DashboardDataAccessTests(CreatedDatabase database)
        {
            Assert.True(database.Created);
        }

        [Fact]
        public void AUserGrantedTheProviderMayViewTheDataOfAPublicDashboardWithNoAssignments()
        {
            using (var context = new DatabaseContext(DataSource))
            {
                // No dashboard-user row is inserted; access has to come through the provider grant
                // alone.
                Assert.True(context.Insert(new dashboardinfo { dashboardnum = 8601, dashboardname = "Public", dashboardmode = 1 }, overrideMaxNumKey: true));
                Assert.True(context.Insert(new rptdashboardxprovider { dashboardnum = 8601, rptprovidernum = 8602 }, overrideMaxNumKey: true));
                Assert.True(context.Insert(new rptdataproviderxuser { rptprovidernum = 8602, usernum = 8603, usertype = 0 }, overrideMaxNumKey: true));
            }

            // The arguments are the data source, the dashboard, and the user granted at 296.
            Assert.True(new ConfigDataAccess().CanUserViewItemData(DataSource, 8601, 8603));
        }
    }
}

/*
 * Round-trips three kinds of shared reporting XML: dates in a configuration property bag, a query
 * configuration carrying an older version attribute, and an empty Groups element read from a
 * dashboard layout.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using Meldanix.Common.Core;
using Meldanix.ReportingDashboards.Shared.Core.Providers;
using Meldanix.ReportingDashboards.Shared.Core.Services;
using Meldanix.ReportingDashboards.Shared.Providers.SqlQueryEngine;
using Xunit;

namespace Meldanix.Tests.Reporting
{
    // The reporting dashboards' shared XML: configuration property bags, query configurations and
    // dashboard layouts as they are read back.
    public class ReportingDashboardsSharedTests
    {
        [Fact]
        public void PropertyBagDatesReadBackWithTheirMillisecondsAndKind()
        {
            var service = new ConfigurationPropertyBagService();
            // The value has 123 ms and UTC kind, so a round trip that drops either one is caught.
            var when = new DateTime(2024, 3, 5, 14, 7, 9, 123, DateTimeKind.Utc);
            var bag = new ConfigurationPropertyBagProvider().CreateConfigurationPropertyBag();
            service.Set(bag, "at", when);
            service.SetList(bag, "list", new[] { when });

            var read = service.Deserialize(service.Serialize(bag));

            // DateTime equality compares ticks only, not Kind, so the kind needs its own
            // assertion.
            Assert.Equal(DateTimeKind.Utc, service.Get<DateTime>(read, "at").Kind);
            Assert.Equal(when, service.Get<DateTime>(read, "at"));
            Assert.Equal(new[] { when }, service.GetList<DateTime>(read, "list").ToArray());
        }

        [Fact]
        public void QueryConfigurationOfAnOlderVersionLoads()
        {
            var provider = ServiceProvider.GetRequiredService<ISqlQueryXmlConfigProvider>();

            // The obversion attribute's value must be read back unchanged as ObXmlVersion.
            Assert.Equal("9.0", provider.CreateSqlQueryXmlConfig("<SqlQuery obversion=\"9.0\"/>").ObXmlVersion);
        }

        [Fact]
        public void AnEmptyGroupsElementLeavesTheReaderOnItsNextSibling()
        {
            XmlReader reader = XmlReader.Create(new StringReader("<Dashboard><Groups /><Items /></Dashboard>"));
            // Leaves the reader on the self-closing Groups element.
            reader.ReadToFollowing("Groups");

            Assert.Empty(new DashboardXmlProvider().CreateDashboardGroupsXmlElement(reader));
            // The reader must have moved past the empty Groups element onto its sibling; if it had
            // not, the next read of the layout would start in the wrong place.
            Assert.Equal("Items", reader.Name);
        }
    }
}

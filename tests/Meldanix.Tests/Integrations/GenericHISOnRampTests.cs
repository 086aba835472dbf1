/*
 * Checks the properties GenericHISOnRamp records for a request: the on-ramp's ID and name, the
 * HTTP method, its headers and its query parameters.
 */
using System.Linq;
using FenteLor;
using Meldanix.Integrations.EISWorkflowMessaging;
using Meldanix.Integrations.Server;
using Xunit;

namespace Meldanix.Tests.Integrations
{
    // Part 010's generic HIS on-ramp, given a request's HTTP properties as its channel fills them.
    public class GenericHISOnRampTests
    {
        [Fact]
        public void RequestIsRecordedWithRepeatedHeadersJoinedAndOverlongNamesDropped()
        {
            var properties = new HttpOnRampProperties { HttpVerb = "POST" };
            properties.Headers.Add("X-Sender", "LAB1");
            // Two values under one header name come out as a single comma-joined property,
            // "LAB1,LAB2".
            properties.Headers.Add("X-Sender", "LAB2");
            // A header name of 255 characters produces no property at all.
            properties.Headers.Add(new string('h', 255), "dropped");
            properties.QueryParameters.Add("facility", "North");
            var options = new EISGatewayOnRampOptions(new eisgwonrampoptions { eisonrampoptnsnum = 7, onrampname = "ADT" });

            var recorded = new GenericHISOnRamp(options, properties).GenerateMessageItemProperties()
                .Select(p => p.PropertyType + " " + p.PropertyName + "=" + p.PropertyValue).ToList();

            // On-ramp properties come first, then headers, then query parameters.
            Assert.Equal(new[] { "OnRampProperty OnRampID=7", "OnRampProperty OnRampName=ADT", "OnRampProperty httpMethod=POST",
                "HttpHeader X-Sender=LAB1,LAB2", "QueryParameter facility=North" }, recorded);
        }
    }
}

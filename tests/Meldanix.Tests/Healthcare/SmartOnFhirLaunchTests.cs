using Meldanix.Fhir.SmartOnFhir;
using Xunit;

namespace Meldanix.Tests.Healthcare
{
    /// <summary>The SMART on FHIR launch service as its builder makes it.</summary>
    public class SmartOnFhirLaunchTests
    {
        [Fact]
        public void ALaunchFromAnIssuerOutsideTheApprovedListIsRefusedBeforeTheEhrIsAsked()
        {
            // Nothing listens on the port: a request to it would fail with another error.
            ISmartOnFhirService service = new SmartOnFhirServiceBuilder()
                .WithMeldanixIdpClient("http://127.0.0.1:9/idp", "client", null, "openid", "ehr_username")
                .WithHttpEhrAuthorizationClient("client", null, "launch openid", "http://127.0.0.1:9/redirect",
                    new[] { "http://127.0.0.1:9/fhir" }, new[] { "http://127.0.0.1:9/fhir" })
                .WithoutPerformanceCounters()
                .Build();

            ISmartOnFhirResponse refused = service.Launch("http://127.0.0.1:9/other", "launch-1");
            ISmartOnFhirResponse approved = service.Launch("HTTP://127.0.0.1:9/FHIR", "launch-1");

            Assert.True(refused.IsError);
            Assert.Equal("LaunchIssuerIsNotApprovedException", refused.ErrorType);
            Assert.True(approved.IsError);
            Assert.NotEqual("LaunchIssuerIsNotApprovedException", approved.ErrorType);
        }
    }
}

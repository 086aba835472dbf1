/*
 * Builds a self-contained Web API pipeline and registers the certificate filter on it globally. It
 * routes one attribute-routed controller that is discovered only from this test assembly, then
 * sends that controller an in-memory request carrying a bearer credential. The test expects a 401
 * whose WWW-Authenticate header has the filter's scheme, so the controller's "served" text never
 * comes back.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Net;
using System.Net.Http;
using System.Web.Http;
using System.Web.Http.Dispatcher;
using Meldanix.Services.Attributes;
using Xunit;

namespace Meldanix.Tests.Services
{
    /// <summary>
    /// The certificate filter on a Web API configuration: a request that does not use the X.509
    /// scheme is refused with the scheme's challenge, before the controller runs.
    /// </summary>
    public class WebApiAuthenticationFilterTests
    {
        /// <summary>
        /// Public and nested so that the default controller type resolver, which looks for public
        /// ApiController types in the resolved assemblies, can find it.
        /// </summary>
        public class GuardedController : ApiController
        {
            [HttpGet, Route("api/guarded")]
            public string Get() => "served";
        }

        /// <summary>
        /// Limits controller discovery to the test assembly, so routes come only from the
        /// controllers declared there.
        /// </summary>
        private class TestAssembly : IAssembliesResolver
        {
            public ICollection<Assembly> GetAssemblies() => new[] { typeof(GuardedController).Assembly };
        }

        [Fact]
        public void ARequestWithAnotherSchemeIsRefusedWithTheCertificateChallenge()
        {
            var configuration = new HttpConfiguration();
            // As a global filter it runs for every action, so the controller itself needs no
            // attribute.
            configuration.Filters.Add(new CertificateAuthenticationAttribute(null));
            // Replaced before initialization, because attribute routes are gathered from the
            // resolver's assemblies when the configuration initializes.
            configuration.Services.Replace(typeof(IAssembliesResolver), new TestAssembly());
            configuration.MapHttpAttributeRoutes();
            // EnsureInitialized finishes route collection before HttpServer handles its first
            // request.
            configuration.EnsureInitialized();

            using (var client = new HttpClient(new HttpServer(configuration)))
            {
                var request = new HttpRequestMessage(HttpMethod.Get, "http://localhost/api/guarded");
                // TryAddWithoutValidation sets the header to a scheme other than the filter's,
                // which is the case under test.
                request.Headers.TryAddWithoutValidation("Authorization", "Bearer abc");
                // Result blocks until the in-memory server answers; HttpClient wraps HttpServer
                // directly, so no network is used.
                HttpResponseMessage response = client.SendAsync(request).Result;

                Assert.Equal(HttpStatusCode.Unauthorized, response.StatusCode);
                Assert.Contains(response.Headers.WwwAuthenticate, h => h.Scheme == CertificateAuthenticationAttribute.Scheme);
            }
        }
    }
}

using System.Net;
using System.Net.Http;
using System.Threading;
using System.Web.Http;
using Meldanix.Services;
using Xunit;

namespace Meldanix.Tests.Capture
{
    /// <summary>
    /// The full-text configuration controller, reached through the application server's
    /// "api/fulltext/{controller}/{action}" route as WebApiConfig.Register sets it up; in memory.
    /// </summary>
    public class FullTextConfigurationRouteTests
    {
        [Fact]
        public void TheFullTextRouteReachesTheConfigurationControllerWhichRefusesAnUnknownSession()
        {
            var config = new HttpConfiguration();
            WebApiConfig.Register(config);
            config.EnsureInitialized();
            using (var server = new HttpServer(config))
            using (var client = new HttpMessageInvoker(server))
            {
                var request = new HttpRequestMessage(HttpMethod.Get, "http://localhost/api/fulltext/Configuration/GetServer?guid=NoSuchSession&id=1");
                HttpResponseMessage response = client.SendAsync(request, CancellationToken.None).Result;
                string body = response.Content.ReadAsStringAsync().Result;

                Assert.Equal(HttpStatusCode.InternalServerError, response.StatusCode);
                // The controller's own answer: it asked for the session before any full-text work.
                Assert.Contains("Failed to get session for session id: NoSuchSession", body);
            }
        }
    }
}

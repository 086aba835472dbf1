/*
 * Each test configures Web API as the server does, finalizes the configuration, and sends a GET
 * for IsAlive with an unknown data source through an in-memory HttpServer. The first test checks
 * the status and body; the second checks the content type.
 */
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Web.Http;
using Meldanix.Services;
using Xunit;

namespace Meldanix.Tests.Services
{
    /// <summary>
    /// The application server's Web API, as its start (Global.InitializeAppServer) configures it
    /// with WebApiConfig.Register; requests go through an in-memory server, no port is opened.
    /// </summary>
    public class AppServerWebApiTests
    {
        [Fact]
        public void IsAliveAnswersFalseAsJsonForADataSourceWithNoHeartbeat()
        {
            var config = new HttpConfiguration();
            WebApiConfig.Register(config);
            // Finalizes the registered routes and services before the first request is sent.
            config.EnsureInitialized();
            using (var server = new HttpServer(config))
            using (var client = new HttpMessageInvoker(server))
            {
                var request = new HttpRequestMessage(HttpMethod.Get, "http://localhost/api/AppServer/IsAlive/NoSuchDataSource");
                // The request asks for HTML, yet the body asserted below is JSON, so the answer's
                // format does not follow Accept.
                request.Headers.Accept.ParseAdd("text/html");
                HttpResponseMessage response = client.SendAsync(request, CancellationToken.None).Result;

                Assert.Equal(HttpStatusCode.OK, response.StatusCode);
                // The body is the JSON string "False", quotes included, not a JSON boolean.
                Assert.Equal("\"False\"", response.Content.ReadAsStringAsync().Result);
            }
        }

        [Fact]
        public void IsAliveAnswersWithTheJsonContentType()
        {
            var config = new HttpConfiguration();
            WebApiConfig.Register(config);
            config.EnsureInitialized();
            using (var server = new HttpServer(config))
            using (var client = new HttpMessageInvoker(server))
            {
                // Sent with no Accept header, the response must still carry the JSON media type.
                var request = new HttpRequestMessage(HttpMethod.Get, "http://localhost/api/AppServer/IsAlive/NoSuchDataSource");
                HttpResponseMessage response = client.SendAsync(request, CancellationToken.None).Result;

                Assert.Equal("application/json", response.Content.Headers.ContentType.MediaType);
            }
        }
    }
}

/*
 * Invokes RequestLogging directly, with a next delegate that sets status 201 and a CapturingLogger
 * passed to Invoke. It then checks that exactly one message was logged, under the request profile
 * and carrying the request body, and that the status set downstream is kept.
 */
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Meldanix.Logging;
using Microsoft.AspNetCore.Http;
using Xunit;

namespace Meldanix.Tests.Logging
{
    [Collection("Logging")]
    public class RequestLoggingTests
    {
        [Fact]
        public async Task RequestAndResponseAreLoggedUnderTheRequestProfile()
        {
            var logger = new CapturingLogger<RequestLogging>();
            var context = new DefaultHttpContext();
            context.Request.Method = "POST";
            context.Request.Body = new MemoryStream(Encoding.UTF8.GetBytes("ping"));
            var middleware = new RequestLogging(c => { c.Response.StatusCode = 201; return Task.CompletedTask; }, new RequestLoggingOptions());

            // The logger goes to Invoke rather than to the constructor, so each call can log to
            // its own logger.
            await middleware.Invoke(context, logger);

            var message = logger.Messages.Single();
            Assert.Equal(LoggingProfiles.REQUEST_LOGGING, message.Profile);
            Assert.Equal("ping", message["RequestBody"]);
            Assert.Equal(201, context.Response.StatusCode);
        }
    }
}

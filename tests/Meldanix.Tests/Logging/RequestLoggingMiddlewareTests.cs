/*
 * Send builds a service provider with Meldanix logging whose Requests route writes Trace and above
 * to a new temp file. It builds a pipeline of the request logging middleware and a terminal
 * handler that echoes the request body in brackets, then runs one POST through it and returns the
 * log text. The test sends a JSON response and an HTML response and checks which bodies each log
 * holds.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using Meldanix.Logging;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Builder.Internal;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Meldanix.Tests.Logging
{
    // The request logging middleware (part 165) in an ASP.NET Core pipeline as a host builds it,
    // logging through a file route of the Meldanix logging services.
    public class RequestLoggingMiddlewareTests
    {
        private static string Send(string responseType, string body)
        {
            string log = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".log");
            IConfiguration configuration = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string>
            {
                ["Meldanix.Logging:Routes:Requests:File"] = log,
                ["Meldanix.Logging:Routes:Requests:minimum-level"] = "Trace",
            }).Build();
            var services = new ServiceCollection();
            services.AddSingleton(configuration);
            services.AddMeldanixLogging(configuration);
            var answered = new MemoryStream();
            using (ServiceProvider provider = services.BuildServiceProvider())
            {
                var app = new ApplicationBuilder(provider);
                // The middleware is added before Run, so it wraps the handler and sees both the
                // request and the response.
                app.UseMeldanixRequestLogging(options => { });
                app.Run(async context =>
                {
                    context.Response.ContentType = responseType;
                    // The handler reads the body after the middleware has run, and the assertion
                    // below expects it whole, so the middleware must leave the body readable from
                    // its start.
                    await context.Response.WriteAsync("[" + new StreamReader(context.Request.Body).ReadToEnd() + "]");
                });
                var request = new DefaultHttpContext { RequestServices = provider };
                request.Request.Method = "POST";
                request.Request.Path = "/orders";
                request.Request.Body = new MemoryStream(Encoding.UTF8.GetBytes(body));
                request.Response.Body = answered;
                // Wait blocks until the pipeline completes, and only then is the provider
                // disposed.
                app.Build()(request).Wait();
            }
            Assert.Equal("[" + body + "]", Encoding.UTF8.GetString(answered.ToArray()));
            // The log file may appear only after the request ends, so this polls up to 50 times at
            // 100 ms, about five seconds; if the file is still missing, ReadAllText throws.
            for (int wait = 0; wait < 50 && !File.Exists(log); wait++)
                System.Threading.Thread.Sleep(100);
            return File.ReadAllText(log);
        }

        [Fact]
        public void RequestBodyStaysReadableAndOnlyAJsonResponseBodyIsLogged()
        {
            string json = Send("application/json; charset=utf-8", "{\"id\":42}");
            Assert.Contains("Processed Request POST", json);
            Assert.Contains("\"RequestBody\":\"{\\\"id\\\":42}\"", json);
            Assert.Contains("\"ResponseBody\":\"[{\\\"id\\\":42}]\"", json);

            // With a text/html response the log still holds the entry, with an empty ResponseBody.
            Assert.Contains("\"ResponseBody\":\"\"", Send("text/html", "x"));
        }
    }
}

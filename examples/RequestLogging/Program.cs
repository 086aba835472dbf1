using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Meldanix.Logging;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Builder.Internal;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace RequestLoggingExample
{
    /// <summary>
    /// Does an ASP.NET Core host's part for the request logging middleware: the logging services
    /// from a configuration with one file route, the middleware in front of an endpoint that answers
    /// the request's JSON body, and one request with the body it is given handed through the pipeline. The
    /// middleware's entry goes to the route's file.
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length != 3)
            {
                Console.Error.WriteLine("usage: RequestLogging <log file> <path> <request body>");
                return 2;
            }

            IConfiguration configuration = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string>
            {
                ["Meldanix.Logging:Routes:Requests:File"] = args[0],
                ["Meldanix.Logging:Routes:Requests:minimum-level"] = "Trace",
            }).Build();
            var services = new ServiceCollection();
            services.AddSingleton(configuration);
            services.AddMeldanixLogging(configuration);

            using (ServiceProvider provider = services.BuildServiceProvider())
            {
                var app = new ApplicationBuilder(provider);
                app.UseMeldanixRequestLogging(options =>
                {
                    options.LogRequestBody = true;
                    options.LogResponseBody = true;
                });
                app.Run(async context =>
                {
                    context.Response.ContentType = "application/json";
                    await context.Response.WriteAsync(new StreamReader(context.Request.Body).ReadToEnd());
                });

                var request = new DefaultHttpContext { RequestServices = provider };
                request.Request.Method = "POST";
                request.Request.Scheme = "http";
                request.Request.Host = new HostString("localhost");
                request.Request.Path = args[1];
                request.Request.Body = new MemoryStream(Encoding.UTF8.GetBytes(args[2]));
                request.Response.Body = new MemoryStream();
                app.Build()(request).Wait();

                Console.WriteLine("Status " + request.Response.StatusCode + ": " + Encoding.UTF8.GetString(((MemoryStream)request.Response.Body).ToArray()));
            }
            return 0;
        }
    }
}

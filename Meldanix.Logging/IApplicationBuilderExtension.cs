using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using System;

namespace Meldanix.Logging
{
    public static class IApplicationBuilderExtension
    {
        /// <summary>
        ///  Registers the RequestLogging middleware with your WebApplication. The middleware will
        ///  log the request and response details including headers and body, along with the time it
        ///  took to invoke the next middleware delegate.
        /// </summary>
        /// <param name="app"></param>
        /// <param name="configureOptions">Optional - Action delegate to configure RequestLogging Options</param>
        /// <returns></returns>
        public static IApplicationBuilder UseMeldanixRequestLogging(this IApplicationBuilder app, Action<RequestLoggingOptions> configureOptions = null)
        {
            RequestLoggingOptions requestLogOptions = new RequestLoggingOptions();

            if (configureOptions != null)
            {
                configureOptions(requestLogOptions);
            }
            else
            {
                // Fetch settings from config via the options object
                requestLogOptions = app.ApplicationServices.GetRequiredService<IOptions<RequestLoggingOptions>>().Value;
            }

            // Enable the request stream buffering
            app.Use(async (context, next) =>
            {
                context.Request.EnableBuffering();
                await next();
            });

            // Register the middleware
            app.UseMiddleware<RequestLogging>(requestLogOptions);

            return app;
        }

        ///<summary>
        ///WARNING: This extension should only be used by applications not using AddMeldanixLogging() for Dependency Injection.
        ///If using AddMeldanixLogging(), this should be handled by DI via builder.Services.Configure<LoggerOptions>().
        ///</summary>
        public static void UseLoggingContext(this IApplicationBuilder app, Func<HttpContext, LoggingContextBase> context)
        {
            app.Use(async (httpContext, next) =>
            {
                var prevContext = LoggingContext.Current; // Remember the previously executing context
                
                LoggingContext.Current = context(httpContext);
                await next();
                
                LoggingContext.Current = prevContext;
            });
        }
    }
}

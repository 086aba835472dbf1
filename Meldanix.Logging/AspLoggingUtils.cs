/*
 * Builds a fallback logger provider with one Console route at minimum level Trace, by passing a
 * category-to-settings dictionary and "logging" to RoutedLoggerFactory; it serves as the internal
 * logger when no logger factory is registered.
 */
using System;
using Microsoft.Extensions.Logging;
using Meldanix.Logging.LoggerProviders;

namespace Meldanix.Logging
{
    public static class AspLoggingUtils
    {
        public static ILoggerProvider CreateDefaultProvider()
        {
            var defaultRouteConfig = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, string>>();
            var consoleRoute = new System.Collections.Generic.Dictionary<string, string>();
            consoleRoute["Console"] = String.Empty;
            consoleRoute["minimum-level"] = "Trace";
            defaultRouteConfig["Console"] = consoleRoute;

            return RoutedLoggerFactory.FromConfiguration(defaultRouteConfig, "logging");
        }
    }
}

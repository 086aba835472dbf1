/*
 * Builds a RoutedLoggerProvider from either a raw route dictionary or a LoggerOptions object. Each
 * overload logs a SelfLog message, converts the settings into routes through RouteParsingUtils,
 * and installs those routes on a new provider tagged with the given profile.
 */
using System.Collections.Generic;
using Meldanix.Logging.Configuration;
using Meldanix.Logging.Core;
using Meldanix.Logging.Routing;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;

namespace Meldanix.Logging.LoggerProviders
{
	public class RoutedLoggerFactory
	{
		public static RoutedLoggerProvider FromConfiguration(Dictionary<string, Dictionary<string, string>> configSource, string profile = "undefined")
		{
			SelfLogUtility.Write($"Instantiating RoutedLoggerProvider with {configSource.Count} Routes");
			// This overload passes no event log source, and the routes get the parser's default
			// truncation length of 2048.
			var routes = RouteParsingUtils.CreateRoutesFromConfig(configSource);

			var provider = new RoutedLoggerProvider(profile);
			provider.SetRoutes(routes);
			return provider;
		}

    public static RoutedLoggerProvider FromConfiguration(LoggerOptions options, string profile = "undefined")
    {
      SelfLogUtility.Write($"Instantiating RoutedLoggerProvider with {options?.Routes?.Count} Routes, EventLogSource = {options?.EventLogSource}");
      // When options is null, the truncation length here is 0 rather than the 2048 used by the
      // dictionary overload.
      var routes = RouteParsingUtils.CreateRoutesFromConfig(options?.Routes, options?.EventLogSource, options?.TruncateLogValues ?? 0);

      var provider = new RoutedLoggerProvider(profile);
      provider.SetRoutes(routes);
      return provider;
    }
  }
}

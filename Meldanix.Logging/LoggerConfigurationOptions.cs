/*
 * Fills LoggerOptions from the "Meldanix.Logging" configuration section and hands the options
 * system the configuration's reload token. Because the same class is registered as both the
 * configure step and the change-token source, a reload of the configuration rebuilds LoggerOptions
 * with fresh routes, audit routes, truncation and profile.
 */
using System;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Microsoft.Extensions.Primitives;
using Meldanix.Logging.Routing;

namespace Meldanix.Logging
{
    public class LoggerConfigurationOptions : IConfigureOptions<LoggerOptions>, IOptionsChangeTokenSource<LoggerOptions>
    {
        public IConfiguration Config { get; }
        public ILogger<LoggerConfigurationOptions> Logger { get; }

        public LoggerConfigurationOptions(IConfiguration config, ILogger<LoggerConfigurationOptions> logger)
        {
            Config = config ?? throw new ArgumentNullException(nameof(config));
            Logger = logger ?? throw new ArgumentException(nameof(logger));
        }

        public void Configure(LoggerOptions options)
        {
            options.Routes = Config.GetRouteDictionaryFromConfig("Meldanix.Logging:Routes");
            options.AuditRoutes = Config.GetRouteDictionaryFromConfig("Meldanix.Logging:AuditRoutes");

            // The option is overwritten only when the setting parses as an int, so a missing or
            // non-numeric value leaves TruncateLogValues as it was.
            if (int.TryParse(Config["Meldanix.Logging:TruncateLogValues"], out var truncateLogValues))
            {
                options.TruncateLogValues = truncateLogValues;
            }

            options.Profile = Config["Meldanix.Logging:DefaultProfile"];
            // A blank or whitespace profile becomes "undefined", which is the marker that the
            // default-profile step in AddMeldanixLogging replaces.
            if (string.IsNullOrWhiteSpace(options.Profile))
            {
                options.Profile = "undefined";
            }

            if (options.Routes.Count == 0)
            {
                Logger.LogDebug("No logger routes found.");
            }
        }

        public string Name { get; }

        public IChangeToken GetChangeToken()
        {
            return Config.GetReloadToken();
        }
    }
}

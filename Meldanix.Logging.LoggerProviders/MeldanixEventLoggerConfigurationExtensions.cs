using Microsoft.Extensions.Logging;
using Serilog;
using Serilog.Configuration;

namespace Meldanix.Logging.LoggerProviders
{
    /// <summary>
    /// The "write-to:MeldanixEventLogger" sink that an EventLog or MeldanixLog route names: the
    /// route has already filtered by level, so the sink writes every event it gets.
    /// </summary>
    public static class MeldanixEventLoggerConfigurationExtensions
    {
        public static LoggerConfiguration MeldanixEventLogger(this LoggerSinkConfiguration configuration, string source = null)
        {
            return configuration.Sink(new MeldanixEventLogger(source ?? EventLog.EventLogSourceUtility.GetStandardSource(), LogLevel.Trace));
        }
    }
}

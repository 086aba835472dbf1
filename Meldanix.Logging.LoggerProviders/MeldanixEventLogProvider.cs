/*
 * Hands Microsoft.Extensions.Logging event-log loggers that all share this provider's source and
 * inclusive level range.
 */
using Microsoft.Extensions.Logging;

namespace Meldanix.Logging.LoggerProviders
{
    public class MeldanixEventLogProvider : ILoggerProvider
    {
        public string Source { get; }
        public LogLevel MinimumLevel { get; }
        public LogLevel MaxLevel { get; }

        public MeldanixEventLogProvider(string source, LogLevel minimumLevel, LogLevel maxLevel)
        {
            Source = source;
            MinimumLevel = minimumLevel;
            MaxLevel = maxLevel;
        }

        public MeldanixEventLogProvider(string source, LogLevel minimumLevel)
        {
            Source = source;
            MinimumLevel = minimumLevel;
            // Without a maximum, the ceiling is Critical, so every level from the minimum upward
            // passes.
            MaxLevel = LogLevel.Critical;
        }

        public ILogger CreateLogger(string categoryName)
        {
            // Each call builds a new logger, whose constructor checks the event source and may
            // register it.
            return new MeldanixEventLogger<object>(Source, MinimumLevel, MaxLevel);
        }

        public void Dispose()
        {

        }
    }
}

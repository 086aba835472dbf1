using Microsoft.Extensions.Logging;
using Serilog.Events;

namespace Meldanix.Logging
{
    /// <summary>
    /// Conversions between Serilog and Microsoft.Extensions.Logging levels, which share the values
    /// 0 (Verbose, Trace) to 5 (Fatal, Critical).
    /// </summary>
    public static class LogEventLevelExtensions
    {
        public static LogLevel AsLogLevel(this LogEventLevel level) => (LogLevel)(int)level;

        public static LogEventLevel AsLogEventLevel(this LogLevel level) => (LogEventLevel)(int)level;
    }
}

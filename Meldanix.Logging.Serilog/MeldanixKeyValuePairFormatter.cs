/*
 * Writes each Serilog event in the same long key/value text layout used for event log entries, one
 * event per line. A null event writes nothing.
 */
using Meldanix.Logging.LoggerProviders;
using Serilog.Events;
using Serilog.Formatting;
using Serilog.Formatting.Display;

namespace Meldanix.Logging.Serilog
{
    public class MeldanixKeyValuePairFormatter : ITextFormatter
    {
        public void Format(LogEvent logEvent, System.IO.TextWriter output)
        {
            if (logEvent != null)
            {
                output.WriteLine(
                    FormatMessageHelper.FormatSerilogMessageLong(logEvent));
            }
        }
    }
}

/*
 * Array batch formatter for Serilog's HTTP sink, built with null as its base argument.
 */
using Serilog.Sinks.Http;
using Serilog.Sinks.Http.BatchFormatters;

namespace Meldanix.Logging.Serilog
{
    public class UnlimitedDefaultBatchFormatter : ArrayBatchFormatter
    {
        public UnlimitedDefaultBatchFormatter()
            : base(null)
        {
        }
    }
}

// Stand-in for Serilog.Sinks.Http (not served by any registry here).
using Serilog.Configuration;
using Serilog.Formatting;
using Serilog.Sinks.Http;

namespace Serilog
{
    /// <summary>
    /// The Http and DurableHttpUsingTimeRolledBuffers sinks. The stand-in keeps no buffer files:
    /// both send from memory.
    /// </summary>
    public static class LoggerSinkConfigurationExtensions
    {
        public static LoggerConfiguration Http(this LoggerSinkConfiguration sinkConfiguration, string requestUri, ITextFormatter textFormatter = null, IBatchFormatter batchFormatter = null)
        {
            return sinkConfiguration.Sink(new HttpSink(requestUri, textFormatter, batchFormatter));
        }

        public static LoggerConfiguration DurableHttpUsingTimeRolledBuffers(this LoggerSinkConfiguration sinkConfiguration, string requestUri, string bufferPathFormat = "Buffer-{Date}.json", ITextFormatter textFormatter = null, IBatchFormatter batchFormatter = null)
        {
            return sinkConfiguration.Sink(new HttpSink(requestUri, textFormatter, batchFormatter));
        }
    }
}

using System;
using System.Net.Http;
using Serilog.Configuration;
using Serilog.Core;
using Serilog.Events;
using Serilog.Formatting;
using Serilog.Sinks.Splunk;

namespace Serilog
{
  /// <summary>
  /// Extension to hook up Splunk
  /// </summary>
  public static class MeldanixSplunkLoggingConfigurationExtensions
  {
    /// <summary>
    /// Default metadata handed to the Splunk formatter when a route sets no source, source type,
    /// host or index.
    /// </summary>
    internal const string DefaultSource = "";
    internal const string DefaultSourceType = "";
    internal const string DefaultHost = "";
    internal const string DefaultIndex = "";

    /// <summary>
    /// Splunk EventCollector for Serilog
    /// </summary>
    /// <param name="configuration">Configuration data</param>
    /// <param name="splunkHost">The URL of the Splunk host</param>
    /// <param name="eventCollectorToken">The token provided by Splunk. (See Splunk -> Manager -> Data Input -> HTTP Event Collector -> Add New</param>
    /// <param name="uriPath">The path of the Splunk UIR</param>
    /// <param name="source">Used to override the context of the metadata (i.e. hostnames, files, or IP addresses) that is automatically assigned for the log data.</param>
    /// <param name="sourceType">In HTTP Event Collector, sourcetype specifies the format of the incoming event and assigns the appropriate parsing rules and other indexer behavior for this type of data.</param>
    /// <param name="host">Used to override the host field of the log data, which represents the name of the entity where the content originated.</param>
    /// <param name="index">In the HTTP Event Collector, index is a field foundationally for segregating your event data from other data.</param>
    /// <param name="restrictedToMinimumLevel">The minimum logging level</param>
    /// <param name="renderTemplate">Esablish if the log messages need to be rendered</param>
    /// <param name="batchIntervalInSeconds">The interval before the payload is sent</param>
    /// <param name="batchSizeLimit">The maximum number of events included in a single batch</param>
    /// <param name="messageHandler">An HttpMessageHandler instance, which will be used internally to send the log events to Splunk. Use this for advanced scenarios, e.g. for specifying a certificate to use</param>
    /// <param name="levelSwitch">A switch allowing the pass-through minimum level to be changed at runtime.</param>
    /// <returns>A logger configuration, used to construct the logger.</returns>
    public static LoggerConfiguration EventCollector(
      this LoggerSinkConfiguration configuration,
      string splunkHost,
      string eventCollectorToken,
      string uriPath = "services/collector",
      string source = DefaultSource,
      string sourceType = DefaultSourceType,  
      string host = DefaultHost,
      string index = DefaultIndex,
      LogEventLevel restrictedToMinimumLevel = LogEventLevel.Verbose,
      bool renderTemplate = false,  
      int batchIntervalInSeconds = 2,
      int batchSizeLimit = 100,  
      HttpMessageHandler messageHandler = null,
      LoggingLevelSwitch levelSwitch = null)
    {
      // Route settings address this method and its parameters by name
      // ("write-to:EventCollector.splunkHost", ".eventCollectorToken", ".host" and so on), so
      // renaming either breaks routes built from those keys.
      if (configuration == null)
        throw new ArgumentNullException(nameof (configuration));
      // The metadata fields are fixed when the formatter is built and apply to every event this
      // sink writes.
      ITextFormatter formatter = (ITextFormatter) new CompactSplunkJsonFormatter(renderTemplate, source, sourceType, host, index);
      ILogEventSink eventSink = (ILogEventSink) new EventCollectorSink(splunkHost, eventCollectorToken, uriPath, batchIntervalInSeconds, batchSizeLimit, formatter, messageHandler);
      // With a non-null levelSwitch, Serilog uses the switch instead of restrictedToMinimumLevel.
      // That level defaults to Verbose, which passes every event.
      return configuration.Sink(eventSink, restrictedToMinimumLevel, levelSwitch);
    }
  }
}

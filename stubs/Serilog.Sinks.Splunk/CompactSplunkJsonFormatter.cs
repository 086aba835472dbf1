// Stand-in for Serilog.Sinks.Splunk (not served by any registry here).
using System;
using System.IO;
using Serilog.Events;
using Serilog.Formatting;
using Serilog.Formatting.Json;

namespace Serilog.Sinks.Splunk
{
    /// <summary>
    /// Writes one event as a Splunk HTTP Event Collector object: the event time in epoch seconds,
    /// the event itself, and the source, source type, host and index that are set.
    /// </summary>
    public class CompactSplunkJsonFormatter : ITextFormatter
    {
        private static readonly JsonValueFormatter ValueFormatter = new JsonValueFormatter("$type");
        private readonly bool _renderTemplate;
        private readonly string _suffix;

        public CompactSplunkJsonFormatter(bool renderTemplate = false, string source = null, string sourceType = null, string host = null, string index = null)
        {
            _renderTemplate = renderTemplate;
            var suffix = new StringWriter();
            WriteField(suffix, "source", source);
            WriteField(suffix, "sourcetype", sourceType);
            WriteField(suffix, "host", host);
            WriteField(suffix, "index", index);
            _suffix = suffix.ToString();
        }

        public void Format(LogEvent logEvent, TextWriter output)
        {
            if (logEvent == null) throw new ArgumentNullException(nameof(logEvent));
            if (output == null) throw new ArgumentNullException(nameof(output));

            var seconds = (logEvent.Timestamp.ToUniversalTime() - DateTimeOffset.FromUnixTimeSeconds(0)).TotalSeconds;
            output.Write("{\"time\":\"");
            output.Write(seconds.ToString("0.000", System.Globalization.CultureInfo.InvariantCulture));
            output.Write("\",\"event\":{\"@l\":\"");
            output.Write(logEvent.Level);
            output.Write("\",\"@mt\":");
            JsonValueFormatter.WriteQuotedJsonString(logEvent.MessageTemplate.Text, output);
            if (_renderTemplate)
            {
                output.Write(",\"@m\":");
                JsonValueFormatter.WriteQuotedJsonString(logEvent.RenderMessage(), output);
            }

            if (logEvent.Exception != null)
            {
                output.Write(",\"@x\":");
                JsonValueFormatter.WriteQuotedJsonString(logEvent.Exception.ToString(), output);
            }

            foreach (var property in logEvent.Properties)
            {
                output.Write(',');
                JsonValueFormatter.WriteQuotedJsonString(property.Key, output);
                output.Write(':');
                ValueFormatter.Format(property.Value, output);
            }

            output.Write('}');
            output.Write(_suffix);
            output.WriteLine('}');
        }

        private static void WriteField(TextWriter output, string name, string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return;
            }

            output.Write(",\"" + name + "\":");
            JsonValueFormatter.WriteQuotedJsonString(value, output);
        }
    }
}

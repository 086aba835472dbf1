using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Serilog.Events;
using Serilog.Formatting.Display;

namespace Meldanix.Logging.LoggerProviders
{
    public class FormatMessageHelper
    {
        private const string _originalformat = "{OriginalFormat}";

        public static string FormatMessageLong(
            IEnumerable<KeyValuePair<string, object>> keyValuePairs,
            Exception exception)
        {
            var message = FindKeyValue(keyValuePairs, "Message");
            var TimestampKey = FindKeyValue(keyValuePairs, "Timestamp");
            var logLevelKey = FindKeyValue(keyValuePairs, "LogLevel");

            // Message, Timestamp and LogLevel fall back to the "{OriginalFormat}" value when the
            // key is missing.
            var sb = new StringBuilder($"[{TimestampKey} {logLevelKey}] {message}");
            sb.AppendLine().AppendLine();

            // Log all other properties
            foreach (var kvp in keyValuePairs)
            {
                // Everything except Message and {OriginalFormat} is listed, including Timestamp
                // and LogLevel again.
                if (IsLoggableEnumProperty(kvp.Key))
                {
                    sb.AppendLine($"{kvp.Key}: {kvp.Value}");
                }
            }

            // Log exception portion of message, if it exists
            if (exception != null)
            {
                sb.AppendLine().AppendLine(exception.ToString());
            }

            return sb.ToString();
        }

        public static string FormatSerilogMessageLong(LogEvent logEvent)
        {

            var templateFormatter = new MessageTemplateTextFormatter("[{Timestamp} {LogLevel}] {Message:l}{NewLine}{NewLine}", null);
            var result = string.Empty;
            using (var output = new System.IO.StringWriter())
            {
                // Output log level, timestamp, and message
                templateFormatter.Format(logEvent, output);
                // Log all other properties
                foreach (var property in logEvent.Properties)
                {
                    if (IsLoggableEnumProperty(property.Key))
                    {
                        output.Write($"{property.Key}: ");
                        // Non-scalar values, such as structures or sequences, are written as an
                        // empty line.
                        var stringValue = (property.Value as global::Serilog.Events.ScalarValue)?.Value?.ToString();
                        output.WriteLine(stringValue);
                    }
                }

                result = output.ToString();
            }

            return result;
        }

        private static string FindKeyValue(
            IEnumerable<KeyValuePair<string, object>> keyValuePairs,
            string key)
        {
            // SingleOrDefault throws if the key appears more than once.
            var kvp = keyValuePairs.SingleOrDefault(p => p.Key == key);
            /*
            Log Level is being captured in the EventLogger as a primitive type for
            some reason and not as an enum so the value is showing its
            enum position (704) instead of "Error" so we need to grab the 
            original format log level instead.
            This is not the case for the Message key.
            */
            if (string.IsNullOrEmpty(kvp.Key))
            {
                kvp = keyValuePairs.SingleOrDefault(p => p.Key == _originalformat);
            }

            // A missing key with no {OriginalFormat} either gives an empty string, so the header
            // still renders.
            return kvp.Value == null ? string.Empty : kvp.Value.ToString();
        }

        private static string FindKeyValue(
            IReadOnlyDictionary<string, LogEventPropertyValue> keyValuePairs,
            string key)
        {
            var kvp = keyValuePairs.SingleOrDefault(p => string.Equals(p.Key, key, StringComparison.OrdinalIgnoreCase));

            // A missing key yields the default pair, which triggers the {OriginalFormat} fallback.
            if (kvp.Equals(default(KeyValuePair<string, LogEventPropertyValue>)))
            {
                kvp = keyValuePairs.SingleOrDefault(p => p.Key == _originalformat);
            }

            return kvp.Value?.ToString() ?? string.Empty;
        }

        private static bool IsLoggableEnumProperty(string key)
        {
            return !string.Equals(key, "Message", StringComparison.Ordinal) &&
                   !string.Equals(key, _originalformat, StringComparison.Ordinal);
        }
    }
}

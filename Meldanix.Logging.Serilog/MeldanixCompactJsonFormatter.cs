/*
 * Serializes a Serilog event as a one-line JSON object holding only its properties, then writes a
 * newline. Each key is written as a quoted JSON string and each value goes through
 * JsonValueFormatter.
 */
using System;
using System.IO;
using Serilog.Events;
using Serilog.Formatting;
using Serilog.Formatting.Display;
using Serilog.Formatting.Json;

namespace Meldanix.Logging.Serilog
{
    public class MeldanixCompactJsonFormatter : ITextFormatter
    {
        /// <summary>
        /// "_typeTag" names the member used for a structured value's type tag.
        /// </summary>
        private readonly JsonValueFormatter _valueFormatter = new JsonValueFormatter("_typeTag");
        private readonly MessageTemplateTextFormatter _templateFormatter = new MessageTemplateTextFormatter(DEFAULT_MESSAGE_TEMPLATE, null);
        private const string DEFAULT_MESSAGE_TEMPLATE = "{Message:lj}";

        public void Format(LogEvent logEvent, TextWriter output)
        {
            if (logEvent == null) throw new ArgumentNullException(nameof(logEvent));
            if (output == null) throw new ArgumentNullException(nameof(output));

            output.Write("{");
            // A comma goes before every property except the first. For example, two properties
            // give {"A":1,"B":2}.
            var precedingDelimiter = false;
            foreach (var property in logEvent.Properties)
            {
                if (precedingDelimiter) output.Write(',');
                JsonValueFormatter.WriteQuotedJsonString(property.Key, output);
                output.Write(':');
                _valueFormatter.Format(property.Value, output);
                precedingDelimiter = true;
            }
            output.Write('}');
            output.WriteLine();
        }
    }
}

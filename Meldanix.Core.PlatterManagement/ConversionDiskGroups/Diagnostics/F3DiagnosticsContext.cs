/*
 * Turns a finished diagnostic run into one structured log entry. CreateF3DiagnosticsLogMessage
 * builds a multi-line template with an optional header line and one line per event, an ordered
 * list of the placeholder names used, and a dictionary of their values. WriteToLogger looks up
 * those names in order to build the argument array, and it also attaches every context value as a
 * named property.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Meldanix.Logging;
using Microsoft.Extensions.Logging;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups.Diagnostics
{
    internal class F3DiagnosticsContext
    {
        public string HeaderTemplate { get; set; }

        public string[] HeaderFormatKeys { get; set; }

        public TimeSpan TotalDiagnosticDuration { get; set; }

        public string LogProfileName { get; set; }

        public Dictionary<string, object> ExternalContext { get; set; }

        public IReadOnlyList<F3DiagnosticEvent> Events { get; set; }

        private IFormatProvider FormatProvider => CultureInfo.InvariantCulture;

        public F3DiagnosticsLogMessage CreateF3DiagnosticsLogMessage()
        {
            StringBuilder diagnosticsMessageBuilder = new StringBuilder();

            var formatParameterNames = new List<string>();
            // When the header template is null or empty, the header line is left out and so are
            // its format keys.
            if (StringUtils.IsNotNullOrEmpty(HeaderTemplate))
            {
                // For example, a run of 1234.5 ms appends the header template followed by " -
                // Duration: 1234.5 ms".
                diagnosticsMessageBuilder.AppendFormat("{0} - Duration: {1} ms", HeaderTemplate, TotalDiagnosticDuration.TotalMilliseconds);
                diagnosticsMessageBuilder.AppendLine();
                formatParameterNames.AddRange(HeaderFormatKeys);
            }

            // Copies the external context so that adding event fields leaves the caller's
            // dictionary unchanged.
            var messageTemplateParameters = new Dictionary<string, object>(ExternalContext);
            foreach (F3DiagnosticEvent diagnosticEvent in Events)
            {
                // The indexer throws KeyNotFoundException for an event type that has no entry in
                // the constants table.
                F3DiagnosticEventFields fields = F3DiagnosticsEventConstants.DiagnosticEventFieldNames[diagnosticEvent.EventType];
                UpdateMessageContext(messageTemplateParameters, diagnosticEvent, fields);
                if (StringUtils.IsNotNullOrEmpty(diagnosticEvent.StructuredLogMessage))
                {
                    // The doubled braces emit a placeholder named after the Start key, for example
                    // "{ConvertDocumentStart} - Convert Document - Full Conversion Success -
                    // Duration: 250 ms". The name is added at the same position as its
                    // placeholder, followed by the keys used in the event's own message.
                    diagnosticsMessageBuilder.AppendFormat(FormatProvider, "{{{0}}} - {1} - {2} - Duration: {3} ms", fields.Start, fields.EventName, diagnosticEvent.StructuredLogMessage, diagnosticEvent.ElapsedTime.TotalMilliseconds);
                    formatParameterNames.Add(fields.Start);
                    formatParameterNames.AddRange(diagnosticEvent.FormatKeyNames);
                }
                else
                {
                    diagnosticsMessageBuilder.AppendFormat(FormatProvider, "{{{0}}} - {1} - Duration: {2} ms", fields.Start, fields.EventName, diagnosticEvent.ElapsedTime.TotalMilliseconds);
                    formatParameterNames.Add(fields.Start);
                }

                diagnosticsMessageBuilder.AppendLine();
            }

            return new F3DiagnosticsLogMessage
            {
                LogProfileName = LogProfileName,
                MessageContext = messageTemplateParameters,
                MessageTemplate = diagnosticsMessageBuilder.ToString(),
                FormatParameterNames = formatParameterNames,
            };
        }

        public void WriteToLogger(global::Microsoft.Extensions.Logging.ILogger logger)
        {
            F3DiagnosticsLogMessage logMessage = CreateF3DiagnosticsLogMessage();
            var args = new List<object>();
            foreach (var formatParameterName in logMessage.FormatParameterNames)
            {
                // The indexer throws if a name has no value, so every header and event format key
                // must be present in the external context.
                args.Add(logMessage.MessageContext[formatParameterName]);
            }

            // The arguments follow placeholder order in the template, which is why the names are
            // kept as an ordered list and not as a set.
            var merObject = new MessageObject(LogLevel.Information, logMessage.LogProfileName, logMessage.MessageTemplate, args.ToArray())
            {
                ["TotalDiagnosticsDuration"] = TotalDiagnosticDuration,
            };
            // Every context value, including each event's start, end and duration, is also set as
            // a named property next to the total duration.
            foreach (var kvp in logMessage.MessageContext)
            {
                merObject[kvp.Key] = kvp.Value;
            }

            logger.LogMessage(merObject, null);
        }

        private static void UpdateMessageContext(Dictionary<string, object> context, F3DiagnosticEvent diagnosticEvent, F3DiagnosticEventFields fieldNames)
        {
            // Add throws ArgumentException on a duplicate key. Two events of the same type in one
            // run, or a context key equal to a generated field name, therefore fail the whole
            // message.
            context.Add(fieldNames.Start, diagnosticEvent.Start);
            context.Add(fieldNames.End, diagnosticEvent.End);
            context.Add(fieldNames.Duration, diagnosticEvent.ElapsedTime);
        }
    }
}

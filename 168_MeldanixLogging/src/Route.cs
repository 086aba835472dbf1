using System;
using System.Collections.Generic;
using Meldanix.Logging.Core;
using Meldanix.Logging.Routing;
using Microsoft.Extensions.Logging;
using Serilog;
using Serilog.Events;
using Serilog.Parsing;

namespace Meldanix.Logging
{
    /// <summary>
    /// A log destination: a Serilog logger built from the route's Serilog settings, taking the
    /// messages whose level and profile the route accepts.
    /// </summary>
    public class Route : IRoute
    {
        private readonly global::Serilog.Core.Logger _logger;
        private readonly int _truncateLogValues;

        public Route(string name, RouteOptions options)
        {
            Name = name;
            MinimumLevel = options.MinimumLevel;
            MaximumLevel = options.MaximumLevel;
            IncludedProfiles = options.IncludedProfiles ?? new HashSet<string>();
            ExcludedProfiles = options.ExcludedProfiles ?? new HashSet<string>();
            DisableIPAddressMasking = options.DisableIPAddressMasking;
            _truncateLogValues = options.TruncateLogValues;

            try
            {
                _logger = new LoggerConfiguration()
                    .MinimumLevel.Verbose()
                    .ReadFrom.KeyValuePairs(options.SerilogPairs ?? new Dictionary<string, string>())
                    .CreateLogger();
            }
            catch (Exception ex)
            {
                // A route whose sink cannot be set up writes nothing rather than failing the caller.
                SelfLogUtility.Write("Route '" + name + "' could not be created: " + ex);
            }
        }

        public string Name { get; set; }

        public LogLevel MinimumLevel { get; set; }

        public LogLevel MaximumLevel { get; set; }

        public HashSet<string> ExcludedProfiles { get; set; }

        public HashSet<string> IncludedProfiles { get; set; }

        public bool DisableIPAddressMasking { get; set; }

        /// <summary>
        /// Writes the message's values, with those of the current logging context, as one event.
        /// String values longer than the route's truncation length are cut to it.
        /// </summary>
        public void Log(LogLevel level, IMessage message)
        {
            if (_logger == null || message == null)
            {
                return;
            }

            var values = new Dictionary<string, object>();
            foreach (var pair in message)
            {
                values[pair.Key] = pair.Value;
            }

            var text = message.MessageArguments != null
                ? LegacyLoggingUtils.GetMessage(message.Message, message.MessageArguments)
                : message.Message;
            values["Message"] = text;

            LoggingContext.Current?.Apply(values, new ContextFormattingOptions { DisableIPAddressMasking = DisableIPAddressMasking });

            var properties = new List<LogEventProperty>();
            foreach (var pair in values)
            {
                var value = pair.Value is string s ? Truncate(s) : pair.Value;
                if (value != null && _logger.BindProperty(pair.Key, value, false, out var property))
                {
                    properties.Add(property);
                }
            }

            // The text is the event's template, with braces doubled so that it renders as written.
            var template = new MessageTemplateParser().Parse((Truncate(text) ?? string.Empty).Replace("{", "{{").Replace("}", "}}"));
            var timestamp = message.GetValue("Timestamp", null) is DateTimeOffset t ? t : DateTimeOffset.Now;
            _logger.Write(new LogEvent(timestamp, level.AsLogEventLevel(), message.Exception, template, properties));
        }

        private string Truncate(string value) =>
            _truncateLogValues > 0 && value != null && value.Length > _truncateLogValues
                ? value.Substring(0, _truncateLogValues)
                : value;

        /// <summary>
        /// Flushes and closes the route's sinks.
        /// </summary>
        public void Dispose()
        {
            _logger?.Dispose();
        }
    }
}

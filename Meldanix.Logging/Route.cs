using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Meldanix.Logging.Core;
using Meldanix.Logging.LoggerProviders;
using Meldanix.Logging.Routing;
using Microsoft.Extensions.Logging;
using Serilog;
using Serilog.Configuration;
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
                var pairs = new Dictionary<string, string>(options.SerilogPairs ?? new Dictionary<string, string>());
                var ownSinks = TakeOwnSinks(pairs);
                var configuration = new LoggerConfiguration()
                    .MinimumLevel.Verbose()
                    .ReadFrom.KeyValuePairs(pairs);
                foreach (var sink in ownSinks)
                {
                    sink(configuration);
                }

                _logger = configuration.CreateLogger();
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
                ? Render(message.Message, message.MessageArguments)
                : message.Message;
            values["Message"] = text;

            // The user's address is masked whether the message or the context carries it.
            var formatting = new ContextFormattingOptions { DisableIPAddressMasking = DisableIPAddressMasking };
            LoggingContext.Current?.Apply(values, formatting);
            if (values.TryGetValue(nameof(IMessage.SourceIP), out var sourceIP) && sourceIP is string address)
            {
                values[nameof(IMessage.SourceIP)] = formatting.FormatIPAddress(address);
            }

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

        /// <summary>
        /// Fills a format string ("{0}") with its arguments, or, for a template with named holes
        /// ("{Method}"), the holes with the arguments in their order.
        /// </summary>
        private string Render(string format, object[] arguments)
        {
            try
            {
                return string.Format(format, arguments);
            }
            catch (FormatException)
            {
                if (!_logger.BindMessageTemplate(format, arguments, out var template, out var bound))
                {
                    return format;
                }

                var values = bound.GroupBy(p => p.Name).ToDictionary(g => g.Key, g => g.First().Value);
                var text = new StringBuilder();
                foreach (var token in template.Tokens)
                {
                    if (token is PropertyToken hole && values.TryGetValue(hole.PropertyName, out var value))
                    {
                        text.Append(value is ScalarValue scalar ? Convert.ToString(scalar.Value, CultureInfo.CurrentCulture) : value.ToString());
                    }
                    else
                    {
                        text.Append(token is TextToken literal ? literal.Text : token.ToString());
                    }
                }

                return text.ToString();
            }
        }

        /// <summary>
        /// The sinks of this library (event log, Splunk) are set up here rather than by Serilog's
        /// settings reader, which would have to load every exported type of this assembly. Their
        /// "using:" and "write-to:" pairs are taken out of the pairs.
        /// </summary>
        private static List<Action<LoggerConfiguration>> TakeOwnSinks(Dictionary<string, string> pairs)
        {
            var sinks = new List<Action<LoggerConfiguration>>();
            var ownAssembly = typeof(Route).Assembly.GetName().Name;
            var usings = pairs.Where(p => p.Key.StartsWith("using:", StringComparison.Ordinal) && p.Value == ownAssembly).Select(p => p.Key).ToList();
            if (usings.Count == 0)
            {
                return sinks;
            }

            usings.ForEach(key => pairs.Remove(key));
            var methods = typeof(MeldanixEventLoggerConfigurationExtensions).GetMethods()
                .Concat(typeof(global::Serilog.MeldanixSplunkLoggingConfigurationExtensions).GetMethods())
                .Where(m => m.IsStatic && m.GetParameters().FirstOrDefault()?.ParameterType == typeof(LoggerSinkConfiguration));
            foreach (var method in methods)
            {
                var prefix = "write-to:" + method.Name;
                var arguments = pairs.Where(p => p.Key == prefix || p.Key.StartsWith(prefix + ".", StringComparison.Ordinal)).ToList();
                if (arguments.Count == 0)
                {
                    continue;
                }

                arguments.ForEach(p => pairs.Remove(p.Key));
                var values = method.GetParameters().Skip(1).Select(parameter =>
                {
                    var text = arguments.FirstOrDefault(p => p.Key == prefix + "." + parameter.Name).Value;
                    if (text == null)
                    {
                        return parameter.HasDefaultValue ? parameter.DefaultValue : null;
                    }

                    var type = Nullable.GetUnderlyingType(parameter.ParameterType) ?? parameter.ParameterType;
                    return type.IsEnum ? Enum.Parse(type, text, true) : Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
                }).ToArray();
                sinks.Add(configuration => method.Invoke(null, new object[] { configuration.WriteTo }.Concat(values).ToArray()));
            }

            return sinks;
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

/*
 * Writes log entries to the Windows event log, both as a Microsoft.Extensions.Logging logger and
 * as a Serilog event sink. Construction stores the source and an inclusive level range, then makes
 * sure the source exists, falling back to a standard source name when that fails. Log and Emit
 * each filter by that range, map the level to an event log entry type, build the text through
 * FormatMessageHelper and write it, silently dropping any failed write.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Meldanix.Logging.EventLog;
using Microsoft.Extensions.Logging;
using Serilog.Core;
using Serilog.Events;

namespace Meldanix.Logging.LoggerProviders
{
    /// <summary>
    /// Lets the logger satisfy ILogger&lt;T&gt; without adding any behaviour of its own.
    /// </summary>
    public class MeldanixEventLogger<T> : MeldanixEventLogger, ILogger<T>
    {
        public MeldanixEventLogger(string source, LogLevel minimumLevel, LogLevel maxLevel) : base(source, minimumLevel, maxLevel) { }
        public MeldanixEventLogger(string source, LogLevel minimumLevel) : base(source, minimumLevel) { }
    }

    public class MeldanixEventLogger : ILogger, ILogEventSink
    {
        protected string _source;
        protected LogLevel _minLevel;
        protected LogLevel _maxLevel;

        public MeldanixEventLogger(string source, LogLevel minimumLevel, LogLevel maxLevel)
        {
            _source = source;
            _minLevel = minimumLevel;
            _maxLevel = maxLevel;
            setSource();
        }

        public MeldanixEventLogger(string source, LogLevel minimumLevel)
        {
            _source = source;
            _minLevel = minimumLevel;
            _maxLevel = LogLevel.Critical;
            setSource();
        }

        /// <summary>
        /// A missing source is registered under the log named by GetStandardSource. If checking or
        /// creating throws, the logger writes under that standard name instead of its own source.
        /// </summary>
        private void setSource()
        {
            try
            {
                if (!EventLogWriter.SourceExists(_source))
                {
                    EventLogWriter.CreateEventSource(_source, EventLogSourceUtility.GetStandardSource());
                }
            }
            catch
            {
                _source = EventLogSourceUtility.GetStandardSource();
            }
        }

        public IDisposable BeginScope<TState>(TState state)
        {
            return null;
        }

        public bool IsEnabled(LogLevel logLevel)
        {
            // Both bounds are inclusive. For example, with a minimum of Warning and a maximum of
            // Critical, Information is rejected while Warning and Error pass.
            return logLevel >= _minLevel && logLevel <= _maxLevel;
        }

        public EventLogEntryType GetEntryType(LogLevel logLevel)
        {
            // Error stays as the result for any level not listed below, such as LogLevel.None.
            var entryType = EventLogEntryType.Error;
            switch (logLevel)
            {
                case LogLevel.Trace:
                case LogLevel.Debug:
                case LogLevel.Information:
                    entryType = EventLogEntryType.Information;
                    break;

                case LogLevel.Warning:
                    entryType = EventLogEntryType.Warning;
                    break;

                case LogLevel.Error:
                case LogLevel.Critical:
                    entryType = EventLogEntryType.Error;
                    break;
            }

            return entryType;
        }

        public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter)
        {
            if (IsEnabled(logLevel))
            {
                var entryType = GetEntryType(logLevel);

                // Only key/value state is written. Any other state passes the level check but
                // produces no entry.
                if (state is IEnumerable<KeyValuePair<string, object>> keyValuePairs)
                {
                    var msg = FormatMessageHelper.FormatMessageLong(keyValuePairs, exception);
                    try { EventLogWriter.WriteEntry(_source, msg, entryType, eventId.Id); }
                    catch { }
                }
            }
        }

        public void Emit(LogEvent logEvent)
        {
            if (IsEnabled(logEvent.Level.AsLogLevel()))
            {
                var entryType = GetEntryType(logEvent.Level.AsLogLevel());

                var msg = FormatMessageHelper.FormatSerilogMessageLong(logEvent);
                // Serilog events carry no event id here, so 0 is written.
                try { EventLogWriter.WriteEntry(_source, msg, entryType, 0); }
                catch { }
            }
        }
    }
}

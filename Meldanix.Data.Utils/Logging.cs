/*
 * Routes the data layer's log entries to a Microsoft.Extensions.Logging ILogger held by a
 * process-wide Logger singleton. Each entry is a dictionary copied from a shared template, filled
 * with the host's IPv4 address, local timestamp, level, event id, message and profile, and
 * rendered by messageFormatter. The timed logger writes an "In" entry when created and an "Out"
 * entry with the elapsed time when disposed, both only if the level was enabled at creation.
 * SetTemporaryLoggerInstance swaps the singleton and returns a disposable that puts the previous
 * one back.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;

namespace Meldanix.Data.Utils
{
    /// <summary>
    /// Event ids 1000 and 1001 identify query execution and result loading in the logger's output.
    /// </summary>
    public static class DatabaseLoggingEvents
    {
        /// <summary>
        /// Log event by default log configuration
        /// </summary>
        public static readonly EventId SQL = new EventId(1000, "Meldanix.Data SQL Query Execution");
        public static readonly EventId LoadingQueryResults = new EventId(1001, "Meldanix.Data DataObject Loading");
    }

    public class Logger
    {
        /// <summary>
        /// Null until a logger is set or Instance is first read.
        /// </summary>
        private static Logger _instance;

        /// <summary>
        /// Never modified; each entry copies it so every payload starts with these five keys.
        /// </summary>
        private static readonly Dictionary<string, object> _messageTemplate = new Dictionary<string, object>
        {
            { "SourceIP", null },
            { "Timestamp", null },
            { "LogLevel", null },
            { "EventId", null },
            { "Message", null },
        };

        /// <summary>
        /// Sets the ILogger instance used to log Data API events
        /// This must be set externally
        /// </summary>
        public static void SetILoggerInstance(ILogger logger)
        {
            // Passing null clears the singleton; the next read of Instance then falls back to a
            // NullLogger wrapper.
            if (logger is null)
            {
                _instance = null;
            }
            else if (_instance == null || _instance.ILogger is NullLogger)
            {
                // Only replaces a missing or NullLogger-backed instance, so the first real logger
                // wins: setting A and then B keeps A until null is passed.
                _instance = new Logger(logger);
            }
        }

        internal static IDisposable SetTemporaryLoggerInstance(Logger logger)
        {
            Guard.VerifyArgumentNotNull(logger);

            // The previous instance, possibly null, is captured so Dispose can put it back.
            var currentInstance = _instance;

            _instance = logger;

            // Temporary swaps must be disposed in reverse order; disposing an outer one first
            // restores its captured logger, and an inner disposal afterwards reinstates a stale
            // one.
            return new tempLogger(() => _instance = currentInstance);
        }

        internal Logger(ILogger logger)
        {
            // make sure Instance doesn't go null when we end our temp blocks
            Guard.VerifyArgumentNotNull(logger, nameof(logger));
            ILogger = logger;
        }

        internal static Logger Instance
        {
            get
            {
                // Created lazily so callers never see a null Instance; logging then goes to
                // NullLogger, which discards everything.
                if (_instance == null)
                {
                    // no one wants us!?
                    _instance = new Logger(NullLogger.Instance);
                }
                return _instance;
            }
        }

        /// <summary>
        /// Set only in the constructor.
        /// </summary>
        internal ILogger ILogger { get; } // non writeable for external instances

        /// <summary>
        /// The two overloads differ only in the identifier recorded: a Guid here, a numeric query
        /// id below.
        /// </summary>
        internal IDisposable BeginTimedLogger(LogLevel level, EventId eventId, string dataSourceName, string message, Guid guid)
        {
            return new timedLogger(ILogger, eventId, level, message, dataSourceName, guid);
        }

        internal IDisposable BeginTimedLogger(LogLevel level, EventId eventId, string dataSourceName, string message, long queryId)
        {
            return new timedLogger(ILogger, eventId, level, message, dataSourceName, queryId);
        }

        /// <summary>
        /// Issues a log to the configured <see cref="ILogger"/>
        /// </summary>
        /// <param name="level">Trace level</param>
        /// <param name="eventId">EventId log entry</param>
        /// <param name="ex">Associated exception if any</param>
        /// <param name="message">Payload of message</param>
        internal virtual void Log(LogLevel level, EventId eventId, Exception ex, string message)
        {
            // Checked first so a disabled level costs no DNS lookup or dictionary allocation.
            if (ILogger.IsEnabled(level))
            {
                // Adds ExceptionStackTrace and Profile to the five template keys.
                var messageDict = new Dictionary<string, object>(_messageTemplate)
                {
                    ["SourceIP"] = getIPAddress(),
                    ["Timestamp"] = DateTimeOffset.Now.ToLocalTime(),
                    [nameof(LogLevel)] = Convert.ToString(level, CultureInfo.InvariantCulture),
                    [nameof(EventId)] = eventId,
                    ["Message"] = message,
                    ["ExceptionStackTrace"] = getFormattedStackTrace(ex),
                    ["Profile"] = getProfile(level),
                };;
                // The dictionary is the structured state; messageFormatter renders its Message
                // entry as the text.
                ILogger.Log<Dictionary<string, object>>(level, eventId, messageDict, ex, messageFormatter);
            }
        }

        /// <summary>
        /// Critical and Error give error, Warning gives warnings, and Information, Debug and Trace
        /// give trace; any other level, such as None, gives an empty string.
        /// </summary>
        private static string getProfile(LogLevel level)
        {
            switch (level)
            {
                case LogLevel.Critical:
                case LogLevel.Error:
                    return "error";
                case LogLevel.Warning:
                    return "warnings";
                case LogLevel.Information:
                case LogLevel.Debug:
                case LogLevel.Trace:
                    return "trace";
            }
            return string.Empty;
        }

        internal virtual void LogInformation(string message)
        {
            // Each convenience method logs with event id 0.
            Log(LogLevel.Information, 0, null, message);
        }

        internal virtual void LogDebug(string message)
        {
            Log(LogLevel.Debug, 0, null, message);
        }

        internal virtual void LogTrace(string message)
        {
            Log(LogLevel.Trace, 0, null, message);
        }

        internal virtual void LogWarning(string message)
        {
            Log(LogLevel.Warning, 0, null, message);
        }

        internal virtual void LogError(string message)
        {
            Log(LogLevel.Error, 0, null, message);
        }

        internal virtual void LogError(string message, Exception ex)
        {
            Log(LogLevel.Error, 0, ex, message);
        }

        internal virtual bool IsEnabled(LogLevel level)
        {
            return ILogger.IsEnabled(level);
        }

        /// <summary>
        /// Resolves the host name on every call and returns the first IPv4 address, or null when
        /// the host has none.
        /// </summary>
        private static string getIPAddress()
        {
            return Dns.GetHostEntry(Dns.GetHostName()).AddressList
                .FirstOrDefault(x => x.AddressFamily == AddressFamily.InterNetwork)
                ?.ToString();
        }

        /// <summary>
        /// by default we will print all, and our payload/message otherwise
        /// </summary>
        /// <param name="state"></param>
        /// <param name="ex"></param>
        /// <returns></returns>
        private static string messageFormatter<TState>(TState state, Exception ex)
            where TState : IDictionary<string, object>
        {
            // Any payload with a Message key renders as that value alone; only a dictionary
            // without one is dumped as Key: Value lines.
            if (state.TryGetValue("Message", out var message))
            {
                return message.ToString();
            }
            var sb = new StringBuilder();
            foreach (var v in state)
            {
                sb.AppendFormat(CultureInfo.InvariantCulture, "{0}: {1}", v.Key, v.Value);
                sb.AppendLine();
            }
            return sb.ToString();
        }

        /// <summary>
        /// Writes the exception's type, message and stack trace, then the same for each inner
        /// exception, prefixed [InnerException] and separated by blank lines; null gives an empty
        /// string.
        /// </summary>
        private static string getFormattedStackTrace(Exception ex)
        {
            if (ex is object)
            {
                var builder = new StringBuilder();
                builder.Append(ex.GetType().ToString());
                builder.Append(": ");
                builder.Append(ex.Message);
                builder.AppendLine();
                builder.Append('\t');
                builder.Append(ex.StackTrace);
                builder.AppendLine();
                var inner = ex.InnerException;
                while (inner is object)
                {
                    builder.AppendLine();
                    builder.AppendLine();
                    builder.Append("[InnerException] " + inner.GetType().ToString());
                    builder.Append(": ");
                    builder.Append(inner.Message);
                    builder.AppendLine();
                    builder.Append('\t');
                    builder.Append(inner.StackTrace);
                    builder.AppendLine();
                    inner = inner.InnerException;
                }
                return builder.ToString();
            }
            return string.Empty;
        }

        // tempLogger is defined herein to get around the private constructor requirements for Logger
        // I'm sure there's another way to do this, but I wanted this logger to be as hidden as possible
        private sealed class tempLogger : IDisposable
        {
            /// <summary>
            /// Invoked by Dispose; each call reassigns the captured instance.
            /// </summary>
            private Action _resetCallback;
            internal tempLogger(Action resetLogger)
            {
                _resetCallback = resetLogger;
            }

            public void Dispose()
            {
                _resetCallback();
            }
        }

        /// <summary>
        /// Implements a forward facing "using" block to initiate/define a timeframe to which
        /// we want to log a query's performance duration.
        /// </summary>
        private sealed class timedLogger : IDisposable
        {
            /// <summary>
            /// Null when the level was disabled at construction, which makes Dispose do nothing.
            /// </summary>
            private readonly Stopwatch _watch;
            private readonly LogLevel _logLevel;
            private readonly string _message;
            private readonly ILogger _logger;
            private readonly EventId _eventId;
            private readonly string _datasource;

            /// <summary>
            /// Not readonly because Dispose swaps in a copy for the Out entry.
            /// </summary>
            private Dictionary<string, object> _messageDict;
            private readonly Guid _guid;
            /// <summary>
            /// Only one of _guid and _queryId is set, depending on the constructor used.
            /// </summary>
            private readonly long _queryId;

            internal timedLogger(ILogger logger, EventId eventId, LogLevel level, string message, string datasource, Guid guid)
            {
                _logger = logger;
                _logLevel = level;
                _message = message;
                _eventId = eventId;
                _datasource = datasource;

                _guid = guid;

                if (_logger.IsEnabled(_logLevel))
                {
                    // The payload's EventId key is always DatabaseLoggingEvents.SQL, while the
                    // eventId argument goes to ILogger.Log as the entry's event id.
                    _messageDict = new Dictionary<string, object>(_messageTemplate)
                    {
                        ["SourceIP"] = getIPAddress(),
                        ["Timestamp"] = DateTimeOffset.Now.ToLocalTime(),
                        [nameof(TimeSpan)] = null,
                        [nameof(LogLevel)] = Convert.ToString(_logLevel, CultureInfo.InvariantCulture),
                        [nameof(EventId)] = DatabaseLoggingEvents.SQL,
                        ["Direction"] = "In",
                        ["DataSource"] = _datasource,
                        ["Guid"] = _guid.ToString(),
                        ["Message"] = _message,
                        ["Profile"] = "db",
                    };

                    _logger.Log(_logLevel, _eventId, _messageDict, null, messageFormatter);

                    // The stopwatch starts after the In entry is written, so the IP lookup and
                    // that write are not counted.
                    _watch = new Stopwatch();
                    _watch.Start();
                }
            }

            internal timedLogger(ILogger logger, EventId eventId, LogLevel level, string message, string datasource, long queryId)
            {
                _logger = logger;
                _logLevel = level;
                _message = message;
                _eventId = eventId;
                _datasource = datasource;

                _queryId = queryId;

                if (_logger.IsEnabled(_logLevel))
                {
                    // Same payload as the Guid constructor, but with a QueryId key formatted in
                    // the invariant culture in place of Guid.
                    _messageDict = new Dictionary<string, object>(_messageTemplate)
                    {
                        ["SourceIP"] = getIPAddress(),
                        ["Timestamp"] = DateTimeOffset.Now.ToLocalTime(),
                        [nameof(TimeSpan)] = null,
                        [nameof(LogLevel)] = Convert.ToString(_logLevel, CultureInfo.InvariantCulture),
                        [nameof(EventId)] = DatabaseLoggingEvents.SQL,
                        ["Direction"] = "In",
                        ["DataSource"] = _datasource,
                        ["QueryId"] = _queryId.ToString(CultureInfo.InvariantCulture),
                        ["Message"] = _message,
                        ["Profile"] = "db"
                    };

                    _logger.Log(_logLevel, _eventId, _messageDict, null, messageFormatter);

                    _watch = new Stopwatch();
                    _watch.Start();
                }
            }

            /// <summary>
            /// Stops our log from running further and issues a summary log of needs
            /// </summary>
            public void Dispose()
            {
                // IsEnabled is checked again here. If the level becomes enabled between
                // construction and Dispose, _watch is null and nothing is logged.
                if (_watch != null && _logger.IsEnabled(_logLevel))
                {
                    _watch.Stop();
                    // Copies before changing so the dictionary already passed for the In entry is
                    // left unaltered.
                    _messageDict = new Dictionary<string, object>(_messageDict);
                    _messageDict["Timestamp"] = DateTimeOffset.Now.ToLocalTime();
                    // Elapsed fills the TimeSpan key that the In entry left null.
                    _messageDict[nameof(TimeSpan)] = _watch.Elapsed;
                    // The Out entry keeps the In entry's data source, identifier and message, so
                    // the two can be paired.
                    _messageDict["Direction"] = "Out";
                    _logger.Log(_logLevel, _eventId, _messageDict, null, messageFormatter);
                }
            }
        }
    }
}

using Meldanix.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
namespace Meldanix.ShareBaseClient
{
    /// <summary>
    /// ShareBase Logger class that implements Microsoft Logging interface
    /// </summary>
    public sealed class ShareBaseLogger : Microsoft.Extensions.Logging.ILogger
    {
        private readonly ProfileWriter _logger;
        private readonly LoggingContext _loggingContext = null;
        private readonly bool _isTraceLoggingEnabled = false;

        /// <summary>
        /// Constructor with context and false Trace logging flag
        /// </summary>
        /// <param name="context"> The Context value </param>
        public ShareBaseLogger(string context) : this(context, false)
        {

        }

        /// <summary>
        /// Constructor with context and a Trace logging flag
        /// </summary>
        /// <param name="context">The context value</param>
        /// <param name="isTraceLoggingEnabled">The IsTraceLoggingEnabled flag</param>
        public ShareBaseLogger(string context, bool isTraceLoggingEnabled)
        {
            // Every instance writes through a writer named "sharebase.sdk" at Information level,
            // whatever context it is given.
            _logger = new ProfileWriter("sharebase.sdk", Microsoft.Extensions.Logging.LogLevel.Information);
            _loggingContext = new LoggingContext(context);
            _isTraceLoggingEnabled = isTraceLoggingEnabled;
        }

        /// <summary>
        /// Implemented explicitly, so it is reachable only through the ILogger interface. The
        /// formatter is never called; the message comes from state.ToString().
        /// </summary>
        void Microsoft.Extensions.Logging.ILogger.Log<TState>(Microsoft.Extensions.Logging.LogLevel logLevel, Microsoft.Extensions.Logging.EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter)
        {
            string message = state.ToString();
            // Properties builds a fresh dictionary on every call, so the keys added below never
            // reach the scope stack.
            Dictionary<string, object> properties = _loggingContext.Properties;

            // EventId.Name is null for events created without a name, so this key can hold null.
            properties["EventId"] = eventId.Name;

            if (exception != null)
            {
                properties["Exception"] = exception.ToString();
            }

            // Properties always holds at least "Context" and "EventId", so in practice the second
            // branch is never taken.
            if (properties.Count > 0)
            {
                _logger.Write(message, properties, logLevel);
            }
            else
            {
                _logger.Write(message, logLevel);
            }
        }

        /// <summary>
        /// Checks whether logging is enabled for the provided log level.
        /// </summary>
        /// <param name="logLevel">Log level to check</param>
        /// <returns>True if the log level is enabled, false otherwise</returns>
        public bool IsEnabled(Microsoft.Extensions.Logging.LogLevel logLevel)
        {
            // Trace is the only level that can be switched off; every other level, including None,
            // reports enabled.
            if (logLevel == Microsoft.Extensions.Logging.LogLevel.Trace && !this._isTraceLoggingEnabled)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Adds the state to the logging context as a scope. Returns a disposable object that does nothing when the state is null.
        /// </summary>
        /// <typeparam name="TState">Type of state to associate with scope</typeparam>
        /// <param name="state">State to associate with scope</param>
        /// <returns>An IDisposable that when disposed, indicates the end of a logical operation scope.</returns>
        public IDisposable BeginScope<TState>(TState state)
        {
            // A null state pushes nothing, so the returned scope must not pop anything when
            // disposed.
            if (state == null)
            {
                return NullLogger.Instance.BeginScope(state);
            }
            else
            {
                _loggingContext.AddScope(state);
                // The shared context is returned as the scope handle, and disposing it pops the
                // most recent scope. Scopes must be disposed in reverse order of creation, and a
                // double dispose removes an extra scope.
                return _loggingContext;
            }
        }

        /// <summary>
        /// Holds the scope stack in insertion order. The constructor's context string sits at the
        /// bottom and is never popped by a matching scope.
        /// </summary>
        private class LoggingContext : IDisposable
        {
            private List<object> _stack = new List<object>();

            public LoggingContext()
            {

            }

            public LoggingContext(object scope)
            {
                AddScope(scope);
            }

            public LoggingContext AddScope(object scope)
            {
                _stack.Add(scope);
                return this;
            }

            private void RemoveLastScope()
            {
                // Throws ArgumentOutOfRangeException when the stack is empty.
                _stack.RemoveAt(_stack.Count - 1);
            }

            public void Dispose()
            {
                RemoveLastScope();
            }

            public Dictionary<string, object> Properties
            {
                get
                {
                    Dictionary<string, object> dict = new Dictionary<string, object>();
                    var context = new List<string>();
                    var misc = new List<object>();

                    // Later dictionary scopes overwrite keys from earlier ones, so the innermost
                    // scope wins on a clash.
                    foreach (var scope in _stack)
                    {
                        if (scope is Dictionary<string, object>)
                        {
                            foreach (var pair in scope as Dictionary<string, object>)
                            {
                                dict[pair.Key] = pair.Value;
                            }
                        }
                        else if (scope is string)
                        {
                            context.Add(scope as string);
                        }
                        else
                        {
                            misc.Add(scope);
                        }
                    }

                    // String scopes are joined outer to inner; for example "Workflow" then
                    // "Import" gives "Workflow.Import". With no string scopes the value is an
                    // empty string.
                    dict["Context"] = string.Join(".", context);

                    if (misc.Count > 0)
                    {
                        // Scopes that are neither strings nor string/object dictionaries are
                        // serialized together as one JSON array.
                        dict["MiscData"] = JsonConvert.SerializeObject(misc);
                    }

                    return dict;
                }
            }
        }

    }
}

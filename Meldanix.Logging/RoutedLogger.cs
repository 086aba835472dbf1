using System;
using System.Collections.Generic;
using Meldanix.Logging.Routing;
using Microsoft.Extensions.Logging;

namespace Meldanix.Logging
{
    /// <summary>
    /// A logger which turns each entry into an <see cref="IMessage"/> and sends it to the routes of
    /// its <see cref="RouteCollection"/>.
    /// </summary>
    public class RoutedLogger : ILogger, IDisposable
    {
        private readonly RouteCollection _routes;
        private readonly string _profile;
        private readonly string _categoryName;

        /// <summary>
        /// Creates a RoutedLogger with the "undefined" profile that logs to the specified routes.
        /// </summary>
        public RoutedLogger(RouteCollection routes) : this(routes, LoggingProfiles.UNDEFINED, null) { }

        /// <summary>
        /// Creates a RoutedLogger that belongs to the specified category and will log to the
        /// specified routes; messages without a profile get the given one.
        /// </summary>
        public RoutedLogger(RouteCollection routes, string profile, string categoryName)
        {
            _routes = routes;
            _profile = string.IsNullOrEmpty(profile) ? LoggingProfiles.UNDEFINED : profile;
            _categoryName = categoryName;
        }

        public IDisposable BeginScope<TState>(TState state) => null;

        public bool IsEnabled(LogLevel logLevel) =>
            logLevel != LogLevel.None && _routes != null && _routes.IsEnabled(logLevel);

        public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter)
        {
            if (!IsEnabled(logLevel))
            {
                return;
            }

            // A message built by the ILogger extensions is sent as it is; any other state becomes
            // a message holding the formatted text and the state's values.
            var message = state as IMessage;
            if (message == null)
            {
                message = new MessageObject(logLevel, _profile, formatter?.Invoke(state, exception) ?? state?.ToString());
                if (state is IEnumerable<KeyValuePair<string, object>> pairs)
                {
                    foreach (var pair in pairs)
                    {
                        message[pair.Key] = pair.Value;
                    }
                }
            }
            else if (message.Profile == LoggingProfiles.UNDEFINED)
            {
                message.Profile = _profile;
            }

            if (exception != null && message.Exception == null)
            {
                message.Exception = exception;
            }

            if (eventId.Id != 0)
            {
                message["EventId"] = eventId.Id;
            }

            if (!string.IsNullOrEmpty(_categoryName) && message.GetValue("Category", null) == null)
            {
                message["Category"] = _categoryName;
            }

            _routes.Log(logLevel, message);
        }

        /// <summary>
        /// Disposes the routes this logger was created with.
        /// </summary>
        public void Dispose()
        {
            _routes?.Dispose();
        }
    }
}

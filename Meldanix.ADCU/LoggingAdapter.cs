/*
 * Turns level-specific log calls into a structured dictionary state passed to an ILogger. Every
 * method builds the same five entries: a local timestamp, the level name, the event id, the
 * message and a profile. It hands these to Logger.Log with a null formatter. Error entries use the
 * profile "error" instead of the fixed profile name, and one overload also carries an exception.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Microsoft.Extensions.Logging;

namespace Meldanix.ADCU
{
    public class LoggingAdapter
    {
        public ILogger Logger { get; }

        /// <summary>
        /// Profile written for every level except Error.
        /// </summary>
        private readonly string _profile = "Foundation DBUtils";

        public LoggingAdapter(ILogger logger)
        {
            Guard.VerifyArgumentNotNull(logger, nameof(logger));
            Logger = logger;
        }

        public virtual void LogCritical(EventId eventId, string message)
        {
            Logger.Log(LogLevel.Critical, eventId, getMessage(LogLevel.Critical, eventId, message, _profile), null, null);
        }

        public virtual void LogWarning(EventId eventId, string message)
        {
            Logger.Log(LogLevel.Warning, eventId, getMessage(LogLevel.Warning, eventId, message, _profile), null, null);
        }

        public virtual void LogDebug(EventId eventId, string message)
        {
            Logger.Log(LogLevel.Debug, eventId, getMessage(LogLevel.Debug, eventId, message, _profile), null, null);
        }

        public virtual void LogInformation(EventId eventId, string message)
        {
            Logger.Log(LogLevel.Information, eventId, getMessage(LogLevel.Information, eventId, message, _profile), null, null);
        }

        public virtual void LogTrace(EventId eventId, string message)
        {
            Logger.Log(LogLevel.Trace, eventId, getMessage(LogLevel.Trace, eventId, message, _profile), null, null);
        }

        public virtual void LogError(EventId eventId, string message)
        {
            Logger.Log(LogLevel.Error, eventId, getMessage(LogLevel.Error, eventId, message, "error"), null, null);
        }

        public virtual void LogError(EventId eventId, string message, Exception exception)
        {
            Logger.Log(LogLevel.Error, eventId, getMessage(LogLevel.Error, eventId, message, "error"), exception, null);
        }

        /// <summary>
        /// Builds a new dictionary per call, with the timestamp taken at the moment of logging. The
        /// level is stored as its enum name, for example LogLevel.Warning becomes "Warning".
        /// </summary>
        private Dictionary<string, object> getMessage(LogLevel logLevel, EventId eventId, string message, string profile)
        {
            return new Dictionary<string, object>
            {
                { "Timestamp", DateTimeOffset.Now.ToLocalTime() },
                { nameof(LogLevel), Convert.ToString(logLevel, CultureInfo.InvariantCulture) },
                { nameof(EventId), eventId },
                { "Message", message },
                { "Profile", profile },
            };
        }
    }
}

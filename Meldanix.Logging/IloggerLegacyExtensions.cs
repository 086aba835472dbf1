using System;
using Meldanix.Logging;
using Microsoft.Extensions.Logging;

namespace Meldanix.Logging
{
    /// <summary>
    /// Legacy-style helpers that route messages to a named profile ("trace", "error", "warnings",
    /// "service") through LogWithProfile.
    /// </summary>
    public static class ILoggerLegacyExtensions
    {
        /// <summary>
        /// The trace profile, which LogTraceProfile writes to.
        /// </summary>
        public const string ProfileTrace = "trace";

        /// <summary>
        /// The warnings profile, which LogWarningsProfile writes to.
        /// </summary>
        public const string ProfileWarnings = "warnings";

        /// <summary>
        /// Adds the specified trace message and profile to the trace profile.
        /// </summary>
        /// <param name="logger">The logger instance to log to</param>
        /// <param name="message">The trace message to add.</param>
        /// <param name="args">format arguments</param>
        public static void LogTraceProfile(this Microsoft.Extensions.Logging.ILogger logger, string message, params object[] args)
        {
            // Profile names are passed as literals; downstream routing depends on these exact
            // strings, including the plural "warnings".
            logger.LogWithProfile(LogLevel.Trace, "trace", message, args);
        }

        /// <summary>
        /// Adds the specified trace message and profile to the trace profile.
        /// </summary>
        /// <param name="logger">The logger instance to log to</param>
        /// <param name="level">The log level</param>
        /// <param name="message">The trace message to add.</param>
        /// <param name="args">format arguments</param>
        public static void LogTraceProfile(this Microsoft.Extensions.Logging.ILogger logger, LogLevel level, string message, params object[] args)
        {
            logger.LogWithProfile(level, "trace", message, args);
        }

        /// <summary>
        /// Adds the specified error message and profile to the error profile.
        /// </summary>
        /// <param name="logger">The logger instance to log to</param>
        /// <param name="message">The error message to add.</param>
        /// <param name="args">format arguments</param>
        public static void LogErrorProfile(this Microsoft.Extensions.Logging.ILogger logger, string message, params object[] args)
        {
            logger.LogWithProfile(LogLevel.Error, "error", message, args);
        }

        /// <summary>
        /// Adds the specified error message and profile to the error profile.
        /// </summary>
        /// <param name="logger">The logger instance to log to</param>
        /// <param name="level">The log level</param>
        /// <param name="message">The error message to add.</param>
        /// <param name="args">format arguments</param>
        public static void LogErrorProfile(this Microsoft.Extensions.Logging.ILogger logger, LogLevel level, string message, params object[] args)
        {
            // The level is taken from the caller even though the profile stays "error", so a Trace
            // message can land in the error profile.
            logger.LogWithProfile(level, "error", message, args);
        }

        /// <summary>
        /// Adds the specified error message and profile to the error profile with the manufactured exception.
        /// <example>
        ///     string myMethodName = GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name;
        ///     logger.LogErrorProfile(new ApplicationException("Something bad happened: " + myMethodName), "An error has occurred loading a window in {0}: {1}", myMethodName, ex.Message);
        /// </example>
        /// </summary>
        /// <param name="logger">The logger instance to log to</param>
        /// <param name="ex">The manufactured exception.</param>
        /// <param name="message">The trace message to add.</param>
        /// <param name="args">format arguments</param>
        public static void LogErrorProfile(this Microsoft.Extensions.Logging.ILogger logger, Exception ex, string message = null, params object[] args)
        {
            LogErrorProfile(logger, LogLevel.Error, ex, message, args);
        }

        /// <summary>
        /// Adds the specified error message and profile to the error profile with the manufactured exception.
        /// <example>
        ///     string myMethodName = GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name;
        ///     logger.LogErrorProfile(new ApplicationException("Something bad happened: " + myMethodName), "An error has occurred loading a window in {0}: {1}", myMethodName, ex.Message);
        /// </example>
        /// </summary>
        /// <param name="logger">The logger instance to log to</param>
        /// <param name="ex">The manufactured exception.</param>
        /// <param name="message">The trace message to add.</param>
        /// <param name="args">format arguments</param>
        public static void LogErrorProfile(this Microsoft.Extensions.Logging.ILogger logger, LogLevel level, Exception ex, string message = null, params object[] args)
        {
            // All LogErrorProfile overloads with an exception end here. message defaults to null,
            // so the exception alone can make the entry.
            logger.LogWithProfile(level, "error", ex, message, args);
        }

        /// <summary>
        /// Adds the specified warning message and profile to the warning profile.
        /// </summary>
        /// <param name="logger">The logger instance to log to</param>
        /// <param name="message">The warning message to add.</param>
        /// <param name="args">format arguments</param>
        public static void LogWarningsProfile(this Microsoft.Extensions.Logging.ILogger logger, string message, params object[] args)
        {
            logger.LogWithProfile(LogLevel.Warning, "warnings", message, args);
        }

        /// <summary>
        /// Adds the specified warning message and profile to the warning profile.
        /// </summary>
        /// <param name="logger">The logger instance to log to</param>
        /// <param name="level">The log level</param>
        /// <param name="message">The warning message to add.</param>
        /// <param name="args">format arguments</param>
        public static void LogWarningsProfile(this Microsoft.Extensions.Logging.ILogger logger, LogLevel level, string message, params object[] args)
        {
            logger.LogWithProfile(level, "warnings", message, args);
        }

        /// <summary>
        /// Adds the specified message and profile to the service profile.
        /// </summary>
        /// <param name="logger">The logger instance to log to</param>
        /// <param name="message">The Format string message.</param>
        /// <param name="args">format arguments</param>
        public static void LogServiceProfile(this Microsoft.Extensions.Logging.ILogger logger, string message, params object[] args)
        {
            // Service messages default to Trace, not Information.
            logger.LogWithProfile(LogLevel.Trace, "service", message, args);
        }

        /// <summary>
        /// Adds the specified message and profile to the service profile.
        /// </summary>
        /// <param name="logger">The logger instance to log to</param>
        /// <param name="level">The log level</param>
        /// <param name="message">The Format string message.</param>
        /// <param name="args">format arguments</param>
        public static void LogServiceProfile(this Microsoft.Extensions.Logging.ILogger logger, LogLevel level, string message, params object[] args)
        {
            logger.LogWithProfile(level, "service", message, args);
        }


        /// <summary>
        /// Finds the lowest log level that is enabled for the logger.
        /// </summary>
        /// <param name="logger">The logger instance to log to</param>
        /// <returns>The minimum log level, or Critical + 1 if there are no *enabled* log levels for this logger. Use this for things that can optimize out computing a message at all in
        /// cases where logging for a certain level is not even enabled. </returns>
        public static LogLevel FindMinimumLogLevel(this Microsoft.Extensions.Logging.ILogger logger)
        {
            // Walks up from Trace until a level is enabled. If none up to Critical is enabled, the
            // loop stops at Critical + 1 (LogLevel.None, 6), which IsEnabled callers can treat as
            // "nothing to log".
            LogLevel level = LogLevel.Trace;
            // The bound check stops the loop at None even if a logger reports None as enabled.
            while (!logger.IsEnabled(level) && level <= LogLevel.Critical)
            {
                level++;
            }

            return level;
        }
    }
}

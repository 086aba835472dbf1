/*
 * Routes every logging helper in the library through one path. Each level-specific method wraps
 * its text and arguments in a LogMessage tagged with the fixed LOGGER_PROFILE, then passes it as
 * state to ILogger.Log, with FormatMessage as the formatter that produces the text.
 * LogPerformanceTrace instead returns a DisposableStopwatch whose disposal writes a Trace timing
 * entry.
 */
using Meldanix.Fhir.SmartOnFhir.Logging;
using Microsoft.Extensions.Logging;
using System;
using System.Diagnostics;
using System.Globalization;

namespace Meldanix.Fhir.SmartOnFhir
{
    internal static class LoggerExtensions
    {
        internal const string LOGGER_PROFILE = "Meldanix.Fhir.SmartOnFhir";

        /// <summary>
        /// Only logMessage's Message text is used; its own level, profile and arguments are
        /// dropped. The entry is always logged at Error with the exception attached.
        /// </summary>
        internal static void LogException(this ILogger logger, Exception ex, LogMessage logMessage = null, params object[] args)
        {
            LogWithProfile(logger, LogLevel.Error, LOGGER_PROFILE, ex, logMessage?.Message, args);
        }

        internal static void LogEnter(this ILogger logger, string message, params object[] args)
        {
            LogWithProfile(logger, LogLevel.Trace, LOGGER_PROFILE, $"Enter {message}", args);
        }

        internal static void LogExit(this ILogger logger, string message, params object[] args)
        {
            LogWithProfile(logger, LogLevel.Trace, LOGGER_PROFILE, $"Exit {message}", args);
        }

        internal static EnterExitMethodWriter LogEnterExit(this ILogger logger, string methodSignature, params object[] args)
        {
            return new EnterExitMethodWriter(logger, methodSignature, args);
        }

        internal static void LogError(this ILogger logger, string message, params object[] args)
        {
            Log(logger, LogLevel.Error, message, args);
        }

        internal static void LogWarning(this ILogger logger, string message, params object[] args)
        {
            Log(logger, LogLevel.Warning, message, args);
        }

        internal static void LogInformation(this ILogger logger, string message, params object[] args)
        {
            Log(logger, LogLevel.Information, message, args);
        }

        internal static void LogDebug(this ILogger logger, string message, params object[] args)
        {
            Log(logger, LogLevel.Debug, message, args);
        }

        internal static void LogTrace(this ILogger logger, string message, params object[] args)
        {
            Log(logger, LogLevel.Trace, message, args);
        }

        private static void Log(ILogger logger, LogLevel level, string message, params object[] args)
        {
            LogWithProfile(logger, level, LOGGER_PROFILE, message, args);
        }

        /// <summary>
        /// The stopwatch starts here, before the caller's using block runs, so the logged time
        /// covers everything up to disposal.
        /// </summary>
        internal static IDisposable LogPerformanceTrace(this ILogger logger, string description)
        {
            Stopwatch stopwatch = Stopwatch.StartNew();
            return new DisposableStopwatch(logger, description, stopwatch);
        }

        private static void LogWithProfile(ILogger logger, LogLevel level, string profile, string message, params object[] args)
        {
            LogMessage(logger, new LogMessage(level, profile, message, args));
        }

        private static void LogWithProfile(ILogger logger, LogLevel level, string profile, Exception ex, string message, params object[] args)
        {
            LogMessage(logger, new LogMessage(level, profile, message, args), ex);
        }

        private static void LogMessage(ILogger logger, LogMessage message, Exception ex = null)
        {
            // The event id is always 0, and the LogMessage itself is the state, so a provider that
            // enumerates state sees its dictionary entries.
            logger.Log(message.LogLevel, 0, message, ex, (s, e) =>
            {
                return FormatMessage(s, e);
            });
        }

        /// <summary>
        /// Arguments are applied with string.Format only when there is a message and at least one
        /// argument. Otherwise the text is returned untouched, so braces in a message without
        /// arguments are not parsed. For example, "Using {0}" with ["abc"] becomes "Using abc". A
        /// non-null exception is appended on a new line through its ToString.
        /// </summary>
        internal static string FormatMessage(LogMessage message, Exception ex)
        {
            var formattedMessage = "";
            if (message?.Message == null || message.MessageArguments == null || message.MessageArguments.Length == 0)
            {
                formattedMessage += message?.Message;
            }
            else
            {
                formattedMessage += string.Format(CultureInfo.InvariantCulture, message.Message, message.MessageArguments);
            }

            if (ex != null)
            {
                formattedMessage = $"{formattedMessage}{Environment.NewLine}{ex.ToString()}";
            }
            return formattedMessage;
        }
    }
}

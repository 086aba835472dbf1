using Meldanix.Common;
using Microsoft.Owin.Logging;
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace Meldanix.Core.FHIR
{
    /// <summary>
    /// Provides extension methods for <see cref="ILogger"/>.
    /// </summary>
    internal static class ILoggerExtensions
    {
        /// <summary>
        /// A null-safe formatter that joins the formatted message and the exception string.
        /// </summary>
        private static readonly Func<object, Exception, string> MessageFormatter = (message, error) =>
            error == null
                ? (string)message
                : string.Format(CultureInfo.CurrentCulture, "{0}\r\n{1}", message, error);

        /// <summary>
        /// Formats and writes a critical log message.
        /// </summary>
        /// <param name="logger">
        /// The <see cref="ILogger"/> to write the message to.
        /// </param>
        /// <param name="message">
        /// A composite format string.
        /// </param>
        /// <param name="exception">
        /// The exception to log.
        /// </param>
        internal static void WriteCriticalFormattable(this ILogger logger, FormattableString message, Exception exception = null)
        {
            // Every level goes through log, which checks that the logger is not null and formats
            // the message safely.
            logger.log(TraceEventType.Critical, message, exception);
        }

        /// <summary>
        /// Formats and writes an error message.
        /// </summary>
        /// <param name="logger">
        /// The <see cref="ILogger"/> to write the message to.
        /// </param>
        /// <param name="message">
        /// A composite format string.
        /// </param>
        /// <param name="exception">
        /// The exception to log.
        /// </param>
        internal static void WriteErrorFormattable(this ILogger logger, FormattableString message, Exception exception = null)
        {
            logger.log(TraceEventType.Error, message, exception);
        }

        /// <summary>
        /// Formats and writes a warning message.
        /// </summary>
        /// <param name="logger">
        /// The <see cref="ILogger"/> to write the message to.
        /// </param>
        /// <param name="message">
        /// A composite format string.
        /// </param>
        /// <param name="exception">
        /// The exception to log.
        /// </param>
        internal static void WriteWarningFormattable(this ILogger logger, FormattableString message, Exception exception = null)
        {
            logger.log(TraceEventType.Warning, message, exception);
        }

        /// <summary>
        /// Formats and writes an informational log message.
        /// </summary>
        /// <param name="logger">
        /// The <see cref="ILogger"/> to write the message to.
        /// </param>
        /// <param name="message">
        /// A composite format string.
        /// </param>
        /// <param name="exception">
        /// The exception to log.
        /// </param>
        internal static void WriteInfoFormattable(this ILogger logger, FormattableString message, Exception exception = null)
        {
            logger.log(TraceEventType.Information, message, exception);
        }

        /// <summary>
        /// Formats and writes a debug log message.
        /// </summary>
        /// <param name="logger">
        /// The <see cref="ILogger"/> to write the message to.
        /// </param>
        /// <param name="message">
        /// A composite format string.
        /// </param>
        /// <param name="exception">
        /// The exception to log.
        /// </param>
        internal static void WriteDebugFormattable(this ILogger logger, FormattableString message, Exception exception = null)
        {
            // Debug messages are written at TraceEventType.Information, so they cannot be told
            // apart from informational messages by level.
            logger.log(TraceEventType.Information, message, exception);
        }

        /// <summary>
        /// Safely formats a <see cref="FormattableString"/> to its string representation, suppressing any exceptions.
        /// </summary>
        /// <param name="message">
        /// The message being formatted.
        /// </param>
        /// <returns>
        /// The formatted message.
        /// </returns>
        private static string formatSafe(FormattableString message)
        {
            try
            {
                // The message is formatted with the invariant culture so numbers and dates look
                // the same on every machine. A null message gives null.
                return message?.ToString(CultureInfo.InvariantCulture);
            }
            catch
            {
                // A format failure, such as an argument whose ToString throws, turns into a null
                // message instead of making the logging call throw.
                return null;
            }
        }

        /// <summary>
        /// Writes a <see cref="FormattableString"/> to the <see cref="ILogger"/> at the designated logging level.
        /// </summary>
        /// <param name="logger">
        /// The <see cref="ILogger"/> to write the message to.
        /// </param>
        /// <param name="eventType">
        /// The <see cref="TraceEventType"/>.
        /// </param>
        /// <param name="message">
        /// A composite format string.
        /// </param>
        /// <param name="exception">
        /// The exception to log.
        /// </param>
        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults")]
        private static void log(this ILogger logger, TraceEventType eventType, FormattableString message = null, Exception exception = null)
        {
            Guard.VerifyArgumentNotNull(logger, nameof(logger));

            // The event id is always 0. MessageFormatter casts the state back to string and adds
            // the exception text after a CRLF only when an exception is present.
            logger.WriteCore(eventType, 0, formatSafe(message), exception, MessageFormatter);
        }
    }
}

// Stand-in for Microsoft.Owin.Logging.LoggerExtensions (Microsoft.Owin is not served).
using System;
using System.Diagnostics;
using System.Globalization;

namespace Microsoft.Owin.Logging
{
    /// <summary>
    /// ILogger helper methods: each writes the message through WriteCore at its event type.
    /// </summary>
    public static class LoggerExtensions
    {
        private static readonly Func<object, Exception, string> TheMessage = (message, error) => (string)message;

        private static readonly Func<object, Exception, string> TheMessageAndError = (message, error) =>
            string.Format(CultureInfo.CurrentCulture, "{0}\r\n{1}", message, error);

        /// <summary>
        /// Asks the logger whether it writes events of the given type.
        /// </summary>
        public static bool IsEnabled(this ILogger logger, TraceEventType eventType)
        {
            if (logger == null) throw new ArgumentNullException("logger");
            return logger.WriteCore(eventType, 0, null, null, null);
        }

        public static void WriteVerbose(this ILogger logger, string data)
        {
            if (logger == null) throw new ArgumentNullException("logger");
            logger.WriteCore(TraceEventType.Verbose, 0, data, null, TheMessage);
        }

        public static void WriteInformation(this ILogger logger, string message)
        {
            if (logger == null) throw new ArgumentNullException("logger");
            logger.WriteCore(TraceEventType.Information, 0, message, null, TheMessage);
        }

        public static void WriteWarning(this ILogger logger, string message, params string[] args)
        {
            if (logger == null) throw new ArgumentNullException("logger");
            // A message with no arguments is written as it stands, braces and all.
            var text = args == null || args.Length == 0 ? message : string.Format(CultureInfo.InvariantCulture, message, args);
            // Microsoft.Owin formats the message with string.Format even when there are no
            // arguments, so there "{{" becomes "{" and an unmatched "{0}" or null args throw,
            // while this text keeps the message unchanged.
            logger.WriteCore(TraceEventType.Warning, 0, text, null, TheMessage);
        }

        public static void WriteWarning(this ILogger logger, string message, Exception error)
        {
            if (logger == null) throw new ArgumentNullException("logger");
            logger.WriteCore(TraceEventType.Warning, 0, message, error, TheMessageAndError);
        }

        public static void WriteError(this ILogger logger, string message)
        {
            if (logger == null) throw new ArgumentNullException("logger");
            logger.WriteCore(TraceEventType.Error, 0, message, null, TheMessage);
        }

        public static void WriteError(this ILogger logger, string message, Exception error)
        {
            if (logger == null) throw new ArgumentNullException("logger");
            logger.WriteCore(TraceEventType.Error, 0, message, error, TheMessageAndError);
        }

        public static void WriteCritical(this ILogger logger, string message)
        {
            if (logger == null) throw new ArgumentNullException("logger");
            logger.WriteCore(TraceEventType.Critical, 0, message, null, TheMessage);
        }

        public static void WriteCritical(this ILogger logger, string message, Exception error)
        {
            if (logger == null) throw new ArgumentNullException("logger");
            logger.WriteCore(TraceEventType.Critical, 0, message, error, TheMessageAndError);
        }
    }
}

using Meldanix.Logging.Core;
using Microsoft.Extensions.Logging;

namespace Meldanix.Logging
{
    /// <summary>
    /// Class used to log debugging information.
    /// </summary>
    public static class TraceLogWriter
    {
        static TraceLogWriter()
        {
        }

        /// <summary>
        /// Receives the text of each trace message written here while it is bound.
        /// </summary>
        public interface ITraceLogListener
        {
            void Write(string message);
        }

        private static ITraceLogListener _listener;

        /// <summary>
        /// Binds the listener that receives the trace messages, in place of any bound before.
        /// </summary>
        public static void BindListener(ITraceLogListener listener)
        {
            _listener = listener;
        }

        /// <summary>
        /// Releases whatever listener is bound.
        /// </summary>
        public static void ReleaseListener()
        {
            _listener = null;
        }

        /// <summary>
        /// One-line method that writes a formattable trace message with parameters.
        /// </summary>
        /// <param name="message">The trace message that may contain formattable parameters.</param>
        public static bool WriteFormattable(System.FormattableString message, LogLevel level = LogLevel.Trace)
        {
            return Write(level, message.Format, message.GetArguments());
        }

        /// <summary>
        /// One-line method that writes the specified message at the trace log level.
        /// </summary>
        /// <param name="errorDescription">A message describing the occurrence.</param>
        public static bool Write(string errorDescription, params object[] parameters)
        {
            // Legacy Write is always Trace for compatibility
            return Write(LogLevel.Trace, errorDescription, parameters);
        }

        /// <summary>
        /// One-line method that writes the specified message at the specified log level.
        /// </summary>
        /// <param name="level">The log level for the message</param>
        /// <param name="errorDescription">A message describing the occurrence.</param>
        public static bool Write(LogLevel level, string errorDescription, params object[] parameters)
        {
            // The Legacy flag is set through a collection initializer; a message that fails to
            // format is logged as an empty string.
            return Write(new MessageObject(level, "trace", LegacyLoggingUtils.GetMessage(errorDescription, parameters))
            {
                ["Legacy"] = true
            });
        }

        /// <summary>
        /// Writes the specified trace message to the trace log.
        /// </summary>
        /// <param name="traceMessage">The trace message to log.</param>
        public static bool Write(MessageObject traceMessage)
        {
            try
            {
                Logger.ILogger.LogMessage(traceMessage);
                _listener?.Write(traceMessage.Message);
                return true;
            }
            catch (System.Exception ex)
            {
                SelfLogUtility.Write(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Adds the specified trace message to the trace profile, regardless of the TraceLog level.
        /// </summary>
        /// <param name="message">The trace message to add.</param>
        public static bool WriteAlways(string message, LogLevel level = LogLevel.Trace, string context = "", string tag = "")
        {
            try
            {
                // The message is logged as given, with no format arguments applied and no level
                // check here; filtering is left to the logger.
                MessageObject traceMessage = new MessageObject(level, "trace", message);
                traceMessage["Context"] = context;
                traceMessage["Tag"] = tag;
                traceMessage["Legacy"] = true;

                Logger.ILogger.LogMessage(traceMessage);
                _listener?.Write(message);
                return true;
            }
            catch (System.Exception ex)
            {
                SelfLogUtility.Write(ex.ToString());
                return false;
            }            
        }
    }
}

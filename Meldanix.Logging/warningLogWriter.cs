using Meldanix.Logging.Core;
using Microsoft.Extensions.Logging;

namespace Meldanix.Logging
{
    /// <summary>
    /// Class used to log warnings to the log.
    /// </summary>
    public static class WarningLogWriter
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="T:WarningLogWriter"/> class.
        /// </summary>
        static WarningLogWriter()
        {
        }

        /// <summary>
        /// Adds the specified warning message and profile to the warning profile with the following arguments.
        /// </summary>
        /// <param name="message">The warning message to add.</param>
        /// <param name="args">A value used for message formatting.</param>
        /// <returns></returns>
        public static bool Write(string message, params object[] args)
        {
            return Write(LogLevel.Warning, message, args);
        }

        public static bool Write(LogLevel level, string message, params object[] args)
        {
            try
            {
                // Unlike LegacyLoggingUtils.GetMessage, a bad format throws here and the catch
                // makes the call return false. Passing a null args array also throws.
                var formattedMessage = args.Length == 0 ? message : string.Format(message, args);
                MessageObject traceMessage = new MessageObject(level, "warnings", formattedMessage);
                traceMessage["Legacy"] = true;

                Logger.ILogger.LogMessage(traceMessage);
                return true;
            }
            catch (System.Exception ex)
            {
                SelfLogUtility.Write(ex.ToString());
            }

            // Reached only after an exception has been sent to the self log.
            return false;            
        }
    }
}

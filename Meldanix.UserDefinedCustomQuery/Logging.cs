using Microsoft.Extensions.Logging;
using System;

namespace Meldanix.UserDefinedCustomQuery
{
    /// <summary>
    /// Handles the logging within the UDCQ module.
    /// </summary>
    public static class Logging
    {
        /// <summary>
        /// Log event name
        /// </summary>
        public const string LoggingProfileName = "user defined custom query";

        /// <summary>
        /// Used to provide detailed information about the operation of the application.
        /// For example, you might log when a user initiates various operations.
        /// </summary>
        /// <param name="logger">The <see cref="ILogger"/> instance with which to log.</param>
        /// <param name="message">The message to attach to an information log.</param>
        public static void LogInformationMessage(this ILogger logger, string message)
        {
            // The state is a dictionary, so structured logging providers receive "Profile" and
            // "Message" as named properties. Every entry carries the same profile, which lets this
            // feature's messages be filtered as a group. The event id is left at its default.
            logger.Log(
                    LogLevel.Information,
                    default(EventId),
                    new System.Collections.Generic.Dictionary<string, object>() { { "Profile", LoggingProfileName }, { "Message", message } },
                    (Exception)null,
                    (Func<System.Collections.Generic.Dictionary<string, object>, Exception, string>)((state, exception) => message));
        }
    }
}

/*
 * Routes the service's error, information and debug messages to the shared Meldanix logger,
 * tagging each one with the same PROFILE.
 */
using Meldanix.Logging;
using Microsoft.Extensions.Logging;

namespace Meldanix.Rendering.Chromium
{
    internal static class WebBrowserServiceLogging
    {
        private const string PROFILE = "chromium-service-pim";
        internal static ILogger _logger;

        /// <summary>
        /// Runs before the first use of any method here, so the online message is written ahead of
        /// the first caller's message.
        /// </summary>
        static WebBrowserServiceLogging()
        {
            _logger = Meldanix.Logging.Logger.ILogger;
            LogInformationMessage("Meldanix Chromium Service Rendering Service Logger Online");
        }

        public static void LogErrorMessage(string message)
        {
            _logger.LogWithProfile(LogLevel.Error, PROFILE, message);
        }

        public static void LogInformationMessage(string message)
        {
            _logger.LogWithProfile(LogLevel.Information, PROFILE, message);
        }

        public static void LogDebugMessage(string message)
        {
            _logger.LogWithProfile(LogLevel.Debug, PROFILE, message);
        }
    }
}

/*
 * Wraps one shared ILogger so the service logs errors, information and debug messages under a
 * single fixed profile. The static constructor takes the logger from Meldanix.Logging and writes a
 * startup message when the class is first used.
 */
using Meldanix.Logging;
using Microsoft.Extensions.Logging;

namespace Meldanix.Rendering.PDFService
{
    public static class PDFServiceLogging
    {
        /// <summary>
        /// Every message from these helpers is tagged with this profile name.
        /// </summary>
        private const string PROFILE = "pdf-pim";
        internal static ILogger _logger;

        static PDFServiceLogging()
        {
            _logger = Meldanix.Logging.Logger.ILogger;
            LogInfoMessage("Meldanix PDF Rendering Service Logger Online");
        }

        public static void LogErrorMessage(string message) 
        {   
            _logger.LogWithProfile(LogLevel.Error, PROFILE, message);
        }

        public static void LogInfoMessage(string message) 
        {
            _logger.LogWithProfile(LogLevel.Information, PROFILE, message);
        }

        public static void LogDebugMessage(string message) 
        {
            _logger.LogWithProfile(LogLevel.Debug, PROFILE, message);
        }
    }
}

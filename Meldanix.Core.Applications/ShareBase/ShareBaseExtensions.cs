using Meldanix.Logging;
using System.Configuration;

namespace Meldanix.Core.Applications.ShareBase
{
    public static class ShareBaseExtensions
    {
        /// <summary>
        /// Try to read app / server level config file values
        /// </summary>
        /// <param name="configurationName">Configuration name</param>
        /// <param name="defaultValue">Default value if config is missing / value is invalid</param>
        /// <param name="logger">Logger used for debugging</param>
        /// <returns>Int value of expected configuration</returns>
        public static int ReadIntValueFromConfig(this string configurationName, int defaultValue, ContextualTraceLogWriter logger)
        {
            // A missing key yields null here, which falls through to the warning and the default
            // below.
            string configValueString = ConfigurationManager.AppSettings[configurationName];

            if (!string.IsNullOrWhiteSpace(configValueString))
            {
                if (int.TryParse(configValueString, out int configValue))
                {
                    // Zero and negative numbers are treated as unusable, so the result is always
                    // positive when the default is positive.
                    if (configValue > 0)
                    {
                        return configValue;
                    }

                    //No educated value / can't determine it.
                    return defaultValue;
                }
            }

            // Only missing, blank or unparsable values reach this warning; a parsed value of zero
            // or below returns the default silently above.
            logger.WriteWarning($"Config ${configurationName} value not parsed / not available, using default ${defaultValue} ");

            return defaultValue;
        }
    }
}

/*
 * Reads the endpoints:ResponsiveApps application setting and returns true only when it parses as a
 * boolean true.
 */
using System;
using System.Configuration;
using Meldanix.Logging;

namespace Meldanix.WorkView.Core
{
    public class ResponsiveAppsSettings
    {
        /// <summary>
        /// Checks if Responsive Apps is enabled from the web.config
        /// </summary>
        public static bool IsResponsiveAppsEnabled
        {
            get
            {
                bool endpointsAvailable = false;
                string endpointsAvailableKey = ConfigurationManager.AppSettings["endpoints:ResponsiveApps"];

                // TryParse leaves the value false on failure, so a missing key or text such as
                // "yes" logs an error and gives false. Boolean parsing ignores case.
                if (!Boolean.TryParse(endpointsAvailableKey, out endpointsAvailable))
                {
                    ErrorViewerWriter.WriteMessage("Non-boolean value " + endpointsAvailableKey + " found for key 'endpoints:ResponsiveApps'");
                }

                return endpointsAvailable;
            }
        }
    }
}

/*
 * Reports whether the WorkView Mobile endpoint is switched on, read from the application's
 * configuration settings.
 */
using System.ComponentModel;
using System.Configuration;
using System.Drawing.Design;
using System.Resources;
using Meldanix.Core;
using Meldanix.Logging;
using Meldanix.Types;
using Meldanix.Logging.Audit;
using MS = Microsoft.Win32;
using SC = System.Configuration;

namespace Meldanix.WorkView.Core
{
    public class WorkViewSettings
    {
        public static bool IsWorkViewMobileEnabled
        {
            get
            {
                bool enabled=false;
                string enabledValue = ConfigurationManager.AppSettings["endpoints:WorkViewMobile"];
                // A missing key or a value other than true or false (case-insensitive) fails to
                // parse, and that value is logged while the setting reads as disabled.
                if (!bool.TryParse(enabledValue, out enabled))
                {
                    ErrorViewerWriter.WriteMessage($"Non-boolean value {enabledValue} found for key 'endpoints:WorkViewMobile'");
                }
                return enabled;
            }
        }
    }
}

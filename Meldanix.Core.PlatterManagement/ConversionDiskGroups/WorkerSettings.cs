/*
 * Supplies worker connection timeouts and the maximum packet size from application settings,
 * keeping the built-in defaults for anything missing or unreadable.
 */
using Meldanix.ThirdPartyConversionFramework.Common;
using Meldanix.ThirdPartyConversionFramework.Common.Interfaces;
using System.Configuration;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    internal class WorkerSettings : IF3WorkerSettings
    {
        public int WorkerMainConnectionTimeoutSeconds { get; private set; } = 5;
        public int WorkerSubConnectionTimeoutSeconds { get; private set; } = 300;
        /// <summary>
        /// 512 * 1024 is 524288.
        /// </summary>
        public int MaxPacketSize { get; private set; } = 512 * 1024;

        /// <summary>
        /// Private, so instances come only from GetSettings, and the private setters keep them
        /// fixed afterwards.
        /// </summary>
        private WorkerSettings()
        {
        }

        internal static IF3WorkerSettings GetSettings()
        {
            WorkerSettings settings = new WorkerSettings();

            string mainTimeout = ConfigurationManager.AppSettings.Get(F3WorkerSettingsKeys.WorkerMainConnectionTimeoutSeconds);
            string subTimeout = ConfigurationManager.AppSettings.Get(F3WorkerSettingsKeys.WorkerSubConnectionTimeoutSeconds);
            string maxPacketSize = ConfigurationManager.AppSettings.Get(F3WorkerSettingsKeys.MaxPacketSize);

            // A missing key gives null and text such as "abc" fails to parse, so both keep the
            // default; any parsed integer, zero or negative included, replaces it.
            if ( int.TryParse(mainTimeout, out var mainValue))
            {
                settings.WorkerMainConnectionTimeoutSeconds = mainValue;
            }
            if ( int.TryParse(subTimeout, out var subValue))
            {
                settings.WorkerSubConnectionTimeoutSeconds = subValue;
            }
            if ( int.TryParse(maxPacketSize, out var packetValue))
            {
                settings.MaxPacketSize = packetValue;
            }
            return settings;
        }

    }
}

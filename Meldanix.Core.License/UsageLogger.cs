/*
 * Logs license usage for a data source once during initialization and again on every heartbeat,
 * each time only when the data source's system properties enable usage logging.
 */
using Meldanix.Core.Data;

namespace Meldanix.Core.License
{
	internal class UsageLogger
	{
        private static void heartbeat_OnHeartbeat(object sender, HeartbeatEventArgs args)
        {
            LogUsage((sender as Heartbeat).DataSource);
        }

        private static void LogUsage(string datasource)
        {
            if (SystemProperties.GetSystemProperties(datasource).LogLicenseUsage)
            {
                LicenseDataAccessRegistry.Instance.GetService().Create(datasource).LogUsage();
            }
        }

        internal static void Initialize(string datasource)
        {
            // Calling this twice for the same data source subscribes the handler twice, so usage
            // is logged twice per heartbeat.
            Heartbeat.GetHeartbeat(datasource).OnHeartbeat += heartbeat_OnHeartbeat;
            LogUsage(datasource); //to make sure there is a licusage row for the current workstation and hour
        }
    }
}

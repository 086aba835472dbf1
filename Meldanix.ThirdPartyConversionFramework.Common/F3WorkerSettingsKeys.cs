/*
 * Configuration key names for F3 worker settings: the section name, the main and sub connection
 * timeouts in seconds, and the maximum packet size.
 */
namespace Meldanix.ThirdPartyConversionFramework.Common
{
    public static class F3WorkerSettingsKeys
    {
        public const string F3SectionName = "F3";

        public static readonly string WorkerMainConnectionTimeoutSeconds = "F3WorkerMainConnectionTimeoutSeconds";
        public static readonly string WorkerSubConnectionTimeoutSeconds = "F3WorkerSubConnectionTimeoutSeconds";
        public static readonly string MaxPacketSize = "F3MaxPacketSize";
    }
}

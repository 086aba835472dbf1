/*
 * Default worker connection timeouts, in seconds, and the default maximum packet size of 0x80000
 * (524,288).
 */
namespace Meldanix.ThirdPartyConversionFramework.Common
{
    public static class F3WorkerSettingsDefaults
    {
        public const int WorkerMainConnectionTimeoutSeconds = 5;
        public const int WorkerSubConnectionTimeoutSeconds = 300;
        public const int MaxPacketSize = 0x80000;
    }
}

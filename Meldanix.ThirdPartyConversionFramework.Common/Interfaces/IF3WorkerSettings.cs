/*
 * Read-only worker limits: main and sub connection timeouts in seconds, and maximum packet size.
 */
namespace Meldanix.ThirdPartyConversionFramework.Common.Interfaces
{
    public interface IF3WorkerSettings
    {
        int WorkerMainConnectionTimeoutSeconds { get; }

        int WorkerSubConnectionTimeoutSeconds { get; }

        int MaxPacketSize { get; }
    }
}

/*
 * Supplies the heartbeat interval, in seconds, to use for each lock type.
 */
namespace BRARENEX.Interop.LeaseLocks.Configuration
{
    public interface IHeartbeatIntervalConfigurationProvider
    {
        long GetConfiguredHeartbeatSeconds(global::LeaseLock.LockType type);
    }
}

/*
 * Supplies the lease duration, in seconds, after which a lock token of each lock type expires.
 */
namespace BRARENEX.Interop.LeaseLocks.Configuration
{
    public interface ITimeOutConfigurationProvider
    {
        long GetConfiguredLeaseTimeSeconds(global::LeaseLock.LockType type);
    }
}

/*
 * Exposes the internal identifier by which a lock requester is known.
 */
namespace BRARENEX.Interop.LeaseLocks.LeaseLock
{
    using Utilities;

    public interface IActor
    {
        InternalID<IActor> ID { get; }
    }
}

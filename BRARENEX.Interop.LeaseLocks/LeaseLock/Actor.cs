/*
 * Wraps the internal identifier of the party requesting locks, and rejects a zero identifier at
 * construction.
 */
namespace BRARENEX.Interop.LeaseLocks.LeaseLock
{
    using Utilities;

    public sealed class Actor :
        IActor
    {
        public InternalID<IActor> ID { get; }

        public Actor(InternalID<IActor> id)
        {
            Guard.VerifyArgumentNotEqualToZero(id.Value, nameof(id));

            ID = id;
        }
    }
}

/*
 * Immutable pair of a long key and its count, set once in the constructor.
 */
namespace Meldanix.Core.Infrastructure
{
    public class BatchCountStatus
    {
        public long Status { get; }

        public long Count { get; }

        public BatchCountStatus(long status, long count)
        {
            Status = status;
            Count = count;
        }
    }
}

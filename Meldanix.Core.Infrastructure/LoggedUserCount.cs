/*
 * Immutable pair of a product type and a count, both set once in the constructor.
 */
namespace Meldanix.Core.Infrastructure
{
    public class LoggedUserCount
    {
        public long ProductType { get; }
        public long Count { get; }

        public LoggedUserCount(long producttype, long count)
        {
            ProductType = producttype;
            Count = count;
        }
    }
}

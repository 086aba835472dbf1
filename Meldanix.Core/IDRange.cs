/*
 * Start and end IDs of a range; the struct does not enforce their order.
 */
namespace Meldanix.Core
{
    public struct IDRange
    {
        public long startID;
        public long endID;
    }
}

/*
 * A single shared list of strings that behaves as if it held every possible item: it claims to
 * contain anything, ignores adds, and hands itself back instead of a copy.
 */
namespace Meldanix.Data.DataOperation
{
    internal class FullList : ConcurrentList<string>
    {
        private FullList()
        {

        }

        /// <summary>
        /// The private constructor makes this the only instance.
        /// </summary>
        internal static FullList Instance { get; } = new FullList();
    
        internal override void AddWithLocking(string item)
        {
        }

        internal override bool AnyItemsWithLocking()
        {
            return true;
        }

        internal override ConcurrentList<string> CloneWithLocking() {
            return this;
        }

        internal override bool ContainsWithLocking(string item)
        {
            return true;
        }

        internal override ConcurrentList<string> CopyAfterLoading()
        {
            return this;
        }
    }
}

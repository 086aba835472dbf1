/*
 * Declares a lock-guarded cache of query items, keyed by long, with removal.
 */
namespace Meldanix.WorkView.Core.Query
{
    internal interface IQueryCache
    {
        IQueryItem this[long key]{ get; set; }

        object SyncRoot { get;}

        void RemoveItem(long key);
    }
}

namespace Meldanix.WorkView
{
    /// <summary>
    /// All values contained in classes implementing this interface must be immutable to ensure they can be added to a static collection.
    /// </summary>
    public interface IReadOnlyLockingItemCollection<TKey, TValue>
    {
        /// <summary>
        /// Lookup that never changes the collection; returns false when the key is missing, leaving
        /// value as its default.
        /// </summary>
        bool TryGetValue(TKey key, out TValue value);
    }
}

namespace Meldanix.Common.Core.DataStructures
{
    /// <summary>
    /// Which side of a <see cref="WeakDictionary{TKey, TValue}"/> entry is held weakly.
    /// </summary>
    public enum WeakUsage
    {
        /// <summary>
        /// The key is held weakly: an entry lives only as long as its key is reachable elsewhere.
        /// </summary>
        Key = 0
    }
}

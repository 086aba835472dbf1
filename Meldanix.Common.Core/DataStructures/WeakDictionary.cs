using System.Runtime.CompilerServices;

namespace Meldanix.Common.Core.DataStructures
{
    /// <summary>
    /// A dictionary that does not keep its keys alive: an entry goes away with its key.
    /// </summary>
    public class WeakDictionary<TKey, TValue>
        where TKey : class
        where TValue : class
    {
        private readonly ConditionalWeakTable<TKey, TValue> _table = new ConditionalWeakTable<TKey, TValue>();

        public WeakDictionary(WeakUsage usage)
        {
            Usage = usage;
        }

        public WeakUsage Usage { get; }

        public void Add(TKey key, TValue value)
        {
            _table.Add(key, value);
        }

        public bool TryGetValue(TKey key, out TValue value)
        {
            return _table.TryGetValue(key, out value);
        }

        public bool Remove(TKey key)
        {
            return _table.Remove(key);
        }
    }
}

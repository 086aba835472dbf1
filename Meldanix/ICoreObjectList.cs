namespace Meldanix
{
    using System.Collections.Generic;
    
    
    /// <summary>
    /// An enumerable list of objects that can be looked up by index, ID or name.
    /// </summary>
    public interface ICoreObjectList<T> : System.Collections.Generic.IEnumerable<T>, System.Collections.IEnumerable
    {
        /// <summary>
        /// Count and the indexer use int, while Find uses the long ID or the name.
        /// </summary>
        int Count { get; }
        T this[int index] { get; }
        T Find(long id);
        T Find(string name);
        /// <summary>
        /// Returns the position of the item in the list.
        /// </summary>
        int IndexOf(T item);
    }
}

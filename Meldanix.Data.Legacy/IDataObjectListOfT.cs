using System.Collections.Generic;

namespace Meldanix.Data.Legacy
{
    /// <summary>
    /// A typed list of data objects that the legacy loaders can fill, searchable by name.
    /// </summary>
    public interface IDataObjectList<T> : IDataObjectList, IList<T>
    {
        /// <summary>
        /// Returns the item of the given name, or null when the list holds none.
        /// </summary>
        T Find(string name);
    }
}

using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Common.Core
{
    /// <summary>
    /// A plain list of core objects that can be found by ID or by name when the items are indexed
    /// that way (<see cref="ICoreObjectIndexedById"/>, <see cref="ICoreObjectIndexedByName"/>).
    /// </summary>
    public class CoreObjectList<T> : System.Collections.Generic.List<T>, ICoreObjectList<T>
    {
        public CoreObjectList()
        {
        }

        public CoreObjectList(System.Collections.Generic.IEnumerable<T> items)
            : base(items ?? Enumerable.Empty<T>())
        {
        }

        public T Find(long id)
        {
            return this.FirstOrDefault(item => item is ICoreObjectIndexedById indexed && indexed.ID == id);
        }

        public T Find(string name)
        {
            return this.FirstOrDefault(item => item is ICoreObjectIndexedByName named && string.Equals(named.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        public bool ContainsID(long id)
        {
            return Find(id) != null;
        }

        public void SortByName()
        {
            Sort((x, y) => string.Compare((x as ICoreObjectIndexedByName)?.Name, (y as ICoreObjectIndexedByName)?.Name, StringComparison.CurrentCultureIgnoreCase));
        }
    }
}

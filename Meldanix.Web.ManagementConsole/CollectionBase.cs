using System.Collections;
using System.Collections.Generic;

namespace Meldanix.Web.ManagementConsole
{
    /// <summary>
    /// Base of the console's wrapper collections: keeps the server manager its items were made
    /// with, and the items in the order they were added. Only this library adds items.
    /// </summary>
    public abstract class CollectionBase<T> : IEnumerable<T>
    {
        private readonly List<T> _items = new List<T>();

        protected readonly ServerManager _serverManager;

        internal CollectionBase(ServerManager serverManager)
        {
            _serverManager = serverManager;
        }

        internal virtual void Add(T value)
        {
            _items.Add(value);
        }

        public IEnumerator<T> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}

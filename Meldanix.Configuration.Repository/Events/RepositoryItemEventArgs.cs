using System;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Common.Core.Repository.Items;

namespace Meldanix.Configuration.Repository.Events
{
    public class RepositoryItemEventArgs : EventArgs
    {
        private RepositoryItem _repositoryItem;

        public RepositoryItemEventArgs(RepositoryItem repositoryItem)
        {
            _repositoryItem = repositoryItem;
        }

        public RepositoryItem RepositoryItem { get { return _repositoryItem; } }
    }

    // Generic version so that we can have 1 event listener handler for all events instead of having
    // to have one per repository item/event arg.
    public class RepositoryItemEventArgs<T> : EventArgs
        where T : RepositoryItem
    {
        public RepositoryItemEventArgs(T repositoryItem)
        {
            this.RepositoryItem = repositoryItem;
        }

        /// <summary>
        /// Settable, so a handler can swap the item the sender later reads back.
        /// </summary>
        public T RepositoryItem { get; set; }
    }

    /// <summary>
    /// Used where only the item interface is available rather than a concrete RepositoryItem.
    /// </summary>
    public class RepositoryItemInterfaceEventArgs : EventArgs
    {
        public RepositoryItemInterfaceEventArgs(IRepositoryItem item)
        {
            RepositoryItem = item;
        }

        public IRepositoryItem RepositoryItem { get; private set; }
    }
}

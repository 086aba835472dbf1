/*
 * Event data that collects the items added to and removed from a repository, filled one item at a
 * time by the internal On methods rather than passed in at construction.
 */
using System;
using System.Collections.Generic;
using Meldanix.Configuration.Repository.Items;

namespace Meldanix.Configuration.Repository.Events
{
    public class ItemsCollectionChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Both lists start empty, so ItemsAdded and ItemsRemoved never return null.
        /// </summary>
        private List<RepositoryItem> _addedItemList = new List<RepositoryItem>();
        private List<RepositoryItem> _removedItemList = new List<RepositoryItem>();

        public ItemsCollectionChangedEventArgs(Repository repository)
        {
            this.Repository = repository;
        }

        public Repository Repository
        {
            get;
            private set;
        }

        /// <summary>
        /// The live list is returned, so items recorded after a handler got this object also appear
        /// in its enumeration.
        /// </summary>
        public IEnumerable<RepositoryItem> ItemsAdded
        {
            get
            {
                return _addedItemList;
            }
        }

        public IEnumerable<RepositoryItem> ItemsRemoved
        {
            get
            {
                return _removedItemList;
            }
        }

        /// <summary>
        /// Items are appended without a duplicate check, so adding the same item twice lists it
        /// twice.
        /// </summary>
        internal void OnItemAdded(RepositoryItem item)
        {
            _addedItemList.Add(item);
        }

        internal void OnItemRemoved(RepositoryItem item)
        {
            _removedItemList.Add(item);
        }
    }
}

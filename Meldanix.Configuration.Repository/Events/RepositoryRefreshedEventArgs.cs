/*
 * Event data listing the items that a repository refresh added, updated and deleted, each given as
 * a sequence that is never null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Configuration.Repository.Items;

namespace Meldanix.Configuration.Repository.Events
{
    public class RepositoryRefreshedEventArgs : EventArgs
    {
        #region Public Properties

        public IEnumerable<RepositoryItem> NewItems
        {
            get; 
            private set;
        }

        public IEnumerable<RepositoryItem> UpdatedItems
        {
            get;
            private set;
        }

        public IEnumerable<RepositoryItem> DeletedItems
        {
            get;
            private set;
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Parameters come in deleted, added, updated order, which differs from the property order,
        /// so callers must pass them in that order; the added list becomes NewItems.
        /// </summary>
        public RepositoryRefreshedEventArgs(IEnumerable<RepositoryItem> deletedItems, IEnumerable<RepositoryItem> addedItems, IEnumerable<RepositoryItem> updatedItems)
        {
            // Each null argument is replaced by an empty sequence.
            this.NewItems = addedItems ?? Enumerable.Empty<RepositoryItem>();
            this.UpdatedItems = updatedItems ?? Enumerable.Empty<RepositoryItem>();
            this.DeletedItems = deletedItems ?? Enumerable.Empty<RepositoryItem>();
        }

        #endregion
    }
}

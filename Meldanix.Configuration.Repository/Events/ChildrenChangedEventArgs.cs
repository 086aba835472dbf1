/*
 * Event data describing how the children of one repository item changed: the items added, the
 * items removed, and a cause value for handlers to inspect.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.Repository.Items;

namespace Meldanix.Configuration.Repository.Events
{
    public class ChildrenChangedEventArgs: EventArgs
    {
        #region Public Enums
        public enum ChangeCause
        {
            Downloaded,
            Other,
            Initializing,
            ItemChanged
        }
        #endregion

        #region Public Properties

        public IRepositoryItem RepositoryItem
        {
            get;
            private set;
        }

        public IEnumerable<IRepositoryItem> ItemsAdded
        {
            get;
            private set;
        }

        public IEnumerable<IRepositoryItem> ItemsRemoved
        {
            get;
            private set;
        }

        /// <summary>
        /// Unlike the other properties, the cause stays writable after construction, so a handler
        /// can change the value that later handlers of the same event see.
        /// </summary>
        public ChangeCause Cause
        {
            get;
            set;
        }

        #endregion

        #region Constructor

        public ChildrenChangedEventArgs(IRepositoryItem repositoryItem, IEnumerable<IRepositoryItem> itemAddedList, IEnumerable<IRepositoryItem> itemRemovedList, ChangeCause cause)
        {
            this.RepositoryItem = repositoryItem;
            // A null list becomes an empty sequence, so handlers can enumerate ItemsAdded and
            // ItemsRemoved without a null check; a non-null list is kept as the same reference.
            this.ItemsAdded = itemAddedList == null ? Enumerable.Empty<IRepositoryItem>() : itemAddedList;
            this.ItemsRemoved = itemRemovedList == null ? Enumerable.Empty<IRepositoryItem>() : itemRemovedList;
            this.Cause = cause;
        }

        #endregion
    }

    
}

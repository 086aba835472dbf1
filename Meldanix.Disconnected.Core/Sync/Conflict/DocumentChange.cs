/*
 * Holds one classified difference between a local and a remote item: the two status containers,
 * the kind of item, a mutable ChangeStatus that raises PropertyChanged, and the Accepted item the
 * user chose. Save first asks ConflictResolutionUtility, through the subclass's Compare, whether
 * Accepted equals the local item, equals the remote item or differs from both. It then picks one
 * protected hook from the remote and local statuses. A subclass must implement Compare and
 * override each hook that its item type can reach; combinations Save does not handle throw
 * ConflictResolutionException.
 */
using System;
using System.ComponentModel;
using Meldanix.Disconnected.Core.Data.Obsolete;
using Meldanix.Disconnected.Core.Sync.Managers;
using Meldanix.Localization;

namespace Meldanix.Disconnected.Core.Sync.Conflict
{
    /// <summary>
    /// One classified change between the local and remote copies of an item. Save applies the
    /// accepted item through the protected hooks, each of which throws until overridden.
    /// </summary>
    public abstract class DocumentChange<TItem> : INotifyPropertyChanged, IDocumentChange
    {
        /// <summary>
        /// Backing field for ChangeStatus; the constructor writes it directly, so no
        /// PropertyChanged is raised during construction.
        /// </summary>
        private ChangeStatus _status;

        /// <summary>
        /// No argument is checked here, but ToString, Detail, Save and the document properties all
        /// read Local and Remote, so both must be non-null.
        /// </summary>
        protected DocumentChange(ItemStatusContainer<TItem> local, ItemStatusContainer<TItem> remote, ChangeStatus status, ItemType change)
        {
            this._status = status;
            this.ItemType = change;
            this.Local = local;
            this.Remote = remote;
        }

        public ItemStatusContainer<TItem> Local { get; private set; }

        public ItemStatusContainer<TItem> Remote { get; private set; }

        public ItemType ItemType { get; private set; }
        /// <summary>
        /// The item the user keeps. It is compared with both sides through Compare when saving.
        /// </summary>
        public TItem Accepted { get; set; }

        /// <summary>
        /// Rebuilt from ToString on each read, so it stays current with ItemType and the local
        /// document's name.
        /// </summary>
        public string Detail
        {
            get
            {
                return ToString();
            }
        }

        /// <summary>
        /// Does nothing by default; a subclass may adjust itself from the synchronization options.
        /// </summary>
        public virtual void ApplyOptions(SynchronizationManagerOptions options)
        {
        }

        public override string ToString()
        {
            // Names the local document, so Local must be set.
            return Meldanix.Localization.Strings.GetString("STR_UC_FAPPSYNCDOCCHANGEDESCRIPTION",
                this.ItemType, this.Local.Document.Name);
        }

        /// <summary>
        /// Save calls this when Accepted equals the remote item, the remote item was deleted and
        /// ChangeStatus is not NoRemoteChange.
        /// </summary>
        protected virtual void AcceptedRemoteRemoteDeleted()
        {
            throw new ConflictResolutionException("No Action defined for AcceptedRemote-Remote Deleted");
        }

        /// <summary>
        /// Save calls this when Accepted equals the remote item and the remote item is New.
        /// </summary>
        protected virtual void AcceptedRemoteRemoteNew()
        {
            throw new ConflictResolutionException("No Action defined for AcceptedRemote-Remote New");
        }

        /// <summary>
        /// Save calls this when Accepted equals the remote item and the remote item is Modifed.
        /// </summary>
        protected virtual void AcceptedRemoteRemoteModified()
        {
            throw new ConflictResolutionException("No Action defined for AcceptedRemote-Remote Modifed");
        }

        /// <summary>
        /// Save calls this when the local item is kept against a remote deletion and the local item
        /// is Modifed or Unchanged.
        /// </summary>
        protected virtual void AcceptedLocalRemoteDeleted()
        {
            throw new ConflictResolutionException("No Action defined for AcceptedLocal-Remote Deleted");
        }

        /// <summary>
        /// Save calls this when the local side is kept but holds no item, and the remote item is
        /// New or Modifed.
        /// </summary>
        protected virtual void AcceptedLocalLocalNonExistant()
        {
            throw new ConflictResolutionException("No Action defined for AcceptedLocal-Local NonExistan");
        }

        /// <summary>
        /// Save calls this when the local item is kept against a remote New or Modifed item and the
        /// local status is not Deleted or NonExistant.
        /// </summary>
        protected virtual void AcceptedLocal()
        {
            throw new ConflictResolutionException("No Action defined for AcceptedLocal");
        }

        /// <summary>
        /// Save calls this when Accepted matches neither side and the remote status is NonExistant,
        /// Deleted or Modifed.
        /// </summary>
        protected virtual void AcceptedModifed()
        {
            throw new ConflictResolutionException("No Action defined for AcceptedModifed");
        }

        /// <summary>
        /// Decides whether two items are equal. GetAcceptedStatus uses it to compare Accepted with
        /// each side's item.
        /// </summary>
        protected abstract bool Compare(TItem item, TItem otherItem);

        /// <summary>
        /// Save calls this once to choose a branch, and again only when it builds an exception
        /// message. It must therefore return the same result on both calls.
        /// </summary>
        protected virtual AcceptedItemStatus GetAcceptedStatus()
        {
            return ConflictResolutionUtility.GetAcceptedStatus<TItem>(
                this.Local, this.Accepted, this.Remote, this.Compare);
        }

        /// <summary>
        /// Dispatches first on how the accepted item relates to each side, then on the remote and
        /// local statuses.
        /// </summary>
        public virtual void Save()
        {
            // Example: Accepted equals the remote item and Remote.Status is New, so this branch
            // calls AcceptedRemoteRemoteNew and returns.
            switch (GetAcceptedStatus())
            {
                case AcceptedItemStatus.SameAsRemote:
                    switch (this.Remote.Status)
                    {
                        case ItemStatus.Deleted:
                            // Setting ChangeStatus to NoRemoteChange skips applying the remote
                            // deletion.
                            if (this.ChangeStatus != ChangeStatus.NoRemoteChange)
                            {
                                AcceptedRemoteRemoteDeleted();
                            }
                            return;
                        case ItemStatus.New:
                            AcceptedRemoteRemoteNew();
                            return;
                        case ItemStatus.Modifed:
                            AcceptedRemoteRemoteModified();
                            return;
                    }
                    // Remote Unchanged or NonExistant cannot be accepted as remote.
                    // GetAcceptedStatus runs again only to build the message.
                    throw new ConflictResolutionException(GetAcceptedStatus(), this.Remote.Status);
                case AcceptedItemStatus.SameAsLocal:
                    // Keeping the local item needs no action when nothing changed remotely.
                    if (this.ChangeStatus == ChangeStatus.NoRemoteChange)
                    {
                        return;
                    }
                    // Only a remote Deleted, New or Modifed status can be kept against locally.
                    // Unchanged or NonExistant reaches the throw below.
                    switch (this.Remote.Status)
                    {
                        case ItemStatus.Deleted:
                            switch (this.Local.Status)
                            {
                                case ItemStatus.Modifed:
                                case ItemStatus.Unchanged:
                                    AcceptedLocalRemoteDeleted();
                                    return;
                            }
                            throw new ConflictResolutionException(GetAcceptedStatus(), this.Remote.Status, this.Local.Status);
                        case ItemStatus.New:
                        case ItemStatus.Modifed:
                            switch (this.Local.Status)
                            {
                                case ItemStatus.Deleted:
                                    // A local deletion kept against a remote new or modified item
                                    // does nothing here.
                                    break;
                                case ItemStatus.NonExistant:
                                    AcceptedLocalLocalNonExistant();
                                    break;
                                default:
                                    AcceptedLocal();
                                    break;
                            }
                            return;
                    }
                    throw new ConflictResolutionException(GetAcceptedStatus(), this.Remote.Status);
                // The user supplied a third version, so it is applied whether the remote item was
                // changed, deleted or never existed.
                case AcceptedItemStatus.Modified:
                    switch (this.Remote.Status)
                    {
                        case ItemStatus.NonExistant:
                        case ItemStatus.Deleted:
                        case ItemStatus.Modifed:
                            AcceptedModifed();
                            return;
                        case ItemStatus.Unchanged:
                        case ItemStatus.New:
                            throw new ConflictResolutionException(GetAcceptedStatus(), this.Remote.Status);
                    }
                    // Indeterminate, or any remote status not listed, falls through without
                    // action.
                    break;
            }
        }
        #region public interfaces
        public ChangeStatus ChangeStatus
        {
            get { return _status; }
            set
            {
                _status = value;
                // Raised on every set, even when the value is unchanged.
                InvokePropertyChanged(this, "ChangeStatus");
            }
        }
        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The setter passes this as the sender. No event is raised when there are no subscribers.
        /// </summary>
        private void InvokePropertyChanged(object sender, string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                var args = new PropertyChangedEventArgs(propertyName);
                this.PropertyChanged(sender, args);
            }
        }

        #endregion

        /// <summary>
        /// Reads through the Local container, so it needs Local to be set.
        /// </summary>
        public DocumentDataObject LocalDocument
        {
            get { return this.Local.Document; }
        }

        /// <summary>
        /// Reads through the Remote container, so it needs Remote to be set.
        /// </summary>
        public DocumentDataObject RemoteDocument
        {
            get { return this.Remote.Document; }
        }
    }

}

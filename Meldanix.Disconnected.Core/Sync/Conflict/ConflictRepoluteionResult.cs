using Meldanix.Disconnected.Core.Data.Obsolete;

namespace Meldanix.Disconnected.Core.Sync.Conflict
{
    /// <summary>
    /// Outcome for one item pair, produced by ConflictResolutionUtility.GetChangeStatus. That
    /// method never returns LocalDeleted or LocalUpdated.
    /// </summary>
    public enum ChangeStatus
    {
        /// <summary>
        /// Nothng changed on the remote location since last sync
        /// </summary>
        NoRemoteChange,
        /// <summary>
        /// This is a new item and needs to be created locally
        /// </summary>
        New,
        /// <summary>
        /// The item was deleted on the remote location and needs 
        /// to be deleted locally
        /// </summary>
        Deleted,
        /// <summary>
        /// There is a conflict between local and remote changes
        /// </summary>
        Conflict,
        /// <summary>
        /// The item was update on the remote location and needs 
        /// to be updated locally
        /// </summary>
        Update,
        /// <summary>
        /// The item was deleted locally and needs to be deleted on remote location
        /// </summary>
        LocalDeleted,
        /// <summary>
        /// The item was updated locally and needs to be updated on remote location
        /// </summary>
        LocalUpdated,
        /// <summary>
        /// A new Revision of a document needs to be created locally
        /// </summary>
        NewRevision
    }

    /// <summary>
    /// State of one side since the last sync. New marks items that exist only locally; NonExistant
    /// marks an absent item.
    /// </summary>
    public  enum ItemStatus
    {
        /// <summary>
        /// Item does not exist
        /// </summary>
        NonExistant,
        /// <summary>
        /// item has been deleted
        /// </summary>
        Deleted,
        /// <summary>
        /// Item has been modified 
        /// </summary>
        Modifed,
        /// <summary>
        /// item is unchanged
        /// </summary>
        Unchanged,
        /// <summary>
        /// Item is a new item
        /// </summary>
        New
    }

    public enum ItemType
    {
        /// <summary>
        /// Item is a document
        /// </summary>
        Document,
        /// <summary>
        /// Item is annotations
        /// </summary>
        Annotation,
        /// <summary>
        /// Item is Keywords
        /// </summary>
        Keywords
    }

    /// <summary>
    /// How the accepted item relates to the two sides, as computed by
    /// ConflictResolutionUtility.GetAcceptedStatus.
    /// </summary>
    public enum AcceptedItemStatus
    {
        /// <summary>
        /// Never returned by the base GetAcceptedStatus.
        /// </summary>
        Indeterminate,
        SameAsRemote,
        SameAsLocal,
        /// <summary>
        /// The accepted item differs from both sides. This also covers a null accepted item when
        /// both sides are non-null.
        /// </summary>
        Modified,
    }
}

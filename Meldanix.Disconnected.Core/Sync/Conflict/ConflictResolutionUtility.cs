/*
 * Decides how a synced item should be handled by comparing its local and remote statuses.
 * GetChangeStatus maps a local/remote status pair, plus a new-revision flag, to a ChangeStatus,
 * and throws ConflictResolutionException for pairs it does not cover. IsNewRevision derives that
 * flag from document revision, version and rendition IDs. GetAcceptedStatus classifies an accepted
 * item against the local and remote items using an equality function the caller supplies.
 */
using Meldanix.Disconnected.Core.Data.Obsolete;
using System;
namespace Meldanix.Disconnected.Core.Sync.Conflict
{
    public static class ConflictResolutionUtility
    {
        public static bool IsChangeStatusAConflict(ChangeStatus status)
        {
            if (status == ChangeStatus.Conflict)
                return true;
            return false;
        }

        internal static ChangeStatus GetChangeStatus(ItemStatus localStatus, ItemStatus remoteStatus, bool isNewRevision)
        {
            // An unchanged remote is checked first, so the local status is then ignored: for
            // example, local Modified with remote Unchanged gives NoRemoteChange.
            if (remoteStatus == ItemStatus.Unchanged)
            {
                return ChangeStatus.NoRemoteChange;
            }
            switch (localStatus)
            {
                // Missing locally means create locally, for any remote status other than
                // Unchanged.
                case ItemStatus.NonExistant:
                    return ChangeStatus.New;
                case ItemStatus.Deleted:
                    // Deleted locally and changed remotely: a new remote revision takes precedence
                    // over reporting a conflict.
                    switch (remoteStatus)
                    {
                        case ItemStatus.Modifed:
                        case ItemStatus.Deleted:
                            if (isNewRevision)
                            {
                                return ChangeStatus.NewRevision;
                            }
                            return ChangeStatus.Conflict;
                    }
                    break;
                case ItemStatus.Modifed:
                    switch (remoteStatus)
                    {
                        case ItemStatus.Deleted:
                            if (isNewRevision)
                            {
                                return ChangeStatus.NewRevision;
                            }
                            return ChangeStatus.Conflict;
                        case ItemStatus.Modifed:
                            // Modified on both sides is always a conflict, even when there is a
                            // new revision.
                            return ChangeStatus.Conflict;
                    }
                    break;
                case ItemStatus.Unchanged:
                    switch (remoteStatus)
                    {
                        case ItemStatus.Deleted:
                            if (isNewRevision)
                            {
                                return ChangeStatus.NewRevision;
                            }
                            return ChangeStatus.Deleted;
                        case ItemStatus.Modifed:
                            if (isNewRevision)
                            {
                                return ChangeStatus.NewRevision;
                            }
                            return ChangeStatus.Update;
                    }
                    break;
                case ItemStatus.New:
                    switch (remoteStatus)
                    {
                        case ItemStatus.NonExistant:
                            // A new local item with nothing on the remote side has nothing to
                            // pull.
                            return ChangeStatus.NoRemoteChange;
                    }
                    break;
            }
            // Pairs that reach here throw, for example local New with remote Modified, or local
            // Deleted with remote New.
            throw new ConflictResolutionException(localStatus, remoteStatus);
        }

        internal static AcceptedItemStatus GetAcceptedStatus<T>(ItemStatusContainer<T> local, T accepted, ItemStatusContainer<T> remote, Func<T, T, bool> comparer)
        {
            // With no accepted item, a missing remote item gives SameAsRemote before the local
            // side is checked; if both items exist, the result is Modified.
            if (accepted == null)
            {
                if (remote.Item == null)
                {
                    return AcceptedItemStatus.SameAsRemote;
                }
                if (local.Item == null)
                {
                    return AcceptedItemStatus.SameAsLocal;
                }
            }
            else
            {
                // The remote side is checked first, so an accepted item equal to both sides
                // reports SameAsRemote.
                if (remote.Item != null && comparer(accepted, remote.Item))
                {
                    return AcceptedItemStatus.SameAsRemote;
                }
                if (local.Item != null && comparer(accepted, local.Item))
                {
                    return AcceptedItemStatus.SameAsLocal;
                }
            }
            return AcceptedItemStatus.Modified;
        }

        internal static bool IsNewRevision(this DocumentDataObject remoteDocument, DocumentDataObject localDocument)
        {
            // A new Revision will have a version and all of its contents (page, fti, metadata) will have a new revision
            // The majority of this work is just done for the sake of being thorough

            // Local does not have access to remote revision
            if (localDocument.CurrentRevisionID < remoteDocument.CurrentRevisionID)
            {
                return true;
            }

            // Local does not have access to remote version 
            if (localDocument.CurrentVersionID < remoteDocument.CurrentVersionID)
            {
                return true;
            }

            // Local does not have access to remote rendition 
            if (localDocument.CurrentRenditionID != remoteDocument.CurrentRenditionID)
            {
                return true;
            }

            return false;
        }
    }

}

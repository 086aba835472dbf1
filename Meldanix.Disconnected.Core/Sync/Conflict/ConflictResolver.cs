/*
 * Compares a document's local items with a list of remote items and produces a change record for
 * each pair, or lone item, that needs action. Subclasses supply the local items, the matching
 * rule, the status of each side and how a change is built. This base class walks each local item
 * against every remote item and sends matched pairs, local-only items and remote-only items to
 * separate handlers. It derives the ChangeStatus through ConflictResolutionUtility. Changes are
 * produced lazily, so the remote list is enumerated once per local item and again at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Disconnected.Core.Data.Obsolete;

namespace Meldanix.Disconnected.Core.Sync.Conflict
{
    /// <summary>
    /// Provides an abstraction to detail the differences between the Local Document Items and the 
    /// Remote Document Items. 
    /// </summary>
    /// <typeparam name="T">Item type of the document</typeparam>
    internal abstract class ConflictResolver<T> where T : class
    {
        protected abstract IEnumerable<T> GetLocalItems();

        protected abstract bool MatchItem(T x, T y);

        protected abstract ItemStatus GetLocalStatus(T localItem);

        protected abstract ItemStatus GetRemoteStatus(T localItem, T remoteItem);

        protected abstract IDocumentChange CreateDocumentChange(ItemStatusContainer<T> local, ItemStatusContainer<T> remote, ChangeStatus status);

        protected ConflictResolver(DocumentDataObject localDocument, DocumentDataObject remoteDocument)
        {
            this.LocalDocument = localDocument;
            this.RemoteDocument = remoteDocument;
        }

        protected DocumentDataObject LocalDocument { get; private set; }
        protected DocumentDataObject RemoteDocument { get; private set; }

        /// <summary>
        /// Returns a Resolution for the passed in Local Items and the referenced
        /// Remote Items
        /// </summary>
        /// <param name="remoteItems"></param>
        /// <returns>Resolution detailing a Change Status between the Local and Remote Items</returns>
        public IEnumerable<IDocumentChange> GetChanges(IEnumerable<T> remoteItems)
        {
            return this.CalculateChanges(this.GetLocalItems(), remoteItems);
        }


        #region Private Members
        /// <summary>
        /// This is an iterator: nothing runs until the result is enumerated. matchedRemoteItems is
        /// filled while local items are walked, so the remote-only pass at the end sees every match
        /// recorded before it.
        /// </summary>
        private IEnumerable<IDocumentChange> CalculateChanges(IEnumerable<T> localItems, IEnumerable<T> remoteItems)
        {
            var matchedRemoteItems = new List<T>();
            foreach (var localItem in localItems)
            {
                var unmatchedToRemote = true;
                var localStatus = GetLocalStatus(localItem);

                // A local item may match several remote items, and each match can yield its own
                // change.
                foreach (var remoteItem in remoteItems)
                {
                    if (this.MatchItem(localItem, remoteItem))
                    {
                        unmatchedToRemote = false;
                        var result = ProcessMatchedItems(localItem, localStatus, remoteItem, matchedRemoteItems);
                        if (result != null)
                        {
                            yield return result;
                        }
                    }
                }
                if (unmatchedToRemote)
                {
                    yield return ProcessUnmatchedLocalItem(localItem, localStatus);
                }
            }
            // Except uses T's default equality. Remote items never recorded as matched, including
            // those matched only by a local item with status New, are reported as remote-only.
            foreach (var unmatchedItem in remoteItems.Except(matchedRemoteItems))
            {
                yield return ProcessUnmatchedRemoteItem(unmatchedItem);
            }
        }

        /// <summary>
        /// Returns null when no change is needed. Only the Unchanged, Modified and Deleted local
        /// statuses mark the remote item as matched.
        /// </summary>
        private IDocumentChange ProcessMatchedItems(T localItem, ItemStatus localStatus, T remoteItem, List<T> matchedRemoteItems)
        {
            var remoteStatus = GetRemoteStatus(localItem, remoteItem);
            switch (localStatus)
            {
                case ItemStatus.Unchanged:
                    matchedRemoteItems.Add(remoteItem);
                    // Unchanged on both sides yields nothing.
                    if (remoteStatus != ItemStatus.Unchanged)
                    {
                        return CallCreateChange(localItem, localStatus, remoteItem, remoteStatus);
                    }
                    break;
                case ItemStatus.Modifed:
                    matchedRemoteItems.Add(remoteItem);
                    return CallCreateChange(localItem, localStatus, remoteItem, remoteStatus);
                case ItemStatus.New:
                    return null;
                // A locally deleted matched item yields no change here.
                case ItemStatus.Deleted:
                    matchedRemoteItems.Add(remoteItem);
                    return null;
            }
            return null;
        }

        private IDocumentChange ProcessUnmatchedLocalItem(T localItem, ItemStatus localStatus)
        {
            switch (localStatus)
            {
                case ItemStatus.New:
                case ItemStatus.NonExistant:
                    // The item exists only locally, so the remote side is reported as NonExistant;
                    // GetChangeStatus maps local New with this to NoRemoteChange.
                    return CallCreateChange(localItem, localStatus, null, ItemStatus.NonExistant);
                case ItemStatus.Deleted:
                case ItemStatus.Modifed:
                case ItemStatus.Unchanged:
                    // An item known locally but absent remotely is treated as deleted remotely:
                    // for example, local Unchanged gives ChangeStatus.Deleted and local Modified
                    // gives Conflict.
                    return CallCreateChange(localItem, localStatus, null, ItemStatus.Deleted);

            }
            throw new InvalidOperationException("Invalid unmatched status for local items: " + localStatus.ToString());
        }

        private IDocumentChange ProcessUnmatchedRemoteItem(T remoteItem)
        {
            // The local status is asked of the remote item. If it reports Deleted, the pair is
            // treated as deleted locally against modified remotely, which GetChangeStatus maps to
            // Conflict or NewRevision.
            if (GetLocalStatus(remoteItem) == ItemStatus.Deleted)
            {
                return CallCreateChange(null, ItemStatus.Deleted, remoteItem, ItemStatus.Modifed);
            }

            // Otherwise the item is new remotely and missing locally, which gives
            // ChangeStatus.New.
            return CallCreateChange(null, ItemStatus.NonExistant, remoteItem, ItemStatus.New);
        }

        private IDocumentChange CallCreateChange(T localItem, ItemStatus localStatus, T remoteItem, ItemStatus remoteStatus)
        {
            // Either item may be null; the containers still carry the document and status for
            // their side.
            var local = new ItemStatusContainer<T>(this.LocalDocument, localItem, localStatus);
            var remote = new ItemStatusContainer<T>(this.RemoteDocument, remoteItem, remoteStatus);
            var status = GetChangeStatus(localItem, localStatus, remoteItem, remoteStatus);

            return CreateDocumentChange(local, remote, status);
        }

        /// <summary>
        /// This method is a place holder so that inheritant classes
        /// can check new revision.
        /// </summary>
        /// <param name="localItem">Local item</param>
        /// <param name="remoteItem">Remote Item</param>
        /// <returns>Always returns false</returns>
        protected virtual bool TestForNewRevision(T localItem, T remoteItem)
        {
            // The default reports no new revision, so NewRevision comes only from a subclass that
            // overrides this.
            return false;
        }

        protected virtual ChangeStatus GetChangeStatus(T localItem, ItemStatus localStatus, T remoteItem, ItemStatus remoteStatus)
        {
            return ConflictResolutionUtility.GetChangeStatus(localStatus, remoteStatus, TestForNewRevision(localItem, remoteItem));
        }



        #endregion

    }
}

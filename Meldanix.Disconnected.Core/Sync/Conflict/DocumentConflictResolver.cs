/*
 * Resolves the document-level change for one document. The local status comes from the update
 * events recorded for the local document in the current data context. The remote status comes from
 * the disconnected action type. Each change is built as a DocumentObjectChange carrying the remote
 * keyword records and the action.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.Keywords;
using Meldanix.Disconnected.Core.Data.Obsolete;
using Meldanix.Disconnected.Core.DataContexts;

namespace Meldanix.Disconnected.Core.Sync.Conflict
{
    /// <summary>
    /// Always works on a single document, not a collection.
    /// </summary>
    internal class DocumentConflictResolver : ConflictResolver<DocumentDataObject>
    {
        private IEnumerable<KeywordRecord> _remoteKeywordRecords;
        private DisconnectedAction.ActionType _type;

        internal DocumentConflictResolver(DocumentDataObject localDocument, DocumentDataObject remoteDocument, IEnumerable<KeywordRecord> keywords, DisconnectedAction.ActionType type) :
            base(localDocument, remoteDocument)
        {
            this._remoteKeywordRecords = keywords;
            this._type = type;
        }

        protected override IEnumerable<DocumentDataObject> GetLocalItems()
        {
            // The local side is exactly the one local document.
            return this.LocalDocument.AsEnumerable();
        }

        protected override bool MatchItem(DocumentDataObject x, DocumentDataObject y)
        {
            // Local and remote documents are paired by RemoteID.
            return x.RemoteID == y.RemoteID;
        }

        /// <summary>
        /// Uses LocalDocument, not the parameter. New is tested before Modified because an
        /// AddedDocument event also makes HasChanges true, so a new document would otherwise report
        /// as modified.
        /// </summary>
        protected override ItemStatus GetLocalStatus(DocumentDataObject localItem)
        {
            if (this.LocalDocument == null)
                return ItemStatus.NonExistant;

            if (IsNewDocument(this.LocalDocument))
                return ItemStatus.New;

            if (HasChanges(this.LocalDocument))
                return ItemStatus.Modifed;

            return ItemStatus.Unchanged;
        }

        protected override ItemStatus GetRemoteStatus(DocumentDataObject localItem, DocumentDataObject remoteItem)
        {
            // A missing remote item becomes NonExistant for RemovedDocument or Deleted for
            // DeletedDocument. In every other case, including a missing item with any other
            // action, the result is Modified.
            if (remoteItem == null)
            {
                switch (this._type)
                {
                    case DisconnectedAction.ActionType.RemovedDocument:
                        return ItemStatus.NonExistant;
                    case DisconnectedAction.ActionType.DeletedDocument:
                        return ItemStatus.Deleted;
                }
            }
            return ItemStatus.Modifed;
        }

        protected override IDocumentChange CreateDocumentChange(ItemStatusContainer<DocumentDataObject> local, ItemStatusContainer<DocumentDataObject> remote, ChangeStatus status)
        {
            return new DocumentObjectChange(this._remoteKeywordRecords, this._type, local, remote, status);
        }

        private static bool HasChanges(DocumentDataObject localDocument)
        {
            return HasUpdates(localDocument, null);
        }

        /// <summary>
        /// Performs a query against <see cref="UpdateEvent"/> using the <paramref name="localDocument"/>'s LocalID and the <paramref name="type"/>
        /// </summary>
        /// <param name="localDocument"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        private static bool HasUpdates(DocumentDataObject localDocument, UpdateEventType? type)
        {
            // A null type means any update event for the document counts.
            var query = UpdateEvent.QueryUpdateEventsForDocument(OnBaseDataContext.Current, localDocument);

            if (type.HasValue)
                return query.Any(ue => ue.EventType == type.Value);

            return query.Any();
        }

        private static bool IsNewDocument(DocumentDataObject localDocument)
        {
            return HasUpdates(localDocument, UpdateEventType.AddedDocument);
        }

    }
}

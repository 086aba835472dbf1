using System;
using System.Linq;
using System.Collections.Generic;
using Meldanix.Disconnected.Core.Data.Obsolete;
using Meldanix.Disconnected.Core.DataContexts;
using Meldanix.Common.Core.Keywords;
using Meldanix.Disconnected.Core.Sync.Managers;

namespace Meldanix.Disconnected.Core.Sync.Conflict
{
    /// <summary>
    /// A <see cref="DocumentChange"/> specific to <see cref="DocumentDataObject"/>
    /// </summary>
    public class DocumentObjectChange : DocumentChange<DocumentDataObject>
    {
        /// <summary>
        /// None skips the update when the server sent no action; Delete and Reimport choose what
        /// happens to a document the server deleted.
        /// </summary>
        public enum SaveAction
        {
            None,
            Delete,
            Reimport,
        }

        private IEnumerable<KeywordRecord> recordsToApply;
        private DisconnectedAction.ActionType action;

        /// <summary>
        /// Internal constructor
        /// </summary>
        internal DocumentObjectChange(IEnumerable<KeywordRecord> newRecords, DisconnectedAction.ActionType action, ItemStatusContainer<DocumentDataObject> local, ItemStatusContainer<DocumentDataObject> remote, ChangeStatus status)
            : base(local, remote, status, ItemType.Document)
        {
            this.recordsToApply = newRecords;
            this.action = action;

            if (action == DisconnectedAction.ActionType.DeletedDocument)
            {
                // everything default setup as update to we need to catch a 
                // delete document and change to a conflict.
                this.ChangeStatus = ChangeStatus.Conflict;
            }
            else
            {
                this.ChangeStatus = ChangeStatus.Update;
            }

            // Delete is the default, so a plain update overwrites local data and a server-deleted
            // document is removed unless Reimport is chosen.
            this.ActionOnSave = SaveAction.Delete;
        }

        // We need to apply changes to action objects once it's safe to check the updateevent contents
        public override void ApplyOptions(SynchronizationManagerOptions options)
        {
          var localDocument = Local.Document;
          var documentHasOfflineModifications = UpdateEvent.HasDocumentBeenModifiedOffline(localDocument.LocalID);
            ApplyOptionsCore(options, documentHasOfflineModifications);
        }

        /// <summary>
        /// Takes the offline-modification flag as an argument and does no update-event lookup of
        /// its own.
        /// </summary>
        internal void ApplyOptionsCore(SynchronizationManagerOptions options, bool documentHasOfflineModifications)
        {
            // Only deletions are ever moved from Conflict to Update here; for all other actions
            // the constructor has already set Update.
            if (action == DisconnectedAction.ActionType.DeletedDocument)
            {
                // if autoaccept is on then we must explicitly accept them
                if (options.AutoAcceptDeletedDocuments)
                {
                    this.ChangeStatus = ChangeStatus.Update;
                }
                else if (!documentHasOfflineModifications)
                {
                    // I don't know if I like this behavior
                    // but if a document is deleted on the server and on the client
                    // then we don't cause it to be a conflict on the client
                    // and we also don't cause it to be appear in the log
                    // we do silently ignore it in all cases so if there are no offline modifications
                    // on the client we don't consider it an actionable event.
                    this.ChangeStatus = ChangeStatus.Update;
                }
            }
        }

        public SaveAction ActionOnSave { get; set; }
 
        /// <summary>
        /// Compares the two <paramref name="item"/> so see if there are any differences
        /// </summary>
        protected override bool Compare(DocumentDataObject item, DocumentDataObject otherItem)
        {
            return item.RemoteID == otherItem.RemoteID;
        }

        public override void Save()
        {
            // The server action picks the path; ActionOnSave is not read for removed documents.
            switch (this.action)
            {
                case DisconnectedAction.ActionType.None:
                    if (ActionOnSave != SaveAction.None)
                    {
                        UpdateLocalDocumentWithRemoteData();
                    }
                    break;
                case DisconnectedAction.ActionType.RemovedDocument:
                    // A removed document is only marked with a DeleteDocumentFromLocal event here;
                    // nothing is submitted in this branch.
                    OnBaseDataContext.Current.UpdateEvents.InsertOnSubmit(new UpdateEvent(UpdateEventType.DeleteDocumentFromLocal, this.LocalDocument.LocalID));
                    break;
                case DisconnectedAction.ActionType.DeletedDocument:
                    if (ActionOnSave == SaveAction.Delete)
                    {
                        // Update events are cleared first so none remain for the document that is
                        // deleted next.
                        ClearUpdateEvents();
                        SyncUtility.DeleteStaleDocument(this.LocalDocument);
                    }
                    else
                    {
                        ReimportDocument();
                    }
                    break;
            }
        }

        private void ReimportDocument ()
        {
            // all the update events for the document need to be given a fresh start so that they can be re added __DWRD-2187__
            ClearUpdateEvents();
                   
            OnBaseDataContext.Current.SubmitChanges(); // we get in an logic endless loop without this SubmitChanges.
            OnBaseDataContext.Current.UpdateEvents.InsertOnSubmit(new UpdateEvent(UpdateEventType.AddedDocument, this.LocalDocument.LocalID));
            
            //update the local pages and keywords AFTER getting rid of the update event rows which cause the sync manager to ignore the local documents
            //submit changes before setting remoteid = 0  __DWRD-2305__
            this.LocalDocument.RemoteID = 0;
            new Document(this.LocalDocument).Notes.Action(
                note =>
                {
                    note.RemoteID = 0;
                    OnBaseDataContext.Current.UpdateEvents.InsertOnSubmit(note.CreateUpdateEvent(RecordStatus.New));
                });
            OnBaseDataContext.Current.SubmitChanges();
        }

        private void ClearUpdateEvents()
        {
            OnBaseDataContext.Current.DeleteAll(OnBaseDataContext.Current.UpdateEvents.Where(ue => ue.DocumentId == this.LocalDocument.LocalID).ToList());
        }

        /// <summary>
        /// Persists all the records to <see cref="OnBaseDataContext.Current"/>
        /// </summary>
        private void UpdateLocalDocumentWithRemoteData()
        {
            // The remote copy takes the local ID so persisting it overwrites the existing local
            // row.
            RemoteDocument.LocalID = this.LocalDocument.LocalID;
      
            OnBaseDataContext.Current.RefreshContext();

            // save the documentobject
            OnBaseDataContext.Current.PersistUnchanged(RemoteDocument);
            OnBaseDataContext.Current.SubmitChanges();

            // apply the keyword records
            RemoteDocument.ApplyKeywordRecords(this.recordsToApply, true);
            OnBaseDataContext.Current.SubmitChanges();
        }
    }
}

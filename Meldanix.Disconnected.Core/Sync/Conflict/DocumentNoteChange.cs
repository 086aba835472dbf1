using System.Collections.Generic;
using System.Linq;

using Meldanix.Disconnected.Core.Data.Obsolete;
using Meldanix.Disconnected.Core.DataContexts;

namespace Meldanix.Disconnected.Core.Sync.Conflict
{

    /// <summary>
    /// A <see cref="DocumentChange"/> specific to <see cref="NoteDataObject"/>
    /// </summary>
    public class DocumentNoteChange : DocumentChange<NoteDataObject>
    {
        /// <summary>
        /// Internal constructor
        /// </summary>
        internal DocumentNoteChange(ItemStatusContainer<NoteDataObject> local, ItemStatusContainer<NoteDataObject> remote, ChangeStatus status)
            : base(local, remote, status, ItemType.Note)
        {
            // Accepted is a clone of the remote note, so the LocalID assignments made on it below
            // never alter Remote.Item; for a remote delete it is null, and other statuses leave
            // whatever the base constructor set.
            switch (this.Remote.Status)
            {
                case ItemStatus.Deleted:
                    this.Accepted = null;
                    break;
                case ItemStatus.New:
                case ItemStatus.Modifed:
                    this.Accepted = this.Remote.Item.Clone() as NoteDataObject;
                    break;
            }
        }

        /// <summary>
        /// Gets a string formated for logging
        /// </summary>
        public override string ToString()
        {
            // At least one side must exist: a null local note is reported as an addition, a null
            // remote note as a removal.
            if (this.Local.Item == null)
            {
                return base.ToString() + " Adding Note: " + Remote.Item.LocalID.ToString();
            }
            else if (this.Remote.Item == null)
            {
                return base.ToString() + " Removing Note: " + Local.Item.LocalID.ToString();
            }
            else
            {
                return base.ToString() + " Old: " + this.Local.Item.Text + " New: " + this.Remote.Item.Text;
            }
        }

        /// <summary>
        /// Update event values are stored encrypted, so each note ID is encrypted the same way
        /// before it is compared; with neither note present the result is empty.
        /// </summary>
        private IEnumerable<UpdateEvent> QueryUpdateEventTable()
        {
            IEnumerable<UpdateEvent> query = Enumerable.Empty<UpdateEvent>();

            if (this.Local.Item != null)
            {
                // The local note is matched on its encrypted local ID in EncryptedNewValue.
                var localNoteID = EncryptionManager.Instance.Encrypt(this.Local.Item.LocalID.ToString());

                query = OnBaseDataContext.Current.UpdateEvents.Where(ue =>
                                                       ue.DocumentId == this.Local.Document.LocalID &&
                                                       ue.EncryptedNewValue == localNoteID &&
                                                       (ue.EventType == UpdateEventType.AddedNewNoteToDocument ||
                                                       ue.EventType == UpdateEventType.ModifiedNoteOnDocument ||
                                                       ue.EventType == UpdateEventType.RemovedNoteFromDocument));
            }

            if (this.Remote.Item != null)
            {
                // The remote note is matched on its encrypted remote ID in EncryptedOldValue.
                var remoteNoteID = EncryptionManager.Instance.Encrypt(this.Remote.Item.RemoteID.ToString());

                query = query.Union(OnBaseDataContext.Current.UpdateEvents.Where(ue =>
                                                       ue.DocumentId == this.Local.Document.LocalID &&
                                                       ue.EncryptedOldValue == remoteNoteID &&
                                                       (ue.EventType == UpdateEventType.AddedNewNoteToDocument ||
                                                       ue.EventType == UpdateEventType.ModifiedNoteOnDocument ||
                                                       ue.EventType == UpdateEventType.RemovedNoteFromDocument)));
            }

            return query;
        }

        #region Accepted Actions

        /// <summary>
        /// Applies the action when the user accepts <see cref="DocumentChange.Remote"/> 
        /// when <see cref="DocumentChange.Remote"/> has <see cref="DocumentChange{T}.Deleted"/>
        /// </summary>
        protected override void AcceptedRemoteRemoteDeleted()
        {
            // The note is deleted and submitted first, then its update events are removed in a
            // second submit, so no pending local edit stays recorded for a note that no longer
            // exists.
            OnBaseDataContext.Current.RefreshContext();
            OnBaseDataContext.Current.DeleteUnchanged(Local.Item);
            OnBaseDataContext.Current.SubmitChanges();

            OnBaseDataContext.Current.DeleteAll(this.QueryUpdateEventTable());
            OnBaseDataContext.Current.SubmitChanges();
        }

        /// <summary>
        /// Applies the action when the user accepts <see cref="DocumentChange.Remote"/> 
        /// when <see cref="DocumentChange.Remote"/> has <see cref="DocumentChange{T}.New"/>
        /// </summary>
        protected override void AcceptedRemoteRemoteNew()
        {
            OnBaseDataContext.Current.RefreshContext();
            // A new server note is stored as unchanged, so it does not show up as a local edit
            // afterwards.
            OnBaseDataContext.Current.PersistUnchanged(Accepted);
            OnBaseDataContext.Current.SubmitChanges();
        }

        /// <summary>
        /// Applies the action when the user accepts <see cref="DocumentChange.Remote"/> 
        /// when <see cref="DocumentChange.Remote"/> has <see cref="DocumentChange{T}.Modifed"/>
        /// </summary>
        protected override void AcceptedRemoteRemoteModified()
        {
            OnBaseDataContext.Current.RefreshContext();
            if (this.Local.Status != ItemStatus.Deleted && this.Local.Status != ItemStatus.NonExistant)
            {
                //if the note still exists locally we keep our local id, otherwise the remote one is used
                Accepted.LocalID = Local.Item.LocalID;
            }
            OnBaseDataContext.Current.PersistUnchanged(Accepted);
            OnBaseDataContext.Current.SubmitChanges();

            OnBaseDataContext.Current.DeleteAll(this.QueryUpdateEventTable());
            OnBaseDataContext.Current.SubmitChanges();
        }

        /// <summary>
        /// Applies the action when the user accepts <see cref="DocumentChange.Local"/> 
        /// when <see cref="DocumentChange.Remote"/> has <see cref="DocumentChange{T}.Deleted"/>
        /// </summary>
        protected override void AcceptedLocalRemoteDeleted()
        {
            // Keeping the local note after the server deleted it records a New event rather than a
            // modification, since the server copy is gone.
            OnBaseDataContext.Current.PersistUnchanged(Accepted.CreateUpdateEvent(RecordStatus.New));
            OnBaseDataContext.Current.SubmitChanges();
        }

        /// <summary>
        /// Applies the action when the user accepts <see cref="DocumentChange.Local"/> 
        /// when <see cref="DocumentChange.Local"/> does not exist
        /// </summary>
        protected override void AcceptedLocalLocalNonExistant()
        {
            // When the note does not exist locally, keeping the local side persists the remote
            // note with Deleted status.
            OnBaseDataContext.Current.Persist(Remote.Item, RecordStatus.Deleted);
            OnBaseDataContext.Current.SubmitChanges();
        }


        /// <summary>
        /// Applies the action when the user accepts <see cref="DocumentChange.Local"/> 
        /// </summary>
        protected override void AcceptedLocal()
        {
            OnBaseDataContext.Current.PersistUnchanged(Accepted.CreateUpdateEvent(RecordStatus.Modified));
            OnBaseDataContext.Current.SubmitChanges();
        }

        /// <summary>
        /// Applies the action when the user accepts <see cref="DocumentChange.Local"/> 
        /// when <see cref="DocumentChange.Remote"/> has <see cref="DocumentChange{T}.Modifed"/>
        /// </summary>
        protected override void AcceptedModifed()
        {
            OnBaseDataContext.Current.RefreshContext();
            // The accepted note takes the local note's ID so the existing row is updated instead
            // of a second note being added.
            Accepted.LocalID = Local.Item.LocalID;
            OnBaseDataContext.Current.Persist(Accepted, RecordStatus.Modified);
            OnBaseDataContext.Current.SubmitChanges();
        }
        #endregion Accepted Actions

        /// <summary>
        /// Compares the two <paramref name="item"/> so see if there are any differences
        /// </summary>
        protected override bool Compare(NoteDataObject item, NoteDataObject otherItem)
        {
            return ComparisonUtility.Compare(item, otherItem);
        }
    }

}

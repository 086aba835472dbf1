/*
 * Holds the result of comparing one document page. Accepted starts as the remote page object and
 * AcceptedStatus as SameAsRemote, and GetAcceptedStatus returns whatever AcceptedStatus is set to.
 * Accepting the remote side replaces the local signature instances with the remote ones, persists
 * the remote page, then deletes the document's page and signature update events. Accepting the
 * local side keeps the local page but takes the version number and revision from the remote
 * document. A remote new page follows the remote-modified path, and AcceptedModifed follows
 * AcceptedLocal.
 */
using System.Collections.Generic;
using System.Linq;

using Meldanix.Common.Core.Keywords;
using Meldanix.Disconnected.Core.Data.Obsolete;
using Meldanix.Disconnected.Core.DataContexts;
using Meldanix.Disconnected.Core.Signature;
using System;

namespace Meldanix.Disconnected.Core.Sync.Conflict
{
    /// <summary>
    /// A <see cref="DocumentChange"/> specific to <see cref="DocumentPageDataObject"/>
    /// </summary>
    public class DocumentPageChange : DocumentChange<DocumentPageDataObject>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public DocumentPageChange(ItemStatusContainer<DocumentPageDataObject> local, ItemStatusContainer<DocumentPageDataObject> remote, ChangeStatus status, List<KeywordRecord> remoteKeywords, List<SignatureInstanceDataObject> remoteSignatures)
            : base(local, remote, status, ItemType.DocumentPage)
        {
            // Accepted is the same object as Remote.Item, so changes to one are seen through the
            // other.
            this.Accepted = this.Remote.Item;
            this.RemoteKeywordRecords = remoteKeywords;
            this.AcceptedStatus = AcceptedItemStatus.SameAsRemote;
            this.RemoteSignatures = remoteSignatures;
        }

        public List<SignatureInstanceDataObject> RemoteSignatures { get; private set; }
        public List<KeywordRecord> RemoteKeywordRecords { get; private set; }
        /// <summary>
        /// Settable so the accepted side can be switched from outside.
        /// </summary>
        public AcceptedItemStatus AcceptedStatus { get; set; }

        protected override AcceptedItemStatus GetAcceptedStatus()
        {
            return AcceptedStatus;
        }

        #region Accepted Actions

        protected override void AcceptedLocal()
        {
            OnBaseDataContext.Current.RefreshContext();
            // The remote version number is copied and the local document persisted before the page
            // takes its revision id.
            this.Local.Document.VersionNum = this.Remote.Document.VersionNum;
            OnBaseDataContext.Current.PersistUnchanged(this.Local.Document);
            // The revision is read from the document named by the accepted page's DocumentID, then
            // the local page is saved as modified.
            this.Local.Item.RevisionID = OnBaseDataContext.Current.FromID<DocumentDataObject>(this.Accepted.DocumentID).CurrentRevisionID;
            OnBaseDataContext.Current.Persist(this.Local.Item, RecordStatus.Modified);
            OnBaseDataContext.Current.SubmitChanges();
        }

        protected override void AcceptedRemoteRemoteModified()
        {
            OnBaseDataContext.Current.RefreshContext();
            // Local signatures are removed, with their own submit, before the remote ones are
            // stored. Otherwise both sets would exist for the same revision.
            DeleteLocalSignatureInstances();
            this.RemoteSignatures.Action(s => OnBaseDataContext.Current.PersistUnchanged(s));
            OnBaseDataContext.Current.PersistUnchanged(this.Remote.Item);
            OnBaseDataContext.Current.SubmitChanges();
            // Update events are removed only after the page and signatures are submitted.
            OnBaseDataContext.Current.DeleteAll(this.QueryUpdateEventTable());
            OnBaseDataContext.Current.SubmitChanges();
        }

        private void DeleteLocalSignatureInstances()
        {
            // Picks the local document's signatures on its current revision and current rendition.
            foreach (var signature in OnBaseDataContext.Current.SignatureInstances.Where(signatures => signatures.SignedDocumentID == this.Local.Document.DocumentID)
                                                                                                  .Where(signatures => signatures.docrevnum == this.Local.Document.CurrentRevisionID)
                                                                                                  .Where(signatures => signatures.filetypenum == this.Local.Document.CurrentRenditionID))
            {
                if (signature.RemoteID == 0)
                {
                    SyncUtility.CompletelyDeleteDocument(OnBaseDataContext.Current.FromID<DocumentDataObject>(signature.SignatureImageDocumentID)); //delete the signature image document since we are not syncing those down. This will be cleaned up on the documents next sync up.
                }
                OnBaseDataContext.Current.DeleteUnchanged(signature);
            }
            OnBaseDataContext.Current.SubmitChanges();
        }

        protected override void AcceptedRemoteRemoteDeleted()
        {
            OnBaseDataContext.Current.RefreshContext();
            // Deletes the local page first. Its update events are removed in a second submit.
            OnBaseDataContext.Current.DeleteUnchanged(Local.Item);
            OnBaseDataContext.Current.SubmitChanges();

            OnBaseDataContext.Current.DeleteAll(this.QueryUpdateEventTable());
            OnBaseDataContext.Current.SubmitChanges();
        }

        protected override void AcceptedRemoteRemoteNew()
        {
            // A remote new page is stored the same way as a remote modified one.
            AcceptedRemoteRemoteModified();
        }

        protected override void AcceptedModifed()
        {
            // Keeping local after both sides were modified is treated as a plain local accept.
            AcceptedLocal();
        }

        /// <summary>
        /// Compares the two <paramref name="item"/> so see if there are any differences
        /// </summary>
        protected override bool Compare(DocumentPageDataObject item, DocumentPageDataObject otherItem)
        {
            return ComparisonUtility.Compare(item, otherItem);
        }

        private IEnumerable<UpdateEvent> QueryUpdateEventTable()
        {
            // Uses the local page number, or the remote one when there is no local page.
            var ItemPage = this.Local.Item != null ?
                  this.Local.Item.Page.ToString() :
                  this.Remote.Item.Page.ToString();
            var encryptedPage = EncryptionManager.Instance.Encrypt(ItemPage);

            // Matches by document LocalID and event type only, so every page-modified, page-added
            // and signed event of the document is returned.
            return OnBaseDataContext.Current.UpdateEvents.Where(ue =>
                                                   ue.DocumentId == this.Local.Document.LocalID &&
                                                   (ue.EventType == UpdateEventType.ModifiedDocumentPage ||
                                                   ue.EventType == UpdateEventType.AddedDocumentPage ||
                                                   ue.EventType == UpdateEventType.SignedDocument));
        }
        #endregion Accepted Actions
    }
}

using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using Meldanix.Logging;
using Meldanix.Core.DICOM;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Core.MedicalRecords.MedicalDocumentAttachment;
using Meldanix.Common;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// Document Listener
    /// </summary>
    /// <nav>products,medical_records,med_rec_session,med_rec_event_listener</nav>
    public class DocumentListener : IDocumentListener
    {
        #region IDocumentEventListener Implementation

        /// <summary>
        /// Get the delegate that will handle events fired for the registered event flags and document types
        /// </summary>
        /// <remarks>
        /// The signature for the delegate that is returned is:
        ///     void DocumentEventHandler(Session session, IDocument document, DocumentEventType eventType, DocumentEventFlags flags, object eventData)
        /// </remarks>
        /// <returns>A delegate that is used to process the fired events</returns>
        public DocumentEventHandler GetDocumentEventHandler()
        {
            return DocumentEventHandler;
        }

        #endregion

        #region Event Handler

        /// <summary>
        /// Document event handler
        /// </summary>
        public static void DocumentEventHandler(Session session, Document document, EventManager.DocumentEventType eventType, EventManager.DocumentEventFlags flags, EventManager.DocumentEventProperties properties)
        {
            // if were doing document storage operations - don't handle anything
            if (properties != null && properties.StoreDocumentOptions.HasFlag(StorageOptions.IsNativeStorageOperation))
            {
                return;
            }

            // Any failure is logged and swallowed so a records error never stops the document
            // operation that raised the event.
            try
            {
                switch (eventType)
                {
                    case EventManager.DocumentEventType.Change:
                        OnChange(session, document, flags, properties);
                        break;
                    case EventManager.DocumentEventType.Commit:
                        OnCommit(session, document, properties);
                        break;
                    case EventManager.DocumentEventType.Create:
                        OnArchive(session, document);
                        break;
                    case EventManager.DocumentEventType.Import:
                        OnArchive(session, document);
                        break;
                    case EventManager.DocumentEventType.Purge:
                        // Purge also runs the full delete cleanup; the purge step runs first while
                        // the document ID is still referenced by the event log.
                        OnPurge(session, document);
                        OnDelete(session, document);
                        break;
                    case EventManager.DocumentEventType.Delete:
                        OnDelete(session, document);
                        break;
                }
            }
            // will keep the exception from propogating outside of our code
            catch (Exception e)
            {
                ErrorViewerWriter.Write(e);
            }
        }

        #endregion

        #region OnArchive, OnPurge, OnDelete, OnChange

        /// <summary>
        /// on archive a document.
        /// </summary>
        private static void OnArchive(Session session, Document document)
        {
            DocumentAttachment da = new DocumentAttachment(session);
            da.AttachExistingDocument(document);
        }

        /// <summary>
        /// on purge a document.
        /// </summary>
        private static void OnPurge(Session session, Document document)
        {
            updateEventLogPurgeStatus(session, document);

            ExternalDocumentIdentifierItem.OnDocumentPurge(session, document.ID);
        }

        /// <summary>
        /// Update the document's event log entry
        /// </summary>
        /// <param name="session">The session</param>
        /// <param name="document">Document to delete event log entry for</param>
        private static void updateEventLogPurgeStatus(Session session, Document document)
        {
            // The event log update needs a real document with a positive ID.
            Guard.VerifyArgumentNotNull(document, "document");
            Guard.VerifyArgumentGreaterThanZero(document.ID, "document ID");

            var da = new HL7EventLogDataAccess(session);
            da.UpdateEventLogPurgeStatus(document.ID);
        }

        /// <summary>
        /// on delete document.
        /// </summary>
        private static void OnDelete(Session session, Document document)
        {
            // Form sets are completed and cleared before the document is detached, while the
            // document is still linked to them.
            updateHealthcareFormManager(session, document);

            DocumentAttachment da = new DocumentAttachment(session);
            da.UnAttachDocument(document);

            DeleteDocument(session, document);
        }

        /// <summary>
        /// Updates Healthcare Form Manager before deleting the document.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="document">The document.</param>
        private static void updateHealthcareFormManager(Session session, Document document)
        {
            HealthcareFormManager.FormSetDataAccess fsDA = new HealthcareFormManager.FormSetDataAccess(session.DataSourceName);
            fsDA.CompletePendingAndInProgressFormSetsForLastDocument(document.ID);
            fsDA.RemoveDocumentFromAllFormSets(document.ID);
        }

        /// <summary>
        /// Delete the non-tabs from a document when it is deleted
        /// </summary>
        /// <param name="session">session</param>
        /// <param name="document">Document</param>
        private static void DeleteDocument(Session session, Document document)
        {
            // All the cleanup below is keyed on the document ID, so a zero or negative ID is
            // rejected before anything is removed.
            if (document.ID <= 0)
            {
                throw new ArgumentOutOfRangeException("document", "The Document ID must be greater than zero.");
            }

            var notes = Note.GetNotes(document,false);
            foreach (Note note in notes)
            {
                // Only records-owned notes are removed; other notes on the document are left
                // alone.
                if (IsMedicalRecordsNoteType(note))
                {
                    document.RemoveNote(note);
                }
            }

            CorrectionTaskList tasks = CorrectionTask.GetCorrectionTasksByDocID(session, document.ID);
            foreach (CorrectionTask task in tasks)
            {
                task.Delete();
            }

            // Delete VNA item if present
            VendorNeutralArchiveItem.Delete(session.DataSourceName, document.ID);
            
            // Delete any cc's for this doc
            CarbonCopyPhysician.Delete(session, document.ID);

            // delete any staged deficiencies for this document
            StagedDocumentDeficiency.DeleteDeficiencies(session, document.ID);

            //Delete Cases x Document Records
            CaseXItemData.RemoveDocumentFromCases(session.DataSourceName, document.ID);

            ConfidentialityCodeXDocument.RemoveAllConfidentialityCodesFromDocument(session.DataSourceName, document.ID);

            DocumentAttachmentLockItem.DeleteDocument(session, document.ID);
        }

        /// <summary>
        /// on change document.
        /// </summary>
        private static void OnChange(Session session, Document document, EventManager.DocumentEventFlags flags, EventManager.DocumentEventProperties properties)
        {
            // The flags are checked in order and only the first match runs; a note delete takes
            // priority over a note update or a reattach.
            if (FlagUtility.IsFlagSet(flags, EventManager.DocumentEventFlags.DeleteNote))
            {
                OnDeleteNote(session, properties);
            }
            else if (FlagUtility.IsFlagSet(flags, EventManager.DocumentEventFlags.UpdateNote))
            {
                OnUpdateNote(session, properties);
            }
            else if (FlagUtility.IsFlagSet(flags, EventManager.DocumentEventFlags.ReplaceNoteText)
                || FlagUtility.IsFlagSet(flags, EventManager.DocumentEventFlags.Keyword)
                || FlagUtility.IsFlagSet(flags, EventManager.DocumentEventFlags.DocType))
            {
                DocumentAttachment da = new DocumentAttachment(session);
                var attachDocResult = da.AttachExistingDocument(document, properties);

                // When the reattach leaves the document unattached, the HIM view update is
                // skipped.
                if (!attachDocResult.WasDocumentAttached)
                {
                    return;
                }
            }

            OnUpdate(session, document);
        }

        /// <summary>
        /// runs all updates to medrecs tables when a note is being deleted
        /// </summary>
        /// <param name="session">session</param>
        /// <param name="properties">Document Event Properties</param>
        private static void OnDeleteNote(Session session, EventManager.DocumentEventProperties properties)
        {
            Note n = properties.Note;

            // only run when note being deleted is one of these types
            if (IsMedicalRecordsNoteType(n))
            {
                DocumentDeficiency.OnDeleteNote(session, n.ID);
                BurnError.DeleteByNoteNum(session, n.ID);
                StagedDocumentDeficiency.DeleteDeficienciesByNoteNum(session, n.ID);
            }
        }

        /// <summary>
        /// Runs all updates to medrecs tables when a note is updated
        /// </summary>
        /// <param name="session">session</param>
        /// <param name="properties">Document Event Properties</param>
        private static void OnUpdateNote(Session session, EventManager.DocumentEventProperties properties)
        {
            Note n = properties.Note;

            // only run when note being updated is one of these types
            if (IsMedicalRecordsNoteType(n))
            {
                DocumentDeficiency.OnUpdateNote(session, n);
                StagedDocumentDeficiency.OnUpdateNote(session, n); 
                BurnError.OnUpdateNote(session, n);
            }
        }

        /// <summary>
        /// On commit fires when Save or Append buttons are pressed in Document Retrieval
        /// </summary>
        /// <param name="session">session</param>
        /// <param name="document">document</param>
        /// <param name="properties">Document Event Properties</param>
        private static void OnCommit(Session session, Document document, EventManager.DocumentEventProperties properties)
        {
            DocumentAttachment da = new DocumentAttachment(session);
            var attachDocResult = da.AttachExistingDocument(document, properties);

            if (attachDocResult.WasDocumentAttached)
            {
                OnUpdate(session, document);
            }
        }

        /// <summary>
        /// Document update handler.
        /// Updates HIM views for mobile for any changes to docs.
        /// </summary>
        private static void OnUpdate(Session session, Document document)
        {
            try
            {
                // Failures here are logged apart from the outer handler so the view refresh cannot
                // undo the work done before it.
                ChartXItemData chartDocument =
                    ChartXItemData.GetChartXItemDataForDocument(session, document.ID);

                if (chartDocument?.Document != null)
                {
                    chartDocument.Document.MarkDocumentViewEntriesModified();
                }
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex);
            }
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// Determines if a note is one of the note types required to make updates to medrecs tables.
        /// </summary>
        /// <param name="note">note</param>
        /// <returns>True if the note is one of the note types used in medrec, otherwise false.</returns>
        private static bool IsMedicalRecordsNoteType(Note note)
        {
            NoteTypeFlavor noteFlavor = note.NoteType.NoteFlavor;

            // Any flavor not listed counts as outside medical records, so its notes never touch
            // the records tables.
            switch (noteFlavor)
            {
                case NoteTypeFlavor.ControlRemark:
                case NoteTypeFlavor.MedicalRecordsDeficiency:
                case NoteTypeFlavor.MedicalRecordsNote:
                case NoteTypeFlavor.MedicalRecordsNoteText:
                case NoteTypeFlavor.MedicalRecordsQuery:
                case NoteTypeFlavor.MedicalRecordsQueryText:
                case NoteTypeFlavor.MedicalRecordsStagedDeficiency:
                case NoteTypeFlavor.MsrToMss:
                case NoteTypeFlavor.MssToMss:
                case NoteTypeFlavor.MssToMsr:
                case NoteTypeFlavor.SystemData:
                    return true;
            }

            return false;
        }

        #endregion
    }
}

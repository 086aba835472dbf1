/*
 * Abstract transaction-log items for documents, folders and notes, all derived from
 * TransactionLogAuditEntry. Each OnBeforeSave checks that its required object was assigned and
 * copies that object's IDs into the num and itemnum columns. It then picks the message text, using
 * CustomMessage when non-empty and the derived FormatMessage otherwise, and calls the base
 * preparation. Undoable indexing items can log a follow-up undo entry that reuses the original's
 * document, session and message.
 */
using System;

using Meldanix.Common;
using Meldanix.Configuration;
using Meldanix.Types;

using System.Text;
using Meldanix.Localization;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.Audit
{
    #region Tx Log Items

    #region Document
    public abstract class StandardDocumentLogItem : TransactionLogAuditEntry
    {
        #region Private variables
        protected Document _document;
        /// <summary>
        /// Nullable so that an explicit RevisionID can be told apart from one taken from the
        /// document at save time.
        /// </summary>
        protected long? _revisionID;
        #endregion

        #region Accessors
        public Document Document
        {
            get { return _document; }
            set { _document = value; }
        }
        public long RevisionID
        {
            set { _revisionID = value; }
        }
        #endregion

        #region NonpublicMethods
        // used for custom case of undoing indexing operation
        protected void CallOnBerforeSave()
        {
            // Skips this class's own checks and column writes and goes straight to
            // TransactionLogAuditEntry's preparation.
            base.OnBeforeSave();
        }
        #endregion
        #region AuditEntry Overrides
        protected override void OnBeforeSave()
        {
            Guard.VerifyArgumentNotNull(_document, "Document not set on Logging object.");

            DataObject.num = _document.ID;
            DataObject.itemnum = _document.ID;

            // With no RevisionID given, the document's latest revision is written and also cached
            // in _revisionID, so a later save of the same item reuses that revision instead of
            // reading it again.
            if (_revisionID.HasValue)
            {
                DataObject.docrevnum = (long)_revisionID;
            }
            else
            {
                _revisionID = (DataObject.docrevnum = _document.LatestRevisionID);
            }

            // An empty CustomMessage means the derived class's FormatMessage text is stored; any
            // other value is stored as it is.
            if (this.CustomMessage.Length == 0)
            {
                DataObject.tmessage = FormatMessage();
            }
            else
            {
                DataObject.tmessage = CustomMessage;
            }

            base.OnBeforeSave();
        }

        protected abstract string FormatMessage();
        #endregion
    }

    public abstract class UndoableIndexingActionDocumentLogItem : StandardDocumentLogItem
    {
        public Document ActualDocument
        {
            get { return _document; }
        }

        /// <summary>
        /// Creates and saves a separate undo entry at once; this item itself is not saved again.
        /// </summary>
        public void LogUndo()
        {
            new UndoIndexingActionDocumentLogItem(this).Save();
        }

        private sealed class UndoIndexingActionDocumentLogItem : StandardDocumentLogItem
        {
            public UndoIndexingActionDocumentLogItem(UndoableIndexingActionDocumentLogItem original)
            {
                this.Session = original.Session;
                this.Document = original._document;
                this.OriginalMessage = original.FormatMessage();
                // Links the undo entry to the original through the transactionnum held in the
                // original's data object at the moment LogUndo is called.
                this.ExtraInfo1 = original.DataObject.transactionnum;
            }
            private string OriginalMessage { get; set; }

            /// <summary>
            /// The getter-only override means this entry always logs DocModUndoIndexingAction.
            /// </summary>
            public override TransactionLogEvent LogAction
            {
                get { return TransactionLogEvent.DocModUndoIndexingAction; }
            }

            /// <summary>
            /// The message is the localized STR_RC_UNDO text, then " : ", then the original item's
            /// formatted message.
            /// </summary>
            protected override string FormatMessage()
            {
                return
                    String.Format("{0} : {1}", Meldanix.Localization.Strings.GetString("STR_RC_UNDO"),
                                  this.OriginalMessage);
            }

        }
    }
    #endregion

    #region Folder

    public abstract class StandardFolderLogItem : TransactionLogAuditEntry
    {
        #region privateMembers
        protected Folder _folder;
        #endregion

        public Folder Folder { set { _folder = value; } }

        protected abstract string FormatMessage();

        #region AuditEntry Overrides
        protected override void OnBeforeSave()
        {
            Guard.VerifyArgumentNotNull(_folder, "Folder not set on Logging object.");
            // Only zero columns are filled, so a num or itemnum already set on the data object
            // keeps its value.
            if (DataObject.num == 0)
            {
                DataObject.num = _folder.ID;
            }
            if (DataObject.itemnum == 0)
            {
                DataObject.itemnum = _folder.ID;
            }
            if (CustomMessage.Length == 0)
            {
                DataObject.tmessage = FormatMessage();
            }
            else
            {
                DataObject.tmessage = CustomMessage;
            }

            base.OnBeforeSave();
        }
        #endregion
    }

    #endregion

    #region Note
    public abstract class StandardNoteLogItem : TransactionLogAuditEntry
    {
        #region privateMembers
        protected Document _document;
        protected Note _note;
        #endregion
        #region Accessors
        public Document Document { set { _document = value; } }
        public Note Note { set { _note = value; } }
        #endregion

        #region AuditEntry Overrides
        protected override void OnBeforeSave()
        {
            // verify that our data is set properly
            Guard.VerifyArgumentNotNull(_document, "Document not set on Logging object.");

            // the extra info's are only set through a call made by LogOpen where we don't need the notenum and notetypenum
            // anymore (see where it is set to 0 in LogOpen)
            if (ExtraInfo1 == 0 && ExtraInfo2 == 0)
            {
                Guard.VerifyArgumentNotNull(_note, "Note not set on Logging object.");
            }

            DataObject.num = _document.ID;
            DataObject.itemnum = _document.ID;

            // Unlike StandardDocumentLogItem, this always uses the latest revision; there is no
            // explicit revision setting.
            DataObject.docrevnum = _document.LatestRevisionID;

            // only save the data into the extra info's if we really need it
            if (_note != null)
            {
                // A note, when assigned, overwrites both extra values with its ID and its note
                // type ID, even if they were set before.
                ExtraInfo1 = _note.ID;
                ExtraInfo2 = _note.NoteType.ID;
            }

            if (CustomMessage.Length == 0)
            {
                DataObject.tmessage = FormatMessage();
            }
            else
            {
                DataObject.tmessage = CustomMessage;
            }

            base.OnBeforeSave();

        }

        protected abstract string FormatMessage();
        #endregion
    }
    #endregion

    #endregion
}

/*
 * Abstract document-tracking log item families layered on DocTrackLogAuditEntry. Each subclass
 * takes domain objects through setters that copy their IDs at once into the folder, document-type
 * or extra-info slots. In OnBeforeSave it checks that the required objects were assigned before
 * deferring to StandardDocTrackLogItem. That base writes the folder number and the derived class's
 * formatted message, then hands over to DocTrackLogAuditEntry, which stores the event and the
 * non-zero IDs.
 */
using System;

namespace Meldanix.Core.Audit
{
    public abstract class StandardDocTrackLogItem : DocTrackLogAuditEntry
    {
        /// <summary>
        /// Shared with subclasses so setters such as Folder can fill it directly; if left at zero
        /// it is still written to foldernum.
        /// </summary>
        protected long _folderID;

        protected abstract string FormatMessage();

        public long FolderID
        {
            protected get { return _folderID; }
            set { _folderID = value; }
        }

        protected override void OnBeforeSave()
        {
            // Each subclass here calls its base last, so FormatMessage is reached only after that
            // subclass's null checks have run.
            DataObject.foldernum = _folderID;
            DataObject.messagetext = FormatMessage();
            base.OnBeforeSave();
        }
    }

    public abstract class FolderDocTrackLogItem : StandardDocTrackLogItem
    {
        private Folder _folder;

        public Folder Folder
        {
            get { return _folder; }
            // The ID is read as soon as the folder is assigned, so a null folder fails here; the
            // check in OnBeforeSave covers a folder that was never assigned.
            set
            {
                _folder = value;
                _folderID = _folder.ID;
            }
        }

        protected override void OnBeforeSave()
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull(_folder, "Folder not set on Logging object.");
            base.OnBeforeSave();
        }
    }

    public abstract class ExceptionDocTrackLogItem : StandardDocTrackLogItem
    {
        private Document _document;
        private long _exceptionCode;

        internal Document Document
        {
            get { return _document; }
            // The document ID goes to ExtraInfo1 and its document type to DocTypeID, which the
            // base later writes to extrainfo1 and itemtypenum if non-zero.
            set
            {
                _document = value;
                ExtraInfo1 = _document.ID;
                DocTypeID = _document.DocumentTypeID;
            }
        }
        /// <summary>
        /// Write-only: the child folder ID is kept as ExtraInfo2, not in foldernum.
        /// </summary>
        internal long ChildFolderID
        {
            set { ExtraInfo2 = value; }
        }
        internal long ExceptionCode
        {
            get { return _exceptionCode; }
            set { _exceptionCode = value; }
        }

        protected override void OnBeforeSave()
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull(_document, "Document not set on Logging object.");
            base.OnBeforeSave();
        }
    }

    public abstract class ExclusionDocTrackLogItem : StandardDocTrackLogItem
    {
        private Document _document;

        internal Document Document
        {
            get { return _document; }
            set
            {
                _document = value;
                ExtraInfo1 = _document.ID;
                DocTypeID = _document.DocumentTypeID;
            }
        }
        internal long ChildFolderID
        {
            set { ExtraInfo2 = value; }
        }

        protected override void OnBeforeSave()
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull(_document, "Document not set on Logging object.");
            base.OnBeforeSave();
        }
    }

    public abstract class OverrideDocTrackLogItem : StandardDocTrackLogItem
    {
        private Folder _childFolder;
        private DocumentType _docType;

        /// <summary>
        /// The child folder ID is stored as ExtraInfo2, while FolderID, if set, still fills
        /// foldernum; the document type ID goes to DocTypeID.
        /// </summary>
        public Folder ChildFolder
        {
            get { return _childFolder; }
            set
            {
                _childFolder = value;
                ExtraInfo2 = _childFolder.ID;
            }
        }
        public DocumentType DocType
        {
            get { return _docType; }
            set
            {
                _docType = value;
                DocTypeID = _docType.ID;
            }
        }

        /// <summary>
        /// Both the child folder and the document type must be assigned, and both are checked
        /// before any message is formatted.
        /// </summary>
        protected override void OnBeforeSave()
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull(_childFolder, "Folder not set on Logging object.");
            Meldanix.Common.Guard.VerifyArgumentNotNull(_docType, "Document Type not set on Logging object.");
            base.OnBeforeSave();
        }
    }

    public abstract class DocumentNotificationDocTrackLogItem : StandardDocTrackLogItem
    {
        private Folder _childFolder;
        private DocumentType _docType;

        public Folder ChildFolder
        {
            get { return _childFolder; }
            set
            {
                _childFolder = value;
                ExtraInfo2 = _childFolder.ID;
            }
        }
        public DocumentType DocType
        {
            get { return _docType; }
            set
            {
                _docType = value;
                DocTypeID = _docType.ID;
            }
        }

        /// <summary>
        /// Unlike the document-based items, this takes only the ID, into ExtraInfo1, with no
        /// Document object or null check.
        /// </summary>
        internal long DocumentID
        {
            set { ExtraInfo1 = value; }
        }

        protected override void OnBeforeSave()
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull(_childFolder, "Folder not set on Logging object.");
            Meldanix.Common.Guard.VerifyArgumentNotNull(_docType, "Document Type not set on Logging object.");
            base.OnBeforeSave();
        }
    }
}

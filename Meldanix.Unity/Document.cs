using System;
using System.Collections.Generic;
using Meldanix.Unity.Services;

namespace Meldanix.Unity
{
    /// <summary>
    /// An archived document in Unity.
    /// </summary>
    public sealed class Document : UnityObject, IIndexed, IIndexedByID, IIndexedByName, IKeywordContainer
    {
        /// <summary>
        /// The nullable fields below are loaded lazily. Null means "not loaded yet", and the
        /// getters then call LoadMetaData.
        /// </summary>
        private long? _createdByUserID;
        private DateTime? _dateStored;
        private DateTime? _documentDate;
        private bool _isPurged;
        private KeywordRecordList _keywordRecords;
        private long? _latestAllowedRevisionID;
        private bool _loadMetaDataComplete;
        private long? _maximumRevisionID;
        private NoteList _notes;
        private bool _recordsInitialized;
        private RevisionList _revisions;
        private DocumentStatus? _status;
        private VersionList _versions;

        /// <summary>
        /// Allow versioning status.
        /// </summary>
        internal bool AllowVersioning { get; set; }

        /// <summary>
        /// The date and time this document was added to Unity.
        /// </summary>
        public DateTime DateStored
        {
            get
            {
                if (!_dateStored.HasValue)
                {
                    LoadMetaData();
                }

                // If metadata has already been marked complete but this field was never set,
                // .Value throws InvalidOperationException, because LoadMetaData returns without
                // refetching.
                return _dateStored.Value;
            }
            internal set { _dateStored = value; }
        }

        internal long CreatedByUserID
        {
            get
            {
                // This does not trigger a load, so it reads 0 until the creator id has been set or
                // loaded.
                return _createdByUserID.GetValueOrDefault();
            }
            set { _createdByUserID = value; }
        }

        internal long DocumentTypeID { get; set; }

        internal long MaximumRevisionID
        {
            get
            {
                if (!_maximumRevisionID.HasValue)
                {
                    LoadMetaData();
                }

                // MaximumRevisionID and the other GetValueOrDefault getters return 0 instead of
                // throwing when the value stays unset.
                return _maximumRevisionID.GetValueOrDefault();
            }
            set { _maximumRevisionID = value; }
        }

        /// <summary>
        /// The user who added this document to Unity.
        /// </summary>
        public User CreatedBy
        {
            get
            {
                if (_isPurged)
                {
                    throw Exceptions.DocumentPurged();
                }

                if (!_createdByUserID.HasValue)
                {
                    LoadMetaData();
                }

                // Passes true for allowDeleted, so a creator who has since been deleted still
                // resolves.
                return Application.Core.GetUser(_createdByUserID.GetValueOrDefault(), true);
            }
        }

        /// <summary>
        /// The FileType of the latest revision.
        /// </summary>
        public FileType DefaultFileType
        {
            get
            {
                if (_isPurged)
                {
                    throw Exceptions.DocumentPurged();
                }

                return DocumentType.DefaultFileType;
            }
        }

        /// <summary>
        /// The default rendition of the most recent revision.
        /// </summary>
        public Rendition DefaultRenditionOfLatestRevision
        {
            get
            {
                if (_isPurged)
                {
                    throw Exceptions.DocumentPurged();
                }

                // LatestRevision is evaluated twice here, and each time it searches Revisions.
                return LatestRevision == null ? null : LatestRevision.DefaultRendition;
            }
        }

        /// <summary>
        /// The document date, which is assigned as a user-defined keyword.
        /// </summary>
        public DateTime DocumentDate
        {
            get
            {
                if (!_documentDate.HasValue)
                {
                    LoadMetaData();
                }

                return _documentDate.Value;
            }
            internal set { _documentDate = value; }
        }

        /// <summary>
        /// The document type.
        /// </summary>
        public DocumentType DocumentType
        {
            get
            {
                if (_isPurged)
                {
                    throw Exceptions.DocumentPurged();
                }

                // Uses the internal global list, not the user-filtered one.
                return Application.Core.GlobalDocumentTypes.Find(DocumentTypeID);
            }
        }

        /// <summary>
        /// Gets the current EForm, if any, for the latest <see cref="Revision" /> of this <see cref="Document" />.
        /// The EForm will only be applicable if the <see cref="Document" />'s default <see cref="Rendition" /> renders is an EForm.
        /// If the Rendition does not render an EForm, this property will simply return null.
        /// </summary>
        public EForm EForm
        {
            get
            {
                if (_isPurged)
                {
                    throw Exceptions.DocumentPurged();
                }

                return DefaultRenditionOfLatestRevision == null ? null : DefaultRenditionOfLatestRevision.EForm;
            }
        }

        /// <summary>
        /// The Imaging object if the Document is an Image.
        /// </summary>
        public Imaging Imaging
        {
            get
            {
                if (_isPurged)
                {
                    throw Exceptions.DocumentPurged();
                }

                return DefaultRenditionOfLatestRevision == null ? null : DefaultRenditionOfLatestRevision.Imaging;
            }
        }

        /// <value>
        /// The latest allowed revision ID.
        /// </value>
        /// <remarks>
        /// ID used internally for data integrity.
        /// </remarks>
        public long LatestAllowedRevisionID
        {
            get
            {
                if (!_latestAllowedRevisionID.HasValue)
                {
                    LoadMetaData();
                }

                return _latestAllowedRevisionID.GetValueOrDefault();
            }
            internal set { _latestAllowedRevisionID = value; }
        }

        /// <summary>
        /// The latest revision of this document that this user has rights to view.
        /// </summary>
        public Revision LatestRevision
        {
            get
            {
                if (_isPurged)
                {
                    throw Exceptions.DocumentPurged();
                }

                // get latest revision from collection or by accessing latest revision id.
                return Revisions.Find(LatestAllowedRevisionID);
            }
        }

        /// <summary>
        /// The collection of Notes placed on this Document.
        /// </summary>
        public NoteList Notes
        {
            get
            {
                if (_isPurged)
                {
                    throw Exceptions.DocumentPurged();
                }

                if (_notes == null)
                {
                    var noteAccess = Application.CoreContext.NoteServiceAccess;
                    _notes = noteAccess.GetNotes(ID);
                    // Back-links each note to this document once, when the notes are first loaded.
                    foreach (var note in _notes)
                    {
                        note.Document = this;
                    }
                }

                return _notes;
            }
            internal set { _notes = value; }
        }

        /// <summary>
        /// The revisions of this document that can be viewed by this user.
        /// </summary>
        public RevisionList Revisions
        {
            get
            {
                if (_isPurged)
                {
                    throw Exceptions.DocumentPurged();
                }

                if (_revisions == null)
                {
                    // A single call fills both _revisions and _versions through the out
                    // parameters.
                    GetRevisionAndVersion();
                }

                return _revisions;
            }
            internal set { _revisions = value; }
        }

        /// <summary>
        /// The document status.
        /// </summary>
        public DocumentStatus Status
        {
            get
            {
                if (!_status.HasValue)
                {
                    LoadMetaData();
                }

                return _status.GetValueOrDefault();
            }
            internal set { _status = value; }
        }

        /// <summary>
        /// The unity form if the Document is one.
        /// </summary>
        public Meldanix.Unity.UnityForm.Form UnityForm
        {
            get
            {
                if (_isPurged)
                {
                    throw Exceptions.DocumentPurged();
                }

                return DefaultRenditionOfLatestRevision == null ? null : DefaultRenditionOfLatestRevision.UnityForm;
            }
        }

        /// <summary>
        /// Gets the versions for this document that this user can see.
        /// </summary>
        /// <remarks>Versions are made up of two adjacent revisions.</remarks>
        /// <value>The versions.</value>
        public VersionList Versions
        {
            get
            {
                if (_isPurged)
                {
                    throw Exceptions.DocumentPurged();
                }

                // When versioning is off this returns null, not an empty list.
                if (!AllowVersioning)
                {
                    return null;
                }

                if (_versions == null)
                {
                    GetRevisionAndVersion();
                }

                return _versions;
            }
            internal set { _versions = value; }
        }

        /// <summary>
        /// The unique identifier of this document.
        /// </summary>
        public long ID { get; internal set; }

        /// <summary>
        /// The name of this document.
        /// </summary>
        public string Name { get; internal set; }

        /// <summary>
        /// The keyword records on this document.
        /// </summary>
        public KeywordRecordList KeywordRecords
        {
            get
            {
                if (_isPurged)
                {
                    throw Exceptions.DocumentPurged();
                }

                if (_keywordRecords == null)
                { // if values are not loaded on retrieval don't reload retrieve.  
                    // The document is fetched again with keywords loaded, and only its records are
                    // kept; that fetched document is not kept.
                    var doc = Application.Core.GetDocumentByID(ID, DocumentRetrievalOptions.LoadKeywords);

                    // if forbidden error security error assume current user cannot modify keywords.
                    if (doc == null)
                    {
                        throw new InvalidOperationException(
                            string.Format(
                                "User does not have rights to load or update keywords for document: {0}.",
                                ID));
                    }

                    // Assigns the field directly, not through the setter, so _recordsInitialized
                    // is left as it was.
                    _keywordRecords = doc.KeywordRecords;
                }

                // Each record is initialised against the DocumentType once. After the setter
                // assigns new records, the flag resets and they are initialised again.
                if (!_recordsInitialized)
                {
                    foreach (var kr in _keywordRecords)
                    {
                        kr.Initialize(DocumentType);
                    }

                    _recordsInitialized = true;
                }

                return _keywordRecords;
            }
            internal set
            {
                _keywordRecords = value;
                // Forces the next read to initialise the new records against DocumentType.
                _recordsInitialized = false;
            }
        }

        internal Document(Application application)
            : base(application)
        {
        }

        /// <summary>
        /// Creates a DocumentPropertiesModifier object used to update the metadata of the Document.
        /// </summary>
        /// <returns>DocumentPropertiesModifier object.</returns>
        /// <exception cref="System.InvalidOperationException">The document is purged.</exception>
        public DocumentPropertiesModifier CreateDocumentPropertiesModifier()
        {
            if (_isPurged)
            {
                throw Exceptions.DocumentPurged();
            }

            // Every call builds a new modifier.
            return new DocumentPropertiesModifier(Application, this);
        }

        /// <summary>
        /// Creates a keyword modifier.
        /// </summary>
        /// <returns>KeywordModifier object</returns>
        /// <exception cref="System.InvalidOperationException">The document is purged.</exception>
        public KeywordModifier CreateKeywordModifier()
        {
            if (_isPurged)
            {
                throw Exceptions.DocumentPurged();
            }

            return new KeywordModifier(Application, this);
        }

        /// <summary>
        /// Creates a NoteModifier.
        /// </summary>
        /// <returns>NoteModifier</returns>
        /// <exception cref="System.InvalidOperationException">The document is purged.</exception>
        public NoteModifier CreateNoteModifier()
        {
            if (_isPurged)
            {
                throw Exceptions.DocumentPurged();
            }

            return new NoteModifier(Application, this);
        }

        /// <summary>
        /// Crosses the reference.
        /// </summary>
        /// <param name="maxHits">The max hits.</param>
        /// <param name="page">The page.</param>
        /// <param name="xOffset">The X offset.</param>
        /// <param name="yOffset">The Y offset.</param>
        /// <returns>DocumentList</returns>
        /// <exception cref="System.InvalidOperationException">The document is purged.</exception>
        public DocumentList CrossReference(long maxHits, long page, long xOffset, long yOffset)
        {
            if (_isPurged)
            {
                throw Exceptions.DocumentPurged();
            }

            // The argument order differs from this method's parameters: the service receives page
            // before maxHits.
            return Application.CoreContext.DataProviderServiceAccess.CrossReference(ID, page, maxHits, xOffset, yOffset);
        }

        /// <summary>
        /// Gets a document batch that the document belongs to.
        /// </summary>
        /// <param name="type">Type of the batch.</param>
        /// <returns>null if the batch does not exist.</returns>
        public IBatch GetBatch(BatchType type)
        {
            if (_isPurged)
            {
                throw Exceptions.DocumentPurged();
            }

            IBatch batch = Application.CoreContext.BatchServiceAccess.GetBatch(ID, type);
            // A missing batch comes back as an object with a non-positive ID, which this method
            // turns into null. The code assumes the service never returns null itself.
            if (batch.ID <= 0)
            {
                return null;
            }

            return batch;
        }

        /// <summary>
        /// Gets the folders that contain this Document.
        /// </summary>
        /// <returns>FolderList</returns>
        /// <exception cref="System.InvalidOperationException">The document is purged.</exception>
        public FolderList GetFolders()
        {
            if (_isPurged)
            {
                throw Exceptions.DocumentPurged();
            }

            return Application.CoreContext.FolderServiceAccess.GetFoldersForDocument(ID);
        }

        /// <summary>
        /// Gets the document history.
        /// </summary>
        /// <returns>DocumentHistory</returns>
        /// <exception cref="System.InvalidOperationException">The document is purged.</exception>
        public DocumentHistory GetHistory()
        {
            if (_isPurged)
            {
                throw Exceptions.DocumentPurged();
            }

            return Application.Core.LogManagement.GetDocumentHistory(this);
        }

        /// <summary>
        /// Locks the document
        /// </summary>
        /// <returns>The document lock.</returns>
        /// <exception cref="System.InvalidOperationException">The document is purged.</exception>
        public DocumentLock LockDocument()
        {
            if (_isPurged)
            {
                throw Exceptions.DocumentPurged();
            }

            return Application.CoreContext.CoreServiceAccess.LockDocument(this);
        }

        /// <summary>
        /// Invalidates cached information and reloads all relational data on document.
        /// </summary>
        public void Refresh()
        {
            // Metadata fields such as dates and status are not reset by Refresh; only the revision
            // ids and the completion flag are.
            InvalidateKeywords();
            InvalidateNotes();
            InvalidateRevisionsAndVersions();
        }

        /// <summary>
        /// Tries the get existing lock.
        /// </summary>
        /// <param name="documentLock">The document lock.</param>
        /// <returns>Whether or not an existing lock was found and did not throw an error.</returns>
        /// <exception cref="System.InvalidOperationException">The document is purged.</exception>
        public bool TryGetExistingLock(out DocumentLock documentLock)
        {
            if (_isPurged)
            {
                throw Exceptions.DocumentPurged();
            }

            ICoreServiceAccess caller = Application.CoreContext.CoreServiceAccess;
            documentLock = caller.GetExistingLock(this);
            return documentLock != null;
        }

        /// <summary>
        /// Invalidates the keywords.
        /// </summary>
        internal void InvalidateKeywords()
        {
            // _recordsInitialized is not cleared here. Reloaded records go through the field
            // assignment in KeywordRecords, not the setter, so they are not initialised again.
            _keywordRecords = null;
        }

        /// <summary>
        /// Invalidates the notes.
        /// </summary>
        internal void InvalidateNotes()
        {
            _notes = null;
        }

        /// <summary>
        /// Invalidates the revisions and versions.
        /// </summary>
        internal void InvalidateRevisionsAndVersions()
        {
            _revisions = null;
            _versions = null;
            _latestAllowedRevisionID = null;
            _maximumRevisionID = null;
            // Clearing this flag lets the next LoadMetaData reload every field, including the
            // revision ids set to null above.
            _loadMetaDataComplete = false;
        }

        /// <summary>
        /// Loads the meta data.
        /// </summary>
        internal void LoadMetaData()
        {
            if (_isPurged)
            {
                throw Exceptions.DocumentPurged();
            }

            // Once marked complete, this method returns without calling the service. A getter
            // whose field is still null then gets no value and reads the default, or throws when
            // it uses .Value.
            if (!_loadMetaDataComplete)
            {
                DocumentMetaData docData =
                    Application.CoreContext.DocumentServiceAccess.GetDocumentMetaData(ID);

                // Goes through the internal setters; the other fields are written directly.
                DocumentDate = docData.DocDate;
                DateStored = docData.DateStored;
                _status = docData.Status;
                _createdByUserID = docData.CreatedByUserID;
                _latestAllowedRevisionID = docData.LatestAllowedRevisionId;
                _maximumRevisionID = docData.MaximumRevisionId;
            }

            // The flag is set even on the early-return path, which is harmless because it is
            // already true there.
            _loadMetaDataComplete = true;
        }

        /// <summary>
        /// Purges this document.
        /// </summary>
        internal void PurgeDocument()
        {
            // There is no way to undo this. Afterwards most members throw DocumentPurged, but ID,
            // Name, and the DocumentDate, DateStored and Status getters once loaded do not check
            // the flag.
            _isPurged = true;
        }

        private void GetRevisionAndVersion()
        {
            if (_isPurged)
            {
                throw Exceptions.DocumentPurged();
            }

            // Both collections are written by the service in a single call, so reading either one
            // also loads the other.
            Application.CoreContext.DocumentServiceAccess.GetRevisionsAndVersions(this, AllowVersioning, out _revisions,
                                                                                    out _versions);
        }
    }
}

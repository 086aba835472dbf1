using System;

using Meldanix.Types;
using Meldanix.Unity.Services;

namespace Meldanix.Unity
{
    /// <summary>
    /// A document that is pending indexing.
    /// </summary>
    public sealed class UnindexedDocument : UnityObject, IIndexed
    {
        private KeywordRecordList _keywordRecords;
        private bool _keywordRecordsInitialized;



        /// <summary>
        /// The user who created the document.
        /// </summary>
        public User CreatedBy
        {
            // Looked up on every read; no copy is kept.
            get { return Application.Core.GetUser(CreatedByUserID, true); }
        }

        /// <summary>
        /// The date that the document was created.
        /// </summary>
        public DateTime DateStored { get; internal set; }

        /// <summary>
        /// The date of the document.
        /// </summary>
        public DateTime DocumentDate { get; internal set; }

        /// <summary>
        /// The document type of the document.
        /// </summary>
        public DocumentType DocumentType
        {
            // Looked up on every read; null when the type ID matches no global document type.
            get { return Application.Core.GlobalDocumentTypes.Find(DocumentTypeID); }
        }

        /// <summary>
        /// The file type of the document.
        /// </summary>
        public FileType FileType
        {
            get { return Application.Core.FileTypes.Find(FileTypeID); }
        }

        /// <summary>
        /// All the keywordRecords set on the document.
        /// </summary>
        public KeywordRecordList KeywordRecords
        {
            get
            {
                // Don't try to load keywords if for some reason there IS no
                // document type.  We need it for the call to get keywords and
                // a document must have one.  Don't throw an exception, document
                // type is handled within some of the functions that call this but 
                // we need to make sure this doesn't crash or get held up.
                if (DocumentType == null)
                    return null;

                // Keywords are fetched from the server once, by document and batch ID, unless they
                // were already set through the internal setter.
                if (_keywordRecords == null)
                {
                    if (ScanBatch == null)
                        return null;

                    IIndexingServiceAccess indexingSA = Application.CoreContext.IndexingServiceAccess;
                    _keywordRecords = indexingSA.GetUnindexedDocumentKeywordRecords(ID, ScanBatch.ID);
                }
                // Each record is initialized against the document type only once, including
                // records supplied through the setter.
                if (!_keywordRecordsInitialized)
                {
                    foreach (KeywordRecord keywordRecord in _keywordRecords)
                    {
                        keywordRecord.Initialize(DocumentType);
                    }

                    _keywordRecordsInitialized = true;
                }

                return _keywordRecords;
            }
            // Leaves the initialized flag alone, so records set after the first read are not
            // initialized again.
            internal set { _keywordRecords = value; }
        }

        /// <summary>
        /// A scan batch that this document is a part of.
        /// </summary>
        public ScanBatch ScanBatch { get; internal set; }

        /// <summary>
        /// The status of the document.
        /// </summary>
        public DocumentStatus Status { get; internal set; }

        /// <summary>
        /// Represents the unique ID of this object.
        /// </summary>
        /// <remarks>
        /// Specifying an ID is not a guarantee that the object will be loaded.
        /// Objects are generally cached at the point of ID lookup, so requesting
        /// an object by ID will not always result in a database call.
        /// </remarks>
        public long ID { get; internal set; }

        /// <summary>
        /// A read-only member of the IIndexedByName interface.
        /// </summary>
        public string Name { get; internal set; }

        internal long CreatedByUserID { get; set; }

        internal long DocumentTypeID { get; set; }

        internal long FileTypeID { get; set; }
        


        internal UnindexedDocument(Application application)
            : base(application)
        {
        }



        /// <summary>
        /// Returns a modifier object to allow for making changes to the
        /// unindexed document. Uses the DocumentType associated with the
        /// unindexed document.
        /// </summary>
        /// <returns>
        /// The unindexed document modifier to allow for modifying the document.
        /// </returns>
        public UnindexedDocumentModifier CreateUnindexedDocumentModifier()
        {
            return new UnindexedDocumentModifier(Application, this, DocumentType);

        }
        
        /// <summary>
        /// Returns a modifier object to allow for making changes to the
        /// unindexed document.
        /// </summary>
        /// <param name="documentType">
        /// The document type to base the modifier options from.
        /// In will be assigned as the DocumentType for the unindexed document if
        /// the application is completed.
        /// In general, this should be the DocumentType of the unindexed document, but
        /// can be different if you are doing an import on another DocumentType.
        /// </param>
        /// <returns>
        /// The unindexed document modifier to allow for modifying the document.
        /// </returns>
        public UnindexedDocumentModifier CreateUnindexedDocumentModifier(DocumentType documentType)
        {
            if (documentType == null)
                throw ArgumentExceptions.ObjectNull(nameof(documentType));

            return new UnindexedDocumentModifier(Application, this, documentType);
        }

        #region Methods for in-class usage only.
        /// <summary>
        /// Loads an unindexed document from the table.
        /// </summary>
        /// <param name="app">The application object to use to get the unindexed document.</param>
        /// <param name="id">The unindexed documemnt id to load.</param>
        /// <param name="batchID">The id of the batch that document belongs to.</param>
        /// <returns>The unindexed document with the specified id and batch id if it exists (null otherwise).</returns>
        internal static UnindexedDocument FromID(Application app, long id, long batchID)
        {
            // IDs of zero or less return null without a server call.
            if (id <= 0) // ID not valid, treat as new object
                return null;

            UnindexedDocument doc = app.CoreContext.IndexingServiceAccess.GetUnindexedDocument(id, batchID);
            // The batch is attached only when the document exists, and is null if the batch is not
            // a scan batch.
            if (doc != null)
                doc.ScanBatch = app.Core.BatchManagement.GetBatchByID(batchID, BatchType.Scan) as ScanBatch;
            return doc;
        }

        /// <summary>
        /// Loads an unindexed document and it's associated ScanBatchID from the table.
        /// </summary>
        /// <param name="app">The application object to use to get the unindexed document.</param>
        /// <param name="id">The unindexed documemnt id to load.</param>
        /// <returns>The unindexed document with the specified id if it exists (null otherwise).</returns>
        internal static UnindexedDocument FromID(Application app, long id)
        {
            if (id <= 0) // ID not valid, treat as new object
                return null;

            long batchID;
            UnindexedDocument doc = app.CoreContext.IndexingServiceAccess.GetUnindexedDocumentAndBatch(id, out batchID);
            // A batch ID of -1 means no batch was found, so ScanBatch is left unset.
            if (batchID != -1)
                doc.ScanBatch = app.Core.BatchManagement.GetBatchByID(batchID, BatchType.Scan) as ScanBatch;
            return doc;
        }

        /// <summary>
        /// Loads an unindexed document, using the batch id only when one is given.
        /// </summary>
        /// <param name="app">The application object to use to get the unindexed document.</param>
        /// <param name="id">The unindexed document id to load.</param>
        /// <param name="batchID">The id of the batch that document belongs to, or 0 if not known.</param>
        /// <returns>The unindexed document with the specified id if it exists (null otherwise).</returns>
        internal static UnindexedDocument FromIDAndMaybeBatchID(Application app, long id, long batchID)
        {
            // Zero means the batch is unknown, so the batch ID is taken from the server along with
            // the document.
            if (batchID == 0)
                return FromID(app, id);

            return FromID(app, id, batchID);
        }
        #endregion
    }
}

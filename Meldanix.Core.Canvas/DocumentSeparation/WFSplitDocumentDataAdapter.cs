/*
 * Separation adapter for workflow split documents. It maps the optional parameters onto note
 * copying, workflow skipping and the target batch. It also opens a privilege override before each
 * document is stored and disposes it once that document is stored, or disposes them all on
 * failure. Through IIndexingProvider it looks up the disk group, document type, file type and
 * keywords that the split documents need.
 */
using Meldanix.Common.Core.Model.DocumentSeparation;
using System;
using System.Collections.Generic;

namespace Meldanix.Core.Canvas.DocumentSeparation
{
    public class WFSplitDocumentDataAdapter : SeparationDataAdapter, IIndexingProvider
    {
        private WFSplitDocumentOptionalParams _optionalParams;
        /// <summary>
        /// Holds one open override per document ID. New documents all use ID 0, so a second new
        /// document replaces and disposes the first one's override.
        /// </summary>
        private readonly Dictionary<long, IDisposable> _docIdToOverridePrivilege = new Dictionary<long, IDisposable>();

        public WFSplitDocumentDataAdapter(Session session, WFSplitDocumentOptionalParams optionalParams) : base(session)
        {
            _optionalParams = optionalParams;
            // With null parameters, CopyNotes becomes false, overriding the base default of true,
            // and SkipWorkflow stays false.
            CopyNotes = _optionalParams != null && _optionalParams.IfCopyNotes ? true : false;
            SkipWorkflow = _optionalParams != null && !_optionalParams.AddNewDocToWF;
        }

        /// <summary>
        /// Any existing override for the ID is disposed first, so Add never meets a duplicate key.
        /// </summary>
        private void AddOverridePrivilege(long documentId, IDisposable overridePrivilege)
        {
            ClearOverridePrivilege(documentId);
            _docIdToOverridePrivilege.Add(documentId, overridePrivilege);
        }

        private void ClearOverridePrivilege(long documentId)
        {
            IDisposable overridePrivilege;
            if (_docIdToOverridePrivilege.TryGetValue(documentId, out overridePrivilege))
            {
                _docIdToOverridePrivilege.Remove(documentId);
                overridePrivilege.Dispose();
            }
        }

        /// <summary>
        /// Disposes every open override before clearing the map.
        /// </summary>
        private void TearDownOverridePrivileges()
        {
            foreach (KeyValuePair<long, IDisposable> docIdAndOverridePrivilege in _docIdToOverridePrivilege)
                docIdAndOverridePrivilege.Value.Dispose();
            _docIdToOverridePrivilege.Clear();
        }

        /// <summary>
        /// ID 0 means a new document, which needs CreateDocWithKeys; an existing document needs
        /// UpdateIndexData.
        /// </summary>
        private IDisposable CreateOverridePrivilege(long documentId)
        {
            return documentId == 0
                ? Session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.CreateDocWithKeys)
                : Session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.UpdateIndexData);
        }

        /// <summary>
        /// The editor keeps the document's external ID, dates, ID and Windows user ID. The override
        /// is created last so that it is active while the document is stored.
        /// </summary>
        public override void OnBeforeDocumentStored(DocumentModel documentModel, PageBasedDocumentEditor documentEditor)
        {
            documentEditor.DocumentProperties.CopyNotes = this.CopyNotes;
            if (_optionalParams != null)
                documentEditor.BatchProperties.BatchID = _optionalParams.BatchID;
            documentEditor.StorageOptions = StorageOptions.PreserveExternalId | StorageOptions.PreserveDates | StorageOptions.PreserveOnBaseID | StorageOptions.PreserveOnBaseWindowsUserID; //GSDK-570
            var documentId = documentModel.DocumentId;
            AddOverridePrivilege(documentId, CreateOverridePrivilege(documentId));
        }

        /// <summary>
        /// Ends the override opened in OnBeforeDocumentStored for this document.
        /// </summary>
        public override void OnDocumentStored(DocumentModel documentModel, Core.Document document)
        {
            ClearOverridePrivilege(documentModel.DocumentId);
        }

        /// <summary>
        /// Nothing to do after modifications, after all documents are stored, or on delete.
        /// </summary>
        public override void OnDocumentModificationsProcessed(Core.Document document)
        {
        }

        public override void OnAllDocumentsStored(IEnumerable<DocumentModel> documents)
        {
        }

        public override void DeleteDocument(long documentId)
        {
        }

        /// <summary>
        /// Disposes every override still open.
        /// </summary>
        public override void OnSaveFailed()
        {
            TearDownOverridePrivileges();
        }

        #region IIndexingProvider implementation

        public long GetDiskGroupId()
        {
            // The split documents are stored in the batch the parameters name, so they take the
            // disk group of that batch's scan queue, as a batch separation does.
            Meldanix.Core.Batch.BatchScan batch = _optionalParams == null ? null : Meldanix.Core.Batch.BatchScan.FromID(Session, _optionalParams.BatchID);
            // Throws InvalidCastException when the parameters are null or FromID yields no scan
            // batch.
            if (batch == null)
                throw new InvalidCastException(String.Format("Batch:{0} is not a Scan Batch", _optionalParams?.BatchID));
            return batch.ScanQueue.DiskGroupID;
        }

        /// <summary>
        /// Looks the type up by ID in the session data source's document type list.
        /// </summary>
        public DocumentType GetDocumentType(DocumentModel documentModel)
        {
            return DocumentType.GetDocumentTypes(Session.DataSourceName).Find(documentModel.DocumentTypeId);
        }

        /// <summary>
        /// Looks the file type up by ID in the session data source's file type list.
        /// </summary>
        public FileType GetFileType(DocumentModel documentModel)
        {
            return FileType.GetFileTypesForSystem(Session.DataSourceName).Find(documentModel.FileTypeId);
        }

        /// <summary>
        /// Turns the model's keyword elements into a keyword record list for the given document
        /// type.
        /// </summary>
        public Common.Core.Keywords.KeywordRecordList GetKeywords(DocumentModel documentModel, DocumentType documentType)
        {
            return KeywordUtility.GetKeywordRecordListFromElementList(Session, documentType, documentModel.Keywords);
        }

        #endregion
    }
}

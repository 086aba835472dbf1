/*
 * Exposes indexing operations on scan batches as service methods: storing unindexed documents into
 * a batch, paging through a batch's unindexed documents, reading one document or its keyword
 * records, and applying type, keyword and status changes to one document. Each method first
 * requires a session, then wraps the current request and response in a new BatchServiceModel and
 * checks the batch's status through validateAndGetBatch. Paging spans several calls:
 * GetBatchForIndexing creates a paging instance with null content and returns its GUID,
 * GetUnindexedDocuments runs the query on first use and stores the results under that GUID, and
 * ClearIndexingPagingInstance removes and disposes them. StoreUnindexedDocument takes and releases
 * the batch write lock itself, while GetBatchForIndexing and ApplyUnindexedDocumentChanges refuse
 * to run unless the caller already holds it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Core.Batch;
using Meldanix.Core.Batch.Routing;
using Meldanix.Core.Unity.Modules;
using Meldanix.Core.Unity.ServiceModelLayer;
using Meldanix.Data.Legacy;
using Meldanix.Services;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Keywords;
using Meldanix.Types;

namespace Meldanix.Core.Unity.Services
{
    /// <summary>
    /// Registered under the name Indexing for UnityProvider; each private method below is reached
    /// through its ServiceMethod name, and its ServiceParameter attributes declare the request and
    /// response parameters by name and direction.
    /// </summary>
    [ServiceClass(typeof(UnityProvider), "Indexing")]
    class IndexingService : ServiceClassBase
    {
        /// <summary>
        /// Backing field for ExtendedBS; static, so the list is built once and then shared by every
        /// instance of the service.
        /// </summary>
        private static List<BatchStatus> _extendedBS;
        /// <summary>
        /// Statuses accepted when validateAndGetBatch runs with extended set to true, and the list
        /// that GetUnindexedBatchStatuses returns, in the order added below.
        /// </summary>
        private static List<BatchStatus> ExtendedBS
        {
            get
            {
                // Filled only on the first read; every later read returns the same list.
                if(_extendedBS == null)
                {
                    _extendedBS = new List<BatchStatus>();
                    _extendedBS.Add(BatchStatus.IndexingFailed);
                    _extendedBS.Add(BatchStatus.InProcess);
                    _extendedBS.Add(BatchStatus.ReadyForIndexing);
                    _extendedBS.Add(BatchStatus.Open);
                    _extendedBS.Add(BatchStatus.Resubmit);
                    _extendedBS.Add(BatchStatus.CreationOfWorkflowItemFailed);
                    _extendedBS.Add(BatchStatus.PostActionIncomplete);
                    _extendedBS.Add(BatchStatus.FilterProcessing);
                    _extendedBS.Add(BatchStatus.FilterProcessingFailed);
                    _extendedBS.Add(BatchStatus.AnnotationCreationFailed);
                    _extendedBS.Add(BatchStatus.IndexFilePreProcess);
                    _extendedBS.Add(BatchStatus.ModificationsApplied);
                    _extendedBS.Add(BatchStatus.ModificationsFailed);
                    _extendedBS.Add(BatchStatus.QueuingFailed);
                    _extendedBS.Add(BatchStatus.FileShuffling);
                    _extendedBS.Add(BatchStatus.FileShufflingFailed);
                    _extendedBS.Add(BatchStatus.AutofileNeeded);
                    _extendedBS.Add(BatchStatus.AutofilingFailed);
                    _extendedBS.Add(BatchStatus.AutofilingQueued);
                    _extendedBS.Add(BatchStatus.RuntimeError);
                    _extendedBS.Add(BatchStatus.Committed);
                    _extendedBS.Add(BatchStatus.AdditionalFailedProcessing);
                }
                return _extendedBS;
            }            
        }

        /// <summary>
        /// Each service method builds its own model over this service's current SoaRequest and
        /// SoaResponse, so no model state carries over between calls.
        /// </summary>
        private BatchServiceModel getServiceModelInstance()
        {
            return new BatchServiceModel(this, this.SoaRequest, this.SoaResponse);
        }

        #region Methods
        [ServiceMethod("StoreUnindexedDocument")]
        [ServiceParameter("BatchID", true, ServiceParameterDirection.InRequired)]
        [ServiceParameter("BatchTransitionMethod", false, ServiceParameterDirection.InRequired)]
        [ServiceParameter("TransitionBatch", false, ServiceParameterDirection.InRequired)]
        [ServiceParameter("FileTypeID", true, ServiceParameterDirection.InRequired)]
        [ServiceParameter("DocumentTypeID", false, ServiceParameterDirection.InRequired)]
        [ServiceParameter("StreamedFileList", true, ServiceParameterDirection.InRequired)]
        [ServiceParameter("Extensions", true, ServiceParameterDirection.InRequired)]
        [ServiceParameter("ExpandKeysets", true, ServiceParameterDirection.InRequired)]
        [ServiceParameter("ModPackage", true, ServiceParameterDirection.InRequired)]
        [ServiceParameter("Comment", false, ServiceParameterDirection.InRequired)]
        [ServiceParameter("DocumentDate", false, ServiceParameterDirection.InRequired)]
        [ServiceParameter("UnindexedDocument", true, ServiceParameterDirection.Out)]
        private void storeUnindexedDocument()
        {
            // Every service method begins this way, before Session is used for anything else.
            ServiceUtility.RequireSession(Session);

            BatchServiceModel modelInstance = this.getServiceModelInstance();

            // Uses the extended status list, so a batch in IndexingFailed or Committed is accepted
            // here, while GetBatchForIndexing accepts only ReadyForIndexing or Open.
            BatchScan batchScan = this.validateAndGetBatch(modelInstance, true);

            // Checked before the lock is taken: a queue with a custom scan process rejects the
            // call once the batch has any document sets.
            if (batchScan.ScanQueue.CustomScanProcess && BatchDocumentSet.GetBatchDocSetsByBatchId(Session, batchScan.ID, false).Count > 0)
                throw new NotImplementedException("The unindexed document(s) cannot be stored to the batch with existing document sets.");

            BatchLockStatus batchLock;
            // When the write lock cannot be taken, the call fails before anything is stored.
            if (!batchScan.TryLock(LockType.WriteLock, out batchLock))
                throw new InvalidOperationException("Operation Failed. BatchLock not obtained.");

            // The outer try makes the unlock in its finally run even if validation or storage
            // below throws.
            try
            {
                // A DocumentTypeID of 0 yields the unindexed document type; any other ID must be
                // configured for the batch's scan queue.
                DocumentType suppliedDocumentType = this.validateAndGetDocumentType(modelInstance, batchScan);
                DocumentStorageProperties docStorageProps = this.getInitializedDocumentStorageProperties(modelInstance, batchScan);
                // Runs after the properties are initialized because it writes into
                // BatchProperties, which setBatchProperties has just filled.
                this.setTransitionBatchProperty(modelInstance, batchScan, docStorageProps);

                docStorageProps.SystemProperties.DiskgroupID = batchScan.ScanQueue.DiskGroupID;
                // The file type is looked up by the request's FileTypeID among the file types of
                // the session's data source.
                docStorageProps.SystemProperties.FileType = FileType.GetFileTypesForSystem(Session.DataSourceName).Find(modelInstance.FileTypeID);
                docStorageProps.DocumentProperties.DocumentType = suppliedDocumentType;
                docStorageProps.DocumentProperties.DocumentStatus = DocumentStatus.UnindexedDocument;

                string comment = modelInstance.Comment;

                // An empty or missing comment leaves the property at its default.
                if (!string.IsNullOrEmpty(comment))
                    docStorageProps.DocumentProperties.Comment = comment;

                // Keywords from ModPackage are taken only when a real document type was supplied;
                // with DocumentTypeID 0 the package is ignored.
                if (docStorageProps.DocumentProperties.DocumentType != DocumentType.GetUnindexedDocumentType(Session))
                {
                    Element modPackage = modelInstance.ModPackage;
                    if (modPackage != null)
                    {
                        // Both calls add to the KeywordRecordList that setKeywordProperties
                        // created, so the stored document gets the standalone, SIKGS and MIKGS
                        // records together.
                        ServiceUtility.AddStandaloneAndSIKGSToKeywordRecordList(Session,
                            docStorageProps.DocumentProperties.DocumentType, docStorageProps.KeywordProperties.KeywordRecords, modPackage);
                        ServiceUtility.AddMIKGSToKeywordRecordList(Session, docStorageProps.KeywordProperties.KeywordRecords, modPackage);
                    }
                }

                PageDataList pageDataList;
                StreamedFileList streamedFileList;
                // Produces the page data to store and the streamed file list that must be returned
                // to the pool afterwards.
                modelInstance.GetPageData(out pageDataList, out streamedFileList);

                // The inner finally removes the streamed files from the pool whether or not
                // storage succeeds, and does so before the outer finally releases the lock.
                try
                {
                    Document document = new StorageProvider(Session).StoreNewDocument(pageDataList, docStorageProps);
                    modelInstance.AddToResponse("UnindexedDocument", document);
                }
                finally
                {
                    StreamService.RemoveStreamedFileListFromPool(streamedFileList);
                }
            }
            finally
            {
                // Unlocks only when batchLock reports Obtained; any other status leaves the lock
                // as it was.
                if (batchLock.Status == LockStatus.Obtained)
                    batchScan.Unlock(LockType.WriteLock);
            }
      
        }
        
        /// <summary>
        /// Needs a batch in ReadyForIndexing or Open that is already write-locked, and returns the
        /// batch element with a new paging GUID for later GetUnindexedDocuments calls.
        /// </summary>
        [ServiceMethod("GetBatchForIndexing")]
        [ServiceParameter("BatchTypeID", true, ServiceParameterDirection.InRequired)]
        [ServiceParameter("BatchID", true, ServiceParameterDirection.InRequired)]
        [ServiceParameter("PagingGUID", false, ServiceParameterDirection.InRequired)]
        [ServiceParameter("IndexingBatch", false, ServiceParameterDirection.Out)]
        private void getBatchForIndexing()
        {
            ServiceUtility.RequireSession(Session);

            BatchServiceModel modelInstance = this.getServiceModelInstance();

            BatchScan batchScan = this.validateAndGetBatch(modelInstance.BatchID, false);
            this.validateBatchIsLocked(batchScan);

            PagingManager<DocumentResults> pagingManager = new PagingManager<DocumentResults>(Session);
            // The instance starts with null content; GetUnindexedDocuments fills it with query
            // results on its first call with this GUID.
            string pagingGuid = pagingManager.CreatePagingInstance(null);

            Element result = new Element("IndexingBatch");
            result.Properties.Add("ScanBatch", BatchServiceModel.CreateScanBatchElement(batchScan));
            result.Properties.Add("PagingGUID", pagingGuid);

            ((ParameterizedObject)this.SoaResponse).AddParameter("IndexingBatch", result);            
        }
        
        /// <summary>
        /// Returns the next page of a batch's unindexed documents for a paging GUID, running the
        /// query only when the GUID has no stored results yet.
        /// </summary>
        [ServiceMethod("GetUnindexedDocuments")]
        [ServiceParameter("BatchID", true, ServiceParameterDirection.InRequired)]
        [ServiceParameter("BatchTypeID", true, ServiceParameterDirection.InRequired)]
        [ServiceParameter("PagingGUID", true, ServiceParameterDirection.InRequired)]
        [ServiceParameter("pagesize", true, ServiceParameterDirection.InRequired)]
        [ServiceParameter("retrieveKeywords", true, ServiceParameterDirection.InRequired)]
        [ServiceParameter("list", true, ServiceParameterDirection.Out)]
        private void getUnindexedDocuments()
        {
            ServiceUtility.RequireSession(Session);

            BatchServiceModel modelInstance = this.getServiceModelInstance();
            ElementList unindexedDocuments = new ElementList();
            PagingManager<DocumentResults> pagingManager = new PagingManager<DocumentResults>(Session);

            DocumentResults pagingInstance = pagingManager.GetPagingInstance(modelInstance.PagingGuid);

            long pageSize = modelInstance.PageSize;

            // Results already stored under the GUID: the next pageSize documents are read from
            // them without validating the batch again. Unlike the first page, these are serialized
            // without the added FileType option.
            if (pagingInstance != null)
            {
                foreach (Document document in pagingInstance.MoveNext(pageSize))
                {
                    unindexedDocuments.Add(UnitySerializer.Serialize(document, modelInstance.DocumentSerializationOptions));
                }
            }
            else
            {
                // No stored results: the batch is checked against the extended status list, the
                // query is run, and its results become the first page.
                BatchScan batchScan = this.validateAndGetBatch(modelInstance.BatchID, true);

                // Both overrides stay in effect for the query and the first page read from it.
                using (Session.Security.OverrideKeywordSecurityChecks())
                using (Session.Security.OverrideDocumentQuerySecurityChecks())
                {
                    DocumentQuery query = new DocumentQuery(Session);
                    query.AddBatch(batchScan.ID);
                    query.ConsumeQuery = false;
                    query.DocumentStatus = DocumentQuery.DocumentStatusOption.UnIndexed;

                    DocumentResults documentResults = query.Execute();

                    // Stores the results under the caller's GUID, so the next call with that GUID
                    // takes the branch above and continues from where this page ended.
                    pagingManager.UpdatePagingInstance(modelInstance.PagingGuid, documentResults, null);

                    foreach (Document document in documentResults.MoveNext(pageSize))
                    {
                        unindexedDocuments.Add(UnitySerializer.Serialize(document, modelInstance.DocumentSerializationOptions | UnitySerializer.DocumentSerializationOptions.FileType));
                    }
                }
            }

            modelInstance.AddListToResponse(unindexedDocuments);
        }

        /// <summary>
        /// Returns one unindexed document; if it is not found or is no longer unindexed, the
        /// response simply lacks the UnindexedDocument parameter.
        /// </summary>
        [ServiceMethod("GetUnindexedDocument")]
        [ServiceParameter("DocumentID", true, ServiceParameterDirection.InRequired)]
        [ServiceParameter("BatchID", true, ServiceParameterDirection.InRequired)]
        [ServiceParameter("UnindexedDocument", false, ServiceParameterDirection.Out)]
        private void getUnindexedDocument()
        {
            ServiceUtility.RequireSession(Session);

            BatchServiceModel modelInstance = this.getServiceModelInstance();

            // Only the batch's status is checked here; the returned batch is not used further.
            this.validateAndGetBatch(modelInstance.BatchID, true);
            Document unidexedDocument = ServiceUtility.GetDocument(Session, modelInstance.DocumentID);

            if(unidexedDocument != null && unidexedDocument.Status == DocumentStatus.UnindexedDocument)
                ((ParameterizedObject)this.SoaResponse).AddParameter("UnindexedDocument", UnitySerializer.Serialize(unidexedDocument, modelInstance.DocumentSerializationOptions | UnitySerializer.DocumentSerializationOptions.FileType));
        }

        /// <summary>
        /// Finds the batch from the document itself, so the caller needs only the DocumentID;
        /// nothing is added when the document is missing or not unindexed.
        /// </summary>
        [ServiceMethod("GetUnindexedDocumentAndBatch")]
        [ServiceParameter("DocumentID", true, ServiceParameterDirection.InRequired)]
        [ServiceParameter("UnindexedDocument", false, ServiceParameterDirection.Out)]
        [ServiceParameter("BatchID", false, ServiceParameterDirection.Out)]
        private void getUnindexedDocumentAndBatch()
        {
            ServiceUtility.RequireSession(Session);

            BatchServiceModel modelInstance = this.getServiceModelInstance();
            Document unidexedDocument = ServiceUtility.GetDocument(Session, modelInstance.DocumentID);

            if (unidexedDocument != null && unidexedDocument.Status == DocumentStatus.UnindexedDocument)
            {
                long batchID = unidexedDocument.BatchID;
                // Throws when the document's batch is not in an extended status, so neither output
                // parameter is written.
                this.validateAndGetBatch(batchID, true);

                ((ParameterizedObject)this.SoaResponse).AddParameter("BatchID", batchID);
                ((ParameterizedObject)this.SoaResponse).AddParameter("UnindexedDocument", UnitySerializer.Serialize(unidexedDocument, 
                    modelInstance.DocumentSerializationOptions | UnitySerializer.DocumentSerializationOptions.FileType));
            }
        }        
        
        /// <summary>
        /// Returns the keyword records of one document, after checking that it belongs to the batch
        /// and that its type is configured for the batch's scan queue.
        /// </summary>
        [ServiceMethod("GetUnindexedDocumentKeywordRecords")]
        [ServiceParameter("BatchID", true, ServiceParameterDirection.InRequired)]
        [ServiceParameter("DocumentID", true, ServiceParameterDirection.InRequired)]
        [ServiceParameter("list", true, ServiceParameterDirection.Out)]
        private void getUnindexedDocumentKeywordRecords()
        {
            ServiceUtility.RequireSession(Session);

            BatchServiceModel modelInstance = this.getServiceModelInstance();
            BatchScan batchScan = this.validateAndGetBatch(modelInstance, true);
            
            using (Session.Security.OverrideDocumentQuerySecurityChecks())
            {
                Document document = ServiceUtility.GetDocument(Session, modelInstance.DocumentID);
                if (document == null || document.BatchID != batchScan.ID)
                    throw new ArgumentException("Document specified is not valid.", "Document");

                // A document whose type is not configured for the queue is rejected with the same
                // message as one from another batch.
                if (batchScan.ScanQueue.GetScanQueueDocumentTypes(Session).FindByScanQueueIDAndDocumentTypeID(batchScan.ScanQueue.ID, document.DocumentTypeID) == null)
                    throw new ArgumentException("Document specified is not valid.", "Document");

                ((ParameterizedObject)this.SoaResponse).AddParameter("list", UnitySerializer.Serialize(document.KeywordRecords, Session));
            }
        }        

        /// <summary>
        /// Requires the caller to hold the write lock, then reindexes one document of the batch,
        /// optionally marking its indexing complete.
        /// </summary>
        [ServiceMethod("ApplyUnindexedDocumentChanges")]
        [ServiceParameter("BatchID", true, ServiceParameterDirection.InRequired)]
        [ServiceParameter("DocumentID", true, ServiceParameterDirection.InRequired)]
        [ServiceParameter("ExpandKeysets", true, ServiceParameterDirection.InRequired)]
        [ServiceParameter("DocumentTypeID", false, ServiceParameterDirection.InRequired)]
        [ServiceParameter("ModPackage", false, ServiceParameterDirection.InRequired)]
        [ServiceParameter("DocumentDate", false, ServiceParameterDirection.InRequired)]
        [ServiceParameter("Complete", true, ServiceParameterDirection.InRequired)]
        private void applyUnindexedDocumentChanges()
        {
            ServiceUtility.RequireSession(Session);

            BatchServiceModel modelInstance = this.getServiceModelInstance();

            BatchScan batchScan = this.validateAndGetBatch(modelInstance, true);
            this.validateBatchIsLocked(batchScan);

            // Starts from the same initialized properties as storage, then switches them to
            // reindexing an existing unindexed document without committing it.
            DocumentStorageProperties docStorageProps = this.getInitializedDocumentStorageProperties(modelInstance, batchScan);
            docStorageProps.DocumentProperties.StorageType = StorageType.UnindexedDocuments;
            docStorageProps.DocumentProperties.ReindexDocument = true;
            docStorageProps.DocumentProperties.CommitDocument = false;
            docStorageProps.DocumentProperties.DocumentType = this.validateAndGetDocumentType(modelInstance, batchScan);

            //CompleteOperation
            bool complete = modelInstance.Complete;

            using (Session.Security.OverrideDocumentQuerySecurityChecks())
            {
                Document unindexedDocument = ServiceUtility.GetDocument(Session, modelInstance.DocumentID);
                if (unindexedDocument == null || unindexedDocument.BatchID != batchScan.ID)
                    throw new ArgumentException("Document specified is not valid.", "Document");

                // A document that is no longer unindexed is left unchanged and the call returns
                // without error.
                if (unindexedDocument.Status == DocumentStatus.UnindexedDocument)
                {
                    // A DocumentDate is present only when the request's date differed from
                    // DOCUMENT_DATE_DEFAULT; otherwise the document keeps its current date.
                    unindexedDocument.DocumentDate = docStorageProps.SystemProperties.DocumentDate.HasValue ? docStorageProps.SystemProperties.DocumentDate.Value : unindexedDocument.DocumentDate;

                    // Type and keyword changes apply only when a real document type was supplied,
                    // meaning DocumentTypeID was not 0.
                    if (docStorageProps.DocumentProperties.DocumentType != DocumentType.GetUnindexedDocumentType(Session))
                    {
                        // update the document type
                        if (unindexedDocument.DocumentType != docStorageProps.DocumentProperties.DocumentType)
                        {
                            // A separate property set changes only the type: logging is off, the
                            // status stays unindexed, and keywords are refreshed with those
                            // invalid for the new type deleted.
                            DocumentStorageProperties changeTypeProps = new DocumentStorageProperties();
                            changeTypeProps.SystemProperties.AllowLogging = false;
                            changeTypeProps.SystemProperties.SkipKeywordLogging = true;
                            changeTypeProps.DocumentProperties.Document = unindexedDocument;
                            changeTypeProps.DocumentProperties.CommitDocument = false;
                            changeTypeProps.DocumentProperties.DocumentType = docStorageProps.DocumentProperties.DocumentType;
                            changeTypeProps.DocumentProperties.DocumentStatus = DocumentStatus.UnindexedDocument;

                            // set the keyword properties
                            changeTypeProps.KeywordProperties.ProcessKeywords = true;
                            changeTypeProps.KeywordProperties.RefreshKeywords = true;
                            changeTypeProps.KeywordProperties.DeleteInvalidKeywords = true;
                            // Casting uint.MaxValue sets every bit of StorageOptions.
                            changeTypeProps.StorageOptions = (StorageOptions)uint.MaxValue;

                            new StorageProvider(Session).ReindexDocument(changeTypeProps);
                        }

                        //Process Keywords
                        Element modPackage = modelInstance.ModPackage;
                        if (modPackage != null)
                        {
                            // Keyword changes are saved after any type change, so they are applied
                            // against the new document type.
                            ServiceUtility.SaveKeywordContainerChanges(Session, unindexedDocument, modPackage);
                        }
                    }
                    else if (complete)
                    {
                        // Marking complete without a real document type throws before
                        // UpdateDocument is reached, so the status is not changed.
                        throw new System.InvalidOperationException(string.Format("DocumentType has not been set for Document {0}. Document Indexing cannot be marked complete.", unindexedDocument.ID));
                    }
                    
                    // With complete set the document becomes Committed; otherwise it stays
                    // UnindexedDocument while the other changes are still applied.
                    IndexProcess.UpdateDocument(unindexedDocument, complete ? DocumentStatus.Committed : DocumentStatus.UnindexedDocument, batchScan, docStorageProps);
                }
            }
        }

        /// <summary>
        /// Removes the results stored under the GUID and disposes them; a GUID with nothing stored
        /// does nothing.
        /// </summary>
        [ServiceMethod("ClearIndexingPagingInstance")]
        [ServiceParameter("PagingGUID", true, ServiceParameterDirection.InRequired)]
        [ServiceParameter("BatchID", true, ServiceParameterDirection.InRequired)]
        private void clearIndexingInstance()
        {
            ServiceUtility.RequireSession(Session);

            BatchServiceModel modelInstance = this.getServiceModelInstance();

            PagingManager<DocumentResults> pagingManager = new PagingManager<DocumentResults>(Session);

            DocumentResults pagingInstance = pagingManager.ClearPagingInstance(modelInstance.PagingGuid);
            if (pagingInstance != null)
                pagingInstance.Dispose();
        }
        
        /// <summary>
        /// Lists the extended statuses as elements with a numeric Status value, in the order
        /// ExtendedBS holds them.
        /// </summary>
        [ServiceMethod("GetUnindexedBatchStatuses")]
        [ServiceParameter("list", true, ServiceParameterDirection.Out)]
        private void getUnindexedBatchStatuses()
        {
            ServiceUtility.RequireSession(Session);
            ElementList statusElements = new ElementList();
            foreach (BatchStatus status in ExtendedBS)
            {
                Element element = new Element();
                element["Status"] = (long)status;
                statusElements.AddFast(element);
            }
            ((ParameterizedObject)this.SoaResponse).AddParameter("list", statusElements);
        }
        #endregion

        #region Private
        /// <summary>
        /// Each setter fills a separate part of the properties: system date, batch, keywords and
        /// storage options.
        /// </summary>
        private DocumentStorageProperties getInitializedDocumentStorageProperties(UnityServiceModel modelInstance, BatchScan batchScan)
        {
            DocumentStorageProperties storageProps = new DocumentStorageProperties();

            this.setSystemProperties(modelInstance, storageProps);
            this.setBatchProperties(batchScan, storageProps);
            this.setKeywordProperties(modelInstance, storageProps);
            this.setStorageOptions(batchScan.ScanQueue, storageProps);

            return storageProps;
        }

        /// <summary>
        /// Leaves DocumentDate unset when the request carried the default date, and later code
        /// reads that as "keep the current date".
        /// </summary>
        private void setSystemProperties(UnityServiceModel modelInstance, DocumentStorageProperties props)
        {
            DateTime docDate = modelInstance.DocumentDate;
            if (docDate != UnityServiceModel.DOCUMENT_DATE_DEFAULT)
                props.SystemProperties.DocumentDate = docDate;            
        }

        /// <summary>
        /// A new, empty record list that storeUnindexedDocument fills from ModPackage.
        /// </summary>
        private void setKeywordProperties(UnityServiceModel modelInstance, DocumentStorageProperties props)
        {
            props.KeywordProperties.KeywordRecords = new KeywordRecordList();            
            props.KeywordProperties.ProcessKeywords = true;
            props.KeywordProperties.ExpandKeywordSets = modelInstance.ExpandKeysets;
            props.KeywordProperties.RefreshKeywords = true;            
            props.KeywordProperties.DeleteInvalidKeywords = true;
        }

        /// <summary>
        /// Ties storage to this batch and asks for it to be locked and closed as part of storage.
        /// </summary>
        private void setBatchProperties(BatchScan batchScan, DocumentStorageProperties props)
        {
            props.BatchProperties.BatchID = batchScan.ID;
            props.BatchProperties.LockBatch = true;
            props.BatchProperties.CloseBatch = true;
        }

        /// <summary>
        /// Automatic: for an Open batch only, TransitionBatch becomes true if any document in the
        /// batch is not unindexed; with three documents all unindexed it becomes false. Manual:
        /// takes the request's TransitionBatch unless the batch is InProcess. Every other case
        /// leaves the property as it was.
        /// </summary>
        private void setTransitionBatchProperty(BatchServiceModel modelInstance, BatchScan batchScan, DocumentStorageProperties props)
        {
            //Determine if the Batch should transition to the next Batch Status at the end
            if (modelInstance.TransitionMethod == BatchServiceModel.BatchTransitionMethod.Automatic)
            {
                if (batchScan.Status == (BatchStatus.Open))
                {
                    bool batchTransition = false;
                    foreach (Document document in batchScan.Documents)
                    {
                        if (document.Status != DocumentStatus.UnindexedDocument)
                        {
                            batchTransition = true;
                            break;
                        }
                    }
                    
                    props.BatchProperties.TransitionBatch = batchTransition;
                }
            }
            else if (modelInstance.TransitionMethod == BatchServiceModel.BatchTransitionMethod.Manual)
            {
                if (batchScan.Status != BatchStatus.InProcess)
                {
                    props.BatchProperties.TransitionBatch = modelInstance.TransitionBatch;
                }
            }
        }

        private void setStorageOptions(ScanQueue scanQueue, DocumentStorageProperties props)
        {
            // Cleared first, then one Disallow flag is added for each feature the scan queue has
            // turned off; a queue with all three off gets all three flags.
            props.StorageOptions = 0;

            if (!scanQueue.LogKeywordModifications)
                props.StorageOptions |= StorageOptions.DisallowKeywordLogging;

            if (!scanQueue.AutoFolder)
                props.StorageOptions |= StorageOptions.DisallowAutoFolder;

            if (!scanQueue.InitiateWorkflow)
                props.StorageOptions |= StorageOptions.DisallowWorkflowInitiation;
        }

        private BatchScan validateAndGetBatch(BatchServiceModel model, bool extended)
        {
            return this.validateAndGetBatch(model.BatchID, extended);           
        }

        /// <summary>
        /// Loads the batch as a scan batch and checks its status: extended allows any status in
        /// ExtendedBS, otherwise only ReadyForIndexing or Open. For example, an InProcess batch
        /// passes the extended check but fails the other one.
        /// </summary>
        private BatchScan validateAndGetBatch(long batchScanID, bool extended)
        {
            IBatch batch = BatchBase.FromID(Session, BatchType.Scan, batchScanID);
            // An unknown ID is reported as an argument error, separate from the status error
            // below.
            if (batch == null)
                throw new ArgumentException("Batch specified is invalid.");

            // A batch that is not a BatchScan fails with the same BATCHSTATUS_INVALID error as one
            // in a wrong status.
            if (!(batch is BatchScan) || (extended ? !IndexingService.ExtendedBS.Contains(batch.Status) : (batch.Status != BatchStatus.ReadyForIndexing && batch.Status != BatchStatus.Open)))
                throw new MeldanixException("Batch is in an invalid status for Indexing.", "BATCHSTATUS_INVALID");

            return batch as BatchScan;
        }

        /// <summary>
        /// Passes only when a write lock exists and its status is Held; an unlocked batch or a lock
        /// in any other state throws.
        /// </summary>
        private void validateBatchIsLocked(BatchScan scanBatch)
        {
            LockableItem lockItm;
            if (!scanBatch.IsLocked(LockType.WriteLock, out lockItm) || lockItm.LockStatus != LockStatus.Held)
                throw new InvalidOperationException("Batch must be locked before attempting this operation. Please check BatchLock Status prior to operation.");
        }

        private DocumentType validateAndGetDocumentType(UnityServiceModel modelInstance, BatchScan batchScan)
        {
            return this.validateAndGetDocumentType(batchScan, modelInstance.DocumentTypeID);
        }

        /// <summary>
        /// An ID of 0 means no type was chosen and maps to the unindexed document type; any other
        /// ID must be linked to the batch's scan queue, or an ArgumentException is thrown.
        /// </summary>
        private DocumentType validateAndGetDocumentType(BatchScan batchScan, long documentTypeID)
        {
            if (documentTypeID == 0)
                return DocumentType.GetUnindexedDocumentType(Session);

            ScanQueueDocumentType scanQueueDocumentType = ScanQueueDocumentType.GetScanQueueDocumentTypes(Session).FindByScanQueueIDAndDocumentTypeID(batchScan.ScanQueue.ID, documentTypeID);
            if (scanQueueDocumentType == null)
                throw new ArgumentException("Document type specified is not valid.", "documentType");
            else
                return scanQueueDocumentType.DocumentType;
        }
        #endregion
    }
}

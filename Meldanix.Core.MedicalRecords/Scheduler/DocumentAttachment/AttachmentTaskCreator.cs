using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using System.Collections.Generic;
using System.Linq;

using Meldanix.Common;
using Meldanix.Common.Core.MedicalRecords.DocumentAttachment;
using Meldanix.Core.MedicalRecords.MedicalIdentifiers;
using Meldanix.Core.MedicalRecords.MedicalIdentifiers.Cache;
using Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.Data;
using Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.Job;
using Meldanix.Core.MedicalRecords.Scheduler.Processing;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment
{
    /// <summary>
    /// Loads batches of job items, filters them to documents that still exist within the job's date
    /// range, and queues attachment tasks. Each finished task deletes its item and releases its ID
    /// from Status.
    /// </summary>
    sealed internal class AttachmentTaskCreator : IAttachmentTaskCreator, IDisposable
    {
        private readonly ProcessingQueueManager _processingQueueManager;
        private readonly IAttachmentDataAccessRoot _dataAccess;
        private readonly IPatientRecordProvider _patientRecordProvider;
        private bool disposedValue;

        #region Properties
        public IAttachmentTaskStatus Status { get; }

        public long TotalFinsihedProcessing
        {
            get
            {
                return _processingQueueManager.TotalItemsProcessed;
            }
        }
        #endregion

        #region Constructor
        public AttachmentTaskCreator(IAttachmentTaskStatus status,
            IAttachmentDataAccessRoot dataAccess,
            IPatientRecordProvider patientRecordProvider,
            ProcessingQueueManager manager)
        {
            Guard.VerifyArgumentNotNull(status, nameof(status));
            Guard.VerifyArgumentNotNull(dataAccess, nameof(dataAccess));
            Guard.VerifyArgumentNotNull(patientRecordProvider, nameof(patientRecordProvider));
            Guard.VerifyArgumentNotNull(manager, nameof(manager));

            Status = status;
            _dataAccess = dataAccess;
            _patientRecordProvider = patientRecordProvider;
            _processingQueueManager = manager;
        }
        #endregion

        #region Public API

        /// <summary>
        /// Retrieves a list of documents based on the property values of the job.
        /// </summary>
        /// <param name="job">The job that contains the requested document IDs.</param>
        /// <param name="minDocID">The last document ID that was processed
        /// so that this function will not return duplicated documents.</param>
        /// <returns>A list of the document IDs that were queued for processing.</returns>
        public IProcessedDocumentIDs LoadAndProcessDocuments(IDocumentAttachmentJob job, long minDocID)
        {
            // Passing minDocID as a cursor keeps one pass from returning items it already handled.
            IEnumerable<IDocumentAttachmentJobItem> itemList = _dataAccess.AttachmentJobItemDataAccess.GetNextItemsToProcess(job.ID, minDocID);

            if (itemList.Count() == 0)
            {
                return new ProcessedDocumentIDs();
            }

            // Materialized with ToList so the projection is not re-run each time the IDs are
            // enumerated.
            IEnumerable<long> documentIDListFromJob = itemList.Select(id => id.DocumentID).ToList();

            IEnumerable<Document> documents = GetDocuments(documentIDListFromJob, SetDateBoundariesFromAttachmentJob(job),
                                             job.RespectFromDateEnabled, job.RespectToDateEnabled);

            int documentCount = documents.Count();
            IEnumerable<long> docIDs = documents.Select(d => d.ID).ToList();

            //If the number of docs returned is less than the number of IDs in the job, delete jobs that do not have documents
            bool correctNumberOfDocumentsReturned = documentCount == itemList.Count();
            if (!correctNumberOfDocumentsReturned)
            {
                // Runs before the empty check below, so stale items are purged even when no
                // document comes back.
                RemoveInvalidDocumentAttachmentJobItems(itemList, docIDs);
            }

            if (documentCount > 0)
            {
                // Ensure we don't process the same ones again until after they're finished.
                Status.AddProcessingIDs(docIDs);

                // Create our tasks.
                CreateTasksForDocuments(job, documents);

                return new ProcessedDocumentIDs(docIDs);
            }

            return new ProcessedDocumentIDs();
        }

        /// <summary>
        /// This function reads the start and end dates from the attachment job
        /// and constructs a DateRange object from these values.
        /// </summary>
        /// <param name="job">The job used to create a DateRange.</param>
        /// <returns>A DateRange object based on the IDocumentAttachmentJob parameter.</returns>
        public DateRange SetDateBoundariesFromAttachmentJob(IDocumentAttachmentJob job)
        {
            // Disabled bounds widen to MinValue or MaxValue. GetDocuments only applies the range
            // when at least one flag is set.
            DateTime startDate = job.RespectFromDateEnabled ? job.FromDate : DateTime.MinValue;
            DateTime endDate = job.RespectToDateEnabled ? job.ToDate : DateTime.MaxValue;
            return new DateRange(startDate, endDate);
        }

        #endregion

        #region Private functions

        /// <summary>
        /// Translates a collection of document IDs into a collection of Document objects.
        /// </summary>
        /// <param name="documentIDs">Document IDs to fetch.</param>
        /// <param name="dateRange">Start and end dates to filter the documents by.</param>
        /// <returns>Requested document IDs and their Document objects.</returns>
        private IEnumerable<Document> GetDocuments(IEnumerable<long> documentIDs, DateRange dateRange,
            bool fromDateRespected, bool toDateRespected)
        {
            Session session = _dataAccess.Session;
            // Security checks are overridden for the whole query scope, and security keywords are
            // ignored, so documents are loaded regardless of the session user's rights.
            using (session.Security.OverrideDocumentQuerySecurityChecks())
            {
                DocumentQuery documentQuery = new DocumentQuery(session);
                documentQuery.AddIDList(documentIDs);
                documentQuery.ConsumeQuery = false;
                documentQuery.IgnoreSecurityKeywords = true;
                documentQuery.AllowSort = false;
                documentQuery.ReturnItemNumOnly = false;
                if ((fromDateRespected || toDateRespected))
                {
                    documentQuery.AddDateRange(dateRange.Start, dateRange.End);
                }

                IEnumerable<Document> documents = documentQuery.Execute();
                // A null result is normalized to an empty sequence, so callers never see null.
                if (documents == null)
                {
                    return Enumerable.Empty<Document>();
                }
                return documents.ToList();
            }
        }

        /// <summary>
        /// Creates task object and adds them to the queue manager.
        /// </summary>
        /// <param name="job">The job that is currently processing.</param>
        /// <param name="documents">The documents that need tasks created for them.</param>
        private void CreateTasksForDocuments(IDocumentAttachmentJob job, IEnumerable<Document> documents)
        {
            var tasks = Meldanix.EnumerableUtils.Convert(documents, document => new BulkDocumentAttachmentJobTask(document, job, _patientRecordProvider));

            _processingQueueManager.AddItems(tasks, Status.Priority, ItemFinishedProcessingCallbackDelegate);
        }

        private void RemoveInvalidDocumentAttachmentJobItems(IEnumerable<IDocumentAttachmentJobItem> itemList, IEnumerable<long> docIDList)
        {
            // Selects items whose document was not returned. Example: items 5, 6, 7 with docs 5, 7
            // returned deletes the item for document 6.
            IEnumerable<IDocumentAttachmentJobItem> itemsToDeletes = itemList.Where(item => !docIDList.Any(id => id == item.DocumentID));

            _dataAccess.AttachmentJobItemDataAccess.DeleteDocumentAttachmentJobItemsByDocumentIDs(itemsToDeletes.Select(item => item.DocumentID).ToList());

        }

        /// <summary>
        /// Called when a queued task finishes. It removes the job item, increments the processed
        /// count, and frees the ID for later passes.
        /// </summary>
        private void ItemFinishedProcessingCallbackDelegate(BulkDocumentAttachmentJobTask task)
        {
            Guard.VerifyArgumentNotNull(task, nameof(task));

            _dataAccess.AttachmentJobItemDataAccess.DeleteJobDocumentAndIncrementProcessCount(task.Job.ID, task.Document.ID);
            Status.RemoveProcessingID(task.Document.ID);
        }

        private void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    // The queue manager can already be disposed by its owner's using block. Any
                    // exception here is swallowed so disposal never throws.
                    try //dispose can be called multiple times, but will cause ObjectDisposedException ignore it, cannot validate null
                    {
                        _processingQueueManager.Dispose();
                    }
                    catch { } 
                }

                disposedValue = true;
            }
        }
        #endregion

        #region IDisposable Implementation
        public void Dispose()
        {
            // Do not change this code. Put cleanup code in 'Dispose(bool disposing)' method
            Dispose(disposing: true);
        }
        #endregion
    }
}

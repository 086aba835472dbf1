/*
 * Updates documents for the assigning authority initializer one document type at a time and
 * returns how many were changed. UpdateDocuments opens a progress record for the document step. It
 * then visits each document type that carries both keyword types of some metadata entry, holding a
 * lease lock on that type. For each enabled entry it pages document IDs in chunks and queues one
 * DocumentUpdateTask per document on a runner built with 32, holding back new loads while too many
 * IDs are still in flight. The completion callback shares the in-flight ID list and the progress
 * record with the loader under one lock.
 */
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using BRARENEX.Interop.LeaseLocks.LeaseLock;
using BRARENEX.Interop.Utilities;
using Meldanix.Common;
using Meldanix.Common.Core.Scheduler;
using Meldanix.Common.MedicalRecords;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Core.MedicalRecords.Data.AssigningAuthorityInitializer;
using Meldanix.Core.MedicalRecords.Scheduler.AssigningAuthorityInitializer.Interfaces;
using Meldanix.Core.MedicalRecords.Scheduler.Processing;
using Meldanix.Core.MedicalRecords.Scheduler.Processing.Interfaces;
using Meldanix.Data.Legacy;
using Meldanix.Keywords;
using FenteLor;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.Scheduler.AssigningAuthorityInitializer
{
    /// <summary>
    /// The timer, progress record and error list are assigned in UpdateDocuments and
    /// processDocuments, so the loader and the callback depend on those having run first.
    /// </summary>
    internal class AssigningAuthorityInitializerDocumentProcessor
    {
        /// <summary>
        /// IDs of documents that have been queued and not yet reported back by the callback; its
        /// size is the backlog compared with MINIMUM_QUEUE_THRESHOLD.
        /// </summary>
        private ICollection<long> _processingIDs = new List<long>();
        private IProgress<ExecuteTaskProgressInfo> _progressInfo;

        private readonly object _idLocker = new object();
        private Stopwatch _documentUpdateTimer;
        private RootInitializer _rootInitializerTask;
        private RootInitializerErrorList _rootErrorList;
        /// <summary>
        /// Loading pauses while 200 or more documents are still in flight; below that, another
        /// chunk is fetched.
        /// </summary>
        private readonly long MINIMUM_QUEUE_THRESHOLD = 200;
        private readonly long DOCUMENT_RESULTS_LOAD_BLOCK_SIZE = 10000;
        /// <summary>
        /// Milliseconds the polling loop waits when the backlog is full or still draining.
        /// </summary>
        private readonly int PROCESS_SLEEP_TIME = 100;
        private readonly ILeaseLockProvider _leaseLockProvider;

        /// <summary>
        /// The session, a positive task ID and the lease lock provider are required; a null
        /// progress reporter only turns off progress messages.
        /// </summary>
        public AssigningAuthorityInitializerDocumentProcessor(Session session, long taskID, string taskDisplayName, IProgress<ExecuteTaskProgressInfo> progress, ILeaseLockProvider leaseLockProvider)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentGreaterThanZero(taskID, nameof(taskID));
            Guard.VerifyArgumentNotNull(leaseLockProvider, nameof(leaseLockProvider));

            Session = session;
            TaskID = taskID;
            TaskDisplayName = taskDisplayName;
            _progressInfo = progress;
            _leaseLockProvider = leaseLockProvider;
        }

        private long TaskID { get; }
        private string TaskDisplayName { get; }
        private Session Session { get; }

        /// <summary>
        /// Returns the number of documents whose task reported DocumentUpdated. groupID must be
        /// positive and places this step's record in the same group as the table steps. The record
        /// is saved at the start, after every finished document, and at the end with Canceled or
        /// Completed.
        /// </summary>
        public long UpdateDocuments(IEnumerable<IAssigningAuthorityMetaData> metaDataList, long groupID, CancellationToken cancelRequested)
        {
            Guard.VerifyArgumentNotNull(metaDataList, nameof(metaDataList));
            Guard.VerifyArgumentGreaterThanZero(groupID, nameof(groupID));

            _rootInitializerTask = new RootInitializer(Session.DataSourceName, TaskID, AssigningAuthorityInitializerStepType.DocumentUpdating, groupID);
            _rootInitializerTask.Save();
            _documentUpdateTimer = Stopwatch.StartNew();
            var handleModelFactory = new AttachmentSession(Session);
            // Without cancellation, processDocuments returns only after the callback has removed
            // every queued ID, so the Completed save sees the final count.
            using (var processQueueManager = new ProcessingQueueManager(new LargeProcessQueueRunner(32), handleModelFactory))
            {
                processDocuments(metaDataList, processQueueManager, cancelRequested);

                _rootInitializerTask.Status = cancelRequested.IsCancellationRequested ? AssigningAuthorityInitializerStatus.Canceled : AssigningAuthorityInitializerStatus.Completed;
                _rootInitializerTask.Save();
                return _rootInitializerTask.RecordCount;
            }
        }

        private void processDocuments(IEnumerable<IAssigningAuthorityMetaData> metaDataList, ProcessingQueueManager queueManager, CancellationToken cancelRequested)
        {
            var hlDataAccess = new HL7RootInitializerDataAccess(Session.DataSourceName);
            // The error list is loaded once and handed to every DocumentUpdateTask.
            _rootErrorList = hlDataAccess.GetAllRootInitializationErrors();

            var docUpdateDAO = new DocumentUpdateDataAccess(Session.DataSourceName);
            // One chunk manager serves every document type, and each keyword pass calls LoadChunks
            // for its type before pulling chunks.
            var chunkManager = new ProcessingChunkManager(TaskDisplayName, Session.ID, true, docUpdateDAO, DOCUMENT_RESULTS_LOAD_BLOCK_SIZE);

            foreach (var docType in DocumentType.GetDocumentTypes(Session.DataSourceName))
            {
                if (cancelRequested.IsCancellationRequested)
                {
                    break;
                }
                // A type is skipped unless some metadata entry has both its primary and assigning
                // authority keyword types on it. That entry need not be enabled for processing.
                if (metaDataList.Any(md => docType.KeywordTypes.Find(md.PrimaryKeywordTypeID) != null && docType.KeywordTypes.Find(md.AssigningAuthorityKeywordTypeID) != null))
                {
                    // The lock is taken as the session's user. A null lock skips the type for this
                    // run; it is not retried.
                    using (var lockObj = _leaseLockProvider.AcquireLock(LeaseLock.LockType.DocType, docType.ID, new Actor(new InternalID<IActor>(Session.User.ID))))
                    {
                        if (lockObj != null)
                        {
                            processDocumentType(docType, metaDataList, queueManager, chunkManager, cancelRequested);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs one full pass over the type for each enabled entry, so a type is scanned once per
        /// enabled entry, each pass filtered on that entry's assigning authority keyword.
        /// </summary>
        private void processDocumentType(DocumentType docType, IEnumerable<IAssigningAuthorityMetaData> metaDataList, ProcessingQueueManager queueManager, ProcessingChunkManager chunkManager, CancellationToken cancelRequested)
        {
            foreach (var meta in metaDataList.Where(md => md.ProcessFieldInitialization))
            {
                if (cancelRequested.IsCancellationRequested)
                {
                    break;
                }

                processDocumentTypeKeywordType(meta, docType, metaDataList, queueManager, chunkManager, cancelRequested);
            }
        }

        private void processDocumentTypeKeywordType(IAssigningAuthorityMetaData meta,
            DocumentType docType,
            IEnumerable<IAssigningAuthorityMetaData> metaDataList,
            ProcessingQueueManager queueManager,
            ProcessingChunkManager chunkManager,
            CancellationToken cancelRequested)
        {
            // The override covers the whole pass, including every query issued from
            // loadDocumentIDRange.
            using (Session.Security.OverrideDocumentQuerySecurityChecks())
            {
                var docUpdateDAO = new DocumentUpdateDataAccess(Session.DataSourceName);

                // Chunk minimums are exclusive because the query starts at MinimumID + 1, so
                // starting one below the smallest ID keeps that document: a smallest ID of 500
                // gives a first query from 500.
                chunkManager.LoadChunks(docUpdateDAO.GetMinimumIDForDocumentType(docType.ID) - 1, docType.ID);

                var done = false;
                var noMoreData = false;
                // Each turn does one of three things: refill while data remains and fewer than 200
                // IDs are in flight, finish once no data remains and the backlog is empty, or
                // sleep 100 ms. Progress is reported on every turn, including the turns that
                // sleep.
                while (!cancelRequested.IsCancellationRequested && !done)
                {
                    if (!noMoreData && _processingIDs.Count < MINIMUM_QUEUE_THRESHOLD)
                    {
                        if (!loadDocumentIDRange(meta, docType, metaDataList, queueManager, chunkManager, cancelRequested))
                        {
                            noMoreData = true;
                        }
                    }
                    else if (noMoreData && _processingIDs.Count == 0)
                    {
                        done = true;
                    }
                    else
                    {
                        System.Threading.Thread.Sleep(PROCESS_SLEEP_TIME);
                    }

                    updateProgressInformation(string.Format("Processed {0} documents.", queueManager.TotalItemsProcessed));
                }

                // Drops the backlog on cancellation; callbacks that arrive later remove IDs that
                // are no longer listed.
                if (cancelRequested.IsCancellationRequested)
                {
                    lock (_idLocker)
                    {
                        _processingIDs.Clear();
                    }
                }
            }
        }

        /// <summary>
        /// Fetches and queues one chunk. It returns true only when the chunk had a nonzero
        /// MaximumID and the query ran without cancellation; false ends loading for the pass.
        /// </summary>
        private bool loadDocumentIDRange(IAssigningAuthorityMetaData meta,
            DocumentType docType,
            IEnumerable<IAssigningAuthorityMetaData> metaDataList,
            ProcessingQueueManager queueManager,
            ProcessingChunkManager chunkManager,
            CancellationToken cancelRequested)
        {
            var hasMoreDataToLoad = false;

            var assignedChunk = chunkManager.GetNextChunk(docType.ID);
            if (assignedChunk == null)
            {
                return false;
            }

            var maximumID = assignedChunk.MaximumID;
            // A MaximumID of 0 marks the open-ended last chunk. For example, a chunk with minimum
            // 20000 and a type maximum of 23456 queries 20001 to 23456 and returns false.
            if (maximumID == 0)
            {
                var docUpdateDAO = new DocumentUpdateDataAccess(Session.DataSourceName);
                maximumID = docUpdateDAO.GetMaximumIDForDocumentType(docType.ID);
            }
            else
            {
                hasMoreDataToLoad = true;
            }
            var query = new DocumentQuery(Session);
            query.AddDocumentType(docType);
            // Selects only documents whose assigning authority keyword is neither null nor blank.
            query.AddKeyword<string>(meta.AssigningAuthorityKeywordTypeID, string.Empty, KeywordOperator.DoesNotEqualNullOrBlank, KeywordRelation.And);
            query.AddIDRange(assignedChunk.MinimumID + 1, maximumID);
            // Full documents are returned without sorting and without security keyword filtering.
            query.ConsumeQuery = false;
            query.IgnoreSecurityKeywords = true;
            query.AllowSort = false;
            query.ReturnItemNumOnly = false;

            var results = query.Execute();
            // A null result ends loading for the pass, the same as an exhausted chunk list.
            if (results == null || cancelRequested.IsCancellationRequested)
            {
                return false;
            }

            var items = new List<Document>(results);

            if (items.Count > 0)
            {
                // IDs are registered before their tasks are queued, so a fast callback never tries
                // to remove an ID that has not been added yet.
                lock (_idLocker)
                {
                    _processingIDs.AddRange(items.Convert(id => id.ID));
                }

                var session = new AttachmentSession(Session);

                // Every task gets its own trusted session from one AttachmentSession, plus the
                // full metadata list and the shared error list.
                var taskEnumerable = items.Convert(d => new DocumentUpdateTask(session.GetNewTrustedSession(), d, metaDataList, _rootErrorList));
                queueManager.AddItems(taskEnumerable, ItemFinishedProcessingCallbackDelegate);
            }

            return hasMoreDataToLoad;
        }

        /// <summary>
        /// The lock serializes the count update, the record save and the ID removal across
        /// callbacks. ElapsedTime is measured from the start of UpdateDocuments, not from the start
        /// of the pass.
        /// </summary>
        private void ItemFinishedProcessingCallbackDelegate(DocumentUpdateTask task)
        {
            Guard.VerifyArgumentNotNull(task, nameof(task));

            lock (_idLocker)
            {
                if (task.DocumentUpdated)
                {
                    _rootInitializerTask.RecordCount++;
                }
                _rootInitializerTask.ElapsedTime = _documentUpdateTimer.ElapsedMilliseconds;
                _rootInitializerTask.Save();
                _processingIDs.Remove(task.Document.ID);
            }
        }

        /// <summary>
        /// Reports nothing when no progress reporter was given.
        /// </summary>
        private void updateProgressInformation(string status)
        {
            if (_progressInfo != null)
            {
                _progressInfo.Report(new SchedulerProgressInfo(status));
            }
        }
    }
}

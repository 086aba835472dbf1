using Meldanix.Core.Data;
using Meldanix.Core.License;
using Meldanix.Core.Routing.Processors;
using Meldanix.Scanning.OnBase;
using System.Security.Cryptography;
using Schema = FenteLor;

namespace Meldanix.Core.Batch
{
    using Meldanix.BarCodes;
    using Meldanix.Common;
    using Meldanix.Common.Core;
    using Meldanix.Common.Core.Keywords;
    using Meldanix.Common.Core.Model.DocumentSeparation;
    using Meldanix.Core;
    using Meldanix.Core.Audit;
    using Meldanix.Core.Batch.Audit;
    using Meldanix.Core.Batch.Routing;
    using Meldanix.Core.CoreServices;
    using Meldanix.Core.Data;
    using Meldanix.Core.Routing;
    using Meldanix.Logging;
    using Meldanix.Types;
    using Guard = Meldanix.Common.Guard;
    using FailureOptions = Meldanix.FailureOptions;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Text;
    using System.Threading;

    public class BatchScan : CoreDataObjectContainerSessionBased<Schema.archivedqueue>,
                             IBatch,
                             ILockable,
                             IAutoNameable,
                             ISessionBasedContainer<Document>
    {
        private static readonly object _lock = new object();
        private ScanQueue _scanQueue;
        protected string lockedByUsername;
        private ScanQueueProcess _scanQueueProcess;
        private CustomBatchFlags _customBatchFlags;

        [Obsolete("Do not use.", true)]
        public BatchScan()
        {
        }

        private BatchScan(Session session, ScanQueue queue)
        {
            Session = session;
            ScanQueue = queue;
        }

        internal BatchScan( Session session, Schema.archivedqueue dataObject )
            : base( dataObject )
        {
            Session = session;
        }

        /// <summary>
        ///  Batch Lock
        /// </summary>
        /// <param name="session"></param>
        /// <param name="dataObject"></param>
        /// <param name="username"></param>
        internal BatchScan( Session session, Schema.archivedqueue dataObject , string username)
            : base( dataObject )
        {
            Session = session;
            LockedByUsername = username;
        }
        
        #region CoreDataObjectContainerSessionBased Static Methods

        /// <summary>
        /// Constructor for a batch object with Id
        /// </summary>
        /// <param name="session">session</param>
        /// <param name="batchID">batch Id</param>
        /// <returns>batch scan</returns>
        public static BatchScan FromID( Session session, long batchID )
        {
            BatchScanDataAccess access = new BatchScanDataAccess(session);
            BatchScan batch = access.GetBatchByID( batchID );

            // Unless batch query security is overridden, a batch whose queue the user cannot see
            // comes back as null, exactly as if it did not exist. A batch with no queue is always
            // returned.
            if ( batch != null && !session.Security.IsBatchQuerySecurityOverridden() && batch.ScanQueue != null
                && ScanQueue.GetScanQueues(session).Find(batch.ScanQueue.ID) == null)
            {
                batch = null;
            }

            return batch;
        }

        /// <summary>
        /// Create a new batch from an existing batch.  This can be used to create
        /// ad-hoc batches without populating the Scanner registry hive with
        /// pre-determined queues and scan processes
        /// </summary>
        /// <param name="session">Current ServerSession</param>
        /// <param name="createNewBatchProps">Create new Batch Properties</param>
        /// <param name="documents">List of documents to create new batch from</param>
        /// <returns>new batch</returns>
        public static BatchScan CreateBatchFromExisting( Session session, CreateBatchFromExistingProperties createNewBatchProps, List<Document> documents = null)
        {
            Guard.VerifyArgumentNotNull(session);
            Guard.VerifyArgumentNotNull(createNewBatchProps);


            // Batches created from an existing batch are always flagged as upload imports,
            // whatever flags the source batch had.
            BatchScan batch = internalCreateBatch( session, createNewBatchProps.TargetQueue, CustomBatchFlags.UploadImport);

            batch.Name = createNewBatchProps.Name;
            batch.StartDate = createNewBatchProps.StartDate;
            long numberOfPages = 0;
            if (documents != null)
            {
                foreach (Document doc in documents)
                {
                    Rendition rendition = doc.DefaultRenditionOfLatestRevision;

                    // PDF page counts come from the rendition itself, while other file types count
                    // their stored pages.
                    if (rendition.FileTypeID == (long)FileTypes.PDF)
                    {
                        numberOfPages += rendition.GetPageCount(session);
                    }
                    else
                    {
                        numberOfPages += rendition.Pages.LongCount();
                    }
                }

            }

            //Some things are tricky to log in upload import where we don't necessarily fully set up the context for calling the upload endpoint without  scanning.
            //For now let just log parent batch ID and number of pages uploaded.
            ScanningLogAuditEntry.LogBatchAction(batch, ScanningLogAuditEntry.Actions.UploadBatch, ScanningLogAuditEntry.Subactions.CreatedFromBatchID, documents?.Count, numberOfPages, createNewBatchProps.PreviousBatchID); // documents?.Count - documents cam be null, since we not pass them for child batches for qa rescan

            return batch;
        }

        /// <summary>
        /// Creates a new batch object using the supplied Session and ScanQueue objects
        /// </summary>
        /// <param name="session">The current ServerSession object</param>
        /// <param name="queue">The ScanQueue that this batch will belong to</param>
        /// <returns>A new batch scan</returns>
        /// <remarks>
        /// The Session and Queue objects are required
        /// </remarks>
        public static BatchScan CreateBatch( Session session, ScanQueue queue, CustomBatchFlags customBatchFlags = CustomBatchFlags.UploadImport)
        {
            var batch = internalCreateBatch(session, queue, customBatchFlags);
            
            ScanningLogAuditEntry.Subactions? subAction = GetSubactionForCustomBatchFlag(customBatchFlags);
            ScanningLogAuditEntry.LogBatchAction(batch, ScanningLogAuditEntry.Actions.CreateBatch, subAction);

            return batch;
        }

        public static void CheckAndExecuteAwaitingCommitProcessor(Session session, BatchScan batch)
        {
            Guard.VerifyArgumentNotNull(session);
            Guard.VerifyArgumentNotNull(batch);

            var docSet = BatchDocumentSet.GetBatchDocSetAwaitingCommitByBatchId(session, batch.ID);
            // Queue ID 0 is passed when the batch has no queue.
            var queueId = batch.ScanQueue != null ? batch.ScanQueue.ID : 0;
            if (docSet!=null)
            {
                new AwaitingCommitProcessor(new BasicProcessorSettings(queueId)).ExecuteProcess(session, docSet);
            }
        }

        private static ScanningLogAuditEntry.Subactions? GetSubactionForCustomBatchFlag(CustomBatchFlags flag)
        {
            switch (flag)
            {
                case CustomBatchFlags.ScannedByHand:
                    return ScanningLogAuditEntry.Subactions.CreatedFromScanner;
                case CustomBatchFlags.Sweep:
                    return ScanningLogAuditEntry.Subactions.CreatedFromSweep;
                case CustomBatchFlags.Api:
                    return ScanningLogAuditEntry.Subactions.CreatedByAPI;
                case CustomBatchFlags.FileImport:
                    return ScanningLogAuditEntry.Subactions.CreatedFromScanFromDisk;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Creates and persists a new batch in IncompleteImmutableBatch status with a fresh batch
        /// number. Start and end dates use data source time, not local time. The batch is written
        /// by the forced status change, so it has a stored row and ID before any caller uses it.
        /// </summary>
        private static BatchScan internalCreateBatch( Session session, ScanQueue queue, CustomBatchFlags customBatchFlags = CustomBatchFlags.UploadImport )
        {
            Guard.VerifyArgumentNotNull( session );
            Guard.VerifyArgumentNotNull( queue );

            BatchScanDataAccess dataAccess = new BatchScanDataAccess( session );
            BatchScan batch = new BatchScan( session, queue );
            batch.ID = dataAccess.GenerateBatchNumber();

            batch.StartDate = DataSource.GetDataSourceTime( session.DataSourceName );
            batch.EndDate = DataSource.GetDataSourceTime( session.DataSourceName );
            batch.UserID = session.User.ID;
            batch.WorkstationID = session.Workstation.ID;

            // Custom batch flags are recorded only for custom-process queues that have an active
            // scan process.
            if ( batch.ScanQueue.CustomScanProcess )
            {
                var csp = ScanQueueProcess.GetActiveFromScanQueueID( session , batch.ScanQueue.ID );
                if (csp != null)
                {
                    setCustomBatchFlags(session, csp.ID, batch, customBatchFlags);
                }
            }

            // D49793 Sweep frequently crashed after saving batch. We have usages where the batch doesn't get ID (mainly for external data processing from ECM API) so it make to save batch once status and batch ID is set
            ScanProcessManager.ForceBatchToStatus( session , batch , BatchStatus.IncompleteImmutableBatch );

            return batch;
        }
        /// <summary>
        /// DIS-Test moved MarkDocumentsUnindexed to Data Access call
        /// </summary>
        public static void MarkDocumentsUnindexed(Session session, long batchnum)
        {
            DocumentDataAccess dataAccess = new DocumentDataAccess(session);
            dataAccess.MarkDocumentsUnindexed(batchnum);
        }

        /// <summary>
        /// Gets a list of Batches for the specified scanqueue
        /// </summary>
        /// <param name="session">Datasource Connection</param>
        /// <param name="queuenum">Scan Queue ID</param>
        /// <returns>List of batches sorted by ID</returns>
        public static IOrderedEnumerable<BatchScan> GetScanBatchesByScanQueue( Session session, long queuenum )
        {
            var dataAccess = new BatchScanDataAccess( session );
            return dataAccess.GetBatchesByScanQueue( queuenum );
        }

        /// <summary>
        /// Gets a list of Batches for the specified scanqueue
        /// </summary>
        /// <param name="session">Datasource Connection</param>
        /// <param name="queuenum">Scan Queue ID</param>
        /// <returns>List of batches sorted by ID</returns>
        public static IEnumerable<(BatchScan Batch, long ServerTimeZoneOffset, string ServerTimeZoneName)> GetScanBatchesByScanQueueAndStatuses(Session session, long queuenum, IEnumerable<long> statusIDs)
        {
            var dataAccess = new BatchScanDataAccess(session);
            return dataAccess.GetBatchesByScanQueueAndStatuses(queuenum, statusIDs);
        }

        /// <summary>
        /// Gets a list of Batches for the specified custom scanqueue
        /// </summary>
        /// <param name="session">Datasource Connection</param>
        /// <param name="queuenum">Scan Queue ID</param>
        /// <returns>List of batches sorted by LastUpdated Timestamp</returns>
        public static IEnumerable<(BatchScan Batch, long ServerTimeZoneOffset, string ServerTimeZoneName)> GetScanBatchesByCustomScanQueue(Session session, long queuenum)
        {
            var dataAccess = new BatchScanDataAccess(session);
            return dataAccess.GetBatchesByCustomScanQueue(queuenum);
        }

        /// <summary>
        /// Builds a 64-bit fingerprint of the batch as it is shown to a client, so a caller can
        /// compare two values to tell whether anything visible has changed. The fields are joined
        /// with '|', encoded as UTF-8 and hashed with SHA-256. The 32-byte digest is cut into four
        /// 8-byte slices, each slice is read as an Int64 in machine byte order, and the four values
        /// are XORed together. If any joined field changes, the result changes with near certainty,
        /// so the field order must stay fixed for values to remain comparable.
        /// </summary>
        public static long GetHashCode (BatchScan bs, long action, bool doubleClickIndex, long? totalDocuments, bool? reorderRestricted)
        {
            StringBuilder sb = new StringBuilder ();

            sb.Append (bs.ID.ToString () + "|");
            sb.Append (bs.Name + "|");
            sb.Append (BelviZaEmptyTime.ToEpochTime (bs.StartDate).ToString () + "|");
            sb.Append (bs.Status.ToString () + "|");
            sb.Append (action.ToString () + "|");
            sb.Append (bs.UnindexedDocuments.ToString () + "|");
            sb.Append (doubleClickIndex.ToString () + "|");
            sb.Append (bs.LockedByUsername + "|");
            sb.Append (totalDocuments.HasValue ? totalDocuments.GetValueOrDefault ().ToString () : string.Empty + "|");
            sb.Append (reorderRestricted.HasValue ? reorderRestricted.GetValueOrDefault ().ToString () : string.Empty + "|");

            var myStr = Encoding.UTF8.GetBytes (sb.ToString ());
            var md5 = new SHA256Cng ();
            // SHA-256 always yields 32 bytes, so this gives exactly four Int64 values; Aggregate
            // without a seed starts from the first value and XORs in the remaining three.
            return md5.ComputeHash (myStr) //XOR hashes together
                               .Slice (8) //Partition bytes into sets of 8
                               .Select (slice => BitConverter.ToInt64 (slice.ToArray (), 0)) //Convert sets of 8 into Int64
                               .Aggregate ((long sum, long index) => sum ^ index); //Compute the XOR of all Int64 values
        }

        /// <summary>
        /// Gets a BatchScanList for the specified ScanQueueList by status
        /// </summary>
        /// <param name="session">Session Object</param>
        /// <param name="status">Status Object</param>
        /// <param name="scanQueues">ScanQueue List Object</param>
        /// <returns>Batchscanlist Object</returns>
        public static BatchScanList GetScanBatchesByStatus( Session session , long status, ScanQueueList scanQueues)
        {
            var dataAccess = new BatchScanDataAccess(session);
            return dataAccess.GetBatchesByScanQueuesByStatus(scanQueues, status);
        }

        /// <summary>
        /// Gets a BatchScanList for the specified ScanQueueList by status
        /// </summary>
        /// <param name="session">Session Object</param>
        /// <param name="status">Status Object</param>
        /// <param name="scanQueues">ScanQueue List Object</param>
        /// <param name="nextBatchToLoad">the next batch to load</param>
        /// <param name="dateRange">date range to search with</param>
        /// <param name="idRange">id range to search with</param>
        /// <param name="batchName">batch name to search with</param>
        /// <param name="queueName">queue name to search with</param>
        /// <returns>Batchscanlist Object</returns>
        public static BatchScanList GetScanBatchesByStatusChunkRange(Session session, long status, ScanQueueList scanQueues,
                                                                     long nextBatchToLoad, DateRange dateRange, IDRange idRange, string batchName, string queueName)
        {
            var dataAccess = new BatchScanDataAccess(session);
            return dataAccess.GetBatchesByScanQueuesByStatusChunkRange(scanQueues, status, nextBatchToLoad, dateRange, idRange, batchName, queueName);
        }

        /// <summary>
        /// Gets a BatchScanList for the specified ScanQueueList filtered by scanning statuses
        /// </summary>
        /// <param name="session">Session Object</param>
        /// <param name="scanQueues">ScanQueue List Object</param>
        /// <param name="statuses">Statuses to match</param>
        /// <returns>Batchscanlist Object</returns>
        public static BatchScanList GetScanBatchesByScanQueuesAndStatuses(Session session, ScanQueueList scanQueues, IEnumerable<long> statuses)
        {
            var dataAccess = new BatchScanDataAccess(session);
            return dataAccess.GetBatchesByScanQueuesByStatuses(scanQueues, statuses);
        }

        /// <summary>
        /// Retrieve the next unlocked batch among the provided scan queue list that
        /// has a status of the optional status value, or a status to match a given BatchDocumentAction.
        /// The batch numbers are then compared to the provide batch number.  If batchNum
        /// is provided, the batch returned will be the next batch based on batch number
        /// 
        /// If batchNum is not provided, the batch returned is the one with the lowest
        /// batch number
        /// This method also overrides the security query
        /// </summary>
        /// <param name="session">DataSource session for this call</param>
        /// <param name="scanQueueList">queues to filter the query by</param>
        /// <param name="batchNum">optional batch number filter</param>
        /// <param name="docAction">batch document action to match BatchStatus with</param>
        /// <param name="status">optional batch status to override any queries made w/ batchDocAction</param>
        /// <returns>The next unlocked batch with the specified state match</returns>
        public static BatchScan GetNextUnlockedBatch( Session session , ScanQueueList scanQueueList , long batchNum , BatchDocumentAction docAction, long status )
        {
            // Only statuses that the scan process for these queues actually uses are searched.
            // When none match, null is returned without querying for batches.
            ScanProcessManager processManager = new ScanProcessManager(session);
            ScanProcess process = processManager.FilterScanProcessFromScanQueueList(scanQueueList);
            List<BatchStatus> validStates = new List<BatchStatus>();

            if (docAction != BatchDocumentAction.NotSupported)
            {
                //Get All BatchStatus Options from DocStatus
                validStates = ScanProcess.GetBatchStatusListByBatchDocumentAction(docAction).Where(statusID => process.Any(match => match.StatusID == (long)statusID)).ToList();
            }
            else
            {
                // Without a document action, the single status argument must appear in the
                // process, otherwise nothing is searched.
                if (process.Any(match => match.StatusID == status))
                {
                    validStates = new List<BatchStatus> { (BatchStatus)status };
                }
            }
            
            if (validStates.Count == 0)
            {
                return null;
            }

            var dataAccess = new BatchScanDataAccess(session);
            BatchScan batch = dataAccess.GetNextUnlockedBatch( scanQueueList , batchNum , validStates );

            return batch;
        }

        /// <summary>
        /// Gets the min and max batch number within a ScanQueue by status and the ScanQueues specified
        /// </summary>
        /// <param name="session">DataSource Session</param>
        /// <param name="scanQueues">ScanQueue list object</param>
        /// <param name="status">Status to match</param>
        /// <returns>Int Tuple representing Minvalue and MaxValue</returns>
        public static Tuple<long, long> GetBatchNumMinMaxByQueuesAndStatus(Session session, ScanQueueList scanQueues, long status)
        {
            var dataAccess = new BatchScanDataAccess(session);
            return dataAccess.GetMinMaxBatchNumByStatusAndQueues(scanQueues, status);
        }

        public static Tuple<long, long> GetMinMaxCommittedBatchNumByQueues(Session session, ScanQueueList scanQueues)
        {
            var dataAccess = new BatchScanDataAccess(session);
            return dataAccess.GetMinMaxCommittedBatchNumByQueues(scanQueues);
        }
        /// <summary>
        /// Gets the count of batches by scanqueue list and an optional status
        /// </summary>
        /// <param name="session">DataSource Session</param>
        /// <param name="scanQueues">Scan Queue List</param>
        /// <param name="status">Optional Status</param>
        /// <returns></returns>
        public static long GetBatchCountByStatusScanQueue(Session session, ScanQueueList scanQueues, long status, DateRange dateRange, IDRange idRange, string batchName, string queueName)
        {
            var dataAccess = new BatchScanDataAccess(session);
            return dataAccess.GetBatchCountByStatusScanQueue(scanQueues, status, dateRange, idRange, batchName, queueName);
        }
        public static long GetCommittedBatchCountByScanQueues(Session session, ScanQueueList scanQueues, DateRange dateRange, IDRange idRange, string batchName, string queueName)
        {
            var dataAccess = new BatchScanDataAccess(session);
            return dataAccess.GetCommittedBatchCountByScanQueue(scanQueues, dateRange, idRange, batchName, queueName);
        }

        /// <summary>
        /// Gets a list of Batches for a specified ScanQueue
        /// </summary>
        /// <param name="session">Datasource Connection</param>
        /// <param name="scanQueues">Scan Queue List</param>
        /// <returns>List of batches sorted by Batch ID</returns>
        public static BatchScanList GetScanBatchesByScanQueues(Session session, ScanQueueList scanQueues)
        {
            var access = new BatchScanDataAccess(session);
            return access.GetBatchesByScanQueues(scanQueues);
        }

        public static Dictionary<BatchScan, bool> GetScanBatchesByIDs(Session session, IEnumerable<long> batchIDs)
        {
            Dictionary<BatchScan, bool> batches = new Dictionary<BatchScan, bool>();

            BatchScanDataAccess access = new BatchScanDataAccess(session);
            BatchScanList batchList = access.GetBatchesByIDs(batchIDs);

            if (session.Security.IsBatchQuerySecurityOverridden())
            {
                foreach (var batch in batchList)
                {
                    batches.Add(batch, true);
                }
            }
            else
            {
                foreach (var batch in batchList)
                {
                    // The value records whether the user may see the batch's queue. Every batch
                    // found is still returned, so callers must honour false themselves. A batch
                    // with no queue counts as visible.
                    if (batch.ScanQueue != null && ScanQueue.GetScanQueues(session).Find(batch.ScanQueue.ID) == null)
                    { 
                        batches.Add(batch, false);
                    }
                    else
                    {
                        batches.Add(batch, true);
                    }
                }
            }

            return batches;
        }

        public static CommittedBatchScanList GetCommittedBatchesByScanQueues(Session session, ScanQueueList scanQueues)
        {
            BatchScanDataAccess access = new BatchScanDataAccess(session);
            return access.GetCommittedBatchesByScanQueue(scanQueues);
        }

        public static long GetScanBatchCountByStatusAndScanQueues(Session session, long status, ScanQueueList scanqueues)
        {
            long count = 0;
            var dataAccess = new BatchScanDataAccess(session);
            BatchScanList batchList = dataAccess.GetBatchesByStatus(status);

            HashSet<long> queueIds = new HashSet<long>();
            foreach (ScanQueue queue in scanqueues)
            {
                queueIds.Add(queue.ID);
            }

            foreach (BatchScan batch in batchList)
            {
                if ( (batch.ScanQueue != null) && queueIds.Contains(batch.ScanQueue.ID) )
                    ++count;
            }

            return count;
        }

        public static bool DoesBatchContainAnyLockedDocSets(Session session, BatchScan batch)
        {
            BatchDocumentSetList dsl = BatchDocumentSet.GetBatchDocSetsByBatchId(session, batch.ID);
            LockableItem currentLock;
            if (dsl != null)
            {
                return dsl.Any(set => set.IsLocked(session, out currentLock));
            }

            return false;
        }

    /// <summary>
    /// Gets a list of document info for documents that match the keyword values provided
    /// </summary>
    /// <param name="session">current datasource connection</param>
    /// <param name="document">The new document that is not yet committed</param>
    /// <param name="docType">doctype we want to join</param>
    /// <param name="krList">keyword values</param>
    /// <returns></returns>
        public static List<Meldanix.Scanning.OnBase.MatchingDocumentInfo> GetExistingDocumentsMatchedOnKeywords(Session session, Document document, DocumentType docType, KeywordRecordList krList, AppendAndRevisionSettings settings, bool matchWithSelf = false)
        {            
            List<Meldanix.Scanning.OnBase.MatchingDocumentInfo> allMatchingDocs = new List<Meldanix.Scanning.OnBase.MatchingDocumentInfo>();
                
            // If there are no settings set then there are no matching docs, so just return an empty list.
            // Also there could be matching docs discovered, but no matching keywords. So we cannot display it.
            if (settings == null || (!settings.AppendMatchingDocuments && !settings.CheckPreviousRevision) || krList.Count == 0)
                return allMatchingDocs;
            
            //If either of these bool's are flagged, check against only unique keywords
            KeywordTypeList uniqueKeywordTypes = new KeywordTypeList();
            // Matching uses only the unique-check keyword types when append is limited to unique
            // values, or when only the previous-revision check is enabled. Otherwise all supplied
            // keywords are used.
            if (settings.AppendMatchingUniqueOnly || (!settings.AppendMatchingDocuments && settings.CheckPreviousRevision) )
            {
                foreach (KeywordType kt in docType.KeywordTypes)
                {
                    if ( kt.ForUniqueDocumentCheck(docType) )
                        uniqueKeywordTypes.Add(kt);
                }
            }

            var dq = new DocumentQuery(session);
            // The result set is read twice (count, then rows), so it must not be consumed, and
            // security keywords are ignored so matches outside the user's keyword security are
            // still found.
            dq.ConsumeQuery = false;
            dq.IgnoreSecurityKeywords = true;
            dq.AddDocumentType(docType.ID);

            if (uniqueKeywordTypes.Count == 0)
                dq.AddKeywordRecordListToDocumentQueryWithFilter(krList, null);
            else
            { 
                if (!dq.AddKeywordRecordListToDocumentQueryWithFilter(krList, uniqueKeywordTypes))
                {
                    return allMatchingDocs; 
                } 
            }

            long documentCount = dq.ExecuteCount();
            using (DocumentResults documents = dq.Execute())
            {
                // Append needs exactly one match. With two or more matches, only the revision
                // check can report anything.
                bool appendIndex = documentCount == 1 && settings.AppendMatchingDocuments;
                bool hasIndex = documentCount > 0 && settings.CheckPreviousRevision;

                bool isRevisable = false;
                bool isRenditionable = false;
                // Revision and rendition rights are evaluated only when append does not apply;
                // otherwise both stay false.
                if (!appendIndex && hasIndex)
                {
                    var docTypePrivilege = LicenseManager.GetLicenseManager(session.DataSourceName).IsProductLicenseAccessible(session, ProductType.Renditions) &&
                                                User.GetDocumentTypePrivileges(session, DocumentPrivilege.CreateRevision, docType.ID);
                    isRevisable = docTypePrivilege && docType.Options.Revisable;
                    isRenditionable = docTypePrivilege && docType.Options.Renditionable;
                }

                FileType fileType;
                using (session.Security.OverrideClientPrivilegeChecks(new List<ClientPrivilege> { ClientPrivilege.ConfigureBatchSettings, ClientPrivilege.RouteBatch }))
                {
                    //Version 1: Pure APQ ingestion, Filetype matches new doc which means append
                    //Version 2: Pure APQ ingestion, Filetype is different, could be a rendition
                    //Version 3: APQ doc sep to QA as doc tiles, first tile being checked for dupes
                    fileType = document != null ? FileType.GetFileTypesForSystem(session.DataSourceName).Find(document.DefaultRenditionOfLatestRevision.Pages.FirstOrDefault().FileTypeID) : docType.FileType;
                }

                foreach (Document matchingDocument in documents)
                {
                    // The document being matched is skipped unless matchWithSelf is set.
                    if (document == null || (matchingDocument.ID != document.ID) || matchWithSelf)
                    {
                        using (session.Security.OverrideDocumentTypePrivilegeChecks( new List<DocumentPrivilege>{ DocumentPrivilege.ModifyDocument , DocumentPrivilege.StoreDocumentRendition }))
                        {
                            // Append applies only when the match's file type equals the new one;
                            // otherwise the match falls through to the revision check.
                            if (appendIndex && matchingDocument.DefaultRenditionOfLatestRevision.FileType == fileType)
                            {
                                allMatchingDocs.Add(CreateAppendTargetDocInfo(matchingDocument));
                                continue;
                            }
                            if (hasIndex)
                            {
                                // First check to see if this document type is revisionable or renditionable and that a matching filetype
                                // combined with the revision is different from the document matched. Pertains to ingestion checks only.
                                if (docType.Options.Revisable || (isRenditionable && matchingDocument.LatestRevision.Renditions.Find(fileType.ID) == null))
                                {
                                    allMatchingDocs.Add(CreateRevisionDocInfo(matchingDocument, isRevisable, isRenditionable && matchingDocument.LatestRevision.Renditions.Find(fileType.ID) == null));
                                }
                            }
                        }
                    }
                }
            }

            return allMatchingDocs;
        }

        /// <summary>
        /// Reads append and revision settings from the document tile step or the document
        /// separation step on custom-process queues, and from the queue itself otherwise. A custom
        /// queue with any other step, or no step, gets all settings false.
        /// </summary>
        public static AppendAndRevisionSettings GetAppendAndRevisionSettings(ScanQueue scanQueue, BatchDocumentStep batchDocStep)
        {
            Guard.VerifyArgumentNotNull(scanQueue, nameof(scanQueue));

            AppendAndRevisionSettings settings = new AppendAndRevisionSettings();
            if (scanQueue.CustomScanProcess)
            {
                // First look for a Doc Tile Step and get the settings from there, otherwise Doc Sep Step settings.
                if (batchDocStep != null && batchDocStep.Action == BatchDocumentAction.DocumentTile)
                {
                    settings.AppendMatchingDocuments = batchDocStep.Settings?.ActionSettings.Contains((long)DocumentSeparationEngine.DocSepStepOption.SearchForMatchingIndexOption) ?? false;
                    settings.AppendMatchingUniqueOnly = batchDocStep.Settings?.ActionSettings.Contains((long)DocumentSeparationEngine.DocSepStepOption.DoNotDuplicateIndexesOption) ?? false;
                    settings.CheckPreviousRevision = batchDocStep.Settings?.ActionSettings.Contains((long)DocumentSeparationEngine.DocSepStepOption.CheckForPreviousRevisionTileOption) ?? false;
                }
                else if (batchDocStep != null && batchDocStep.Action == BatchDocumentAction.DocumentSeparation)
                {
                    settings.AppendMatchingDocuments = batchDocStep.Settings?.ActionSettings.Contains((long)DocumentSeparationEngine.DocSepStepOption.AppendAndRevisionOption) ?? false;
                    settings.AppendMatchingUniqueOnly = batchDocStep.Settings?.ActionSettings.Contains((long)DocumentSeparationEngine.DocSepStepOption.NoAppendAndRevisionDuplicateIndexesOption) ?? false;
                    settings.CheckPreviousRevision = batchDocStep.Settings?.ActionSettings.Contains((long)DocumentSeparationEngine.DocSepStepOption.CheckForPreviousRevisionOption) ?? false;
                }
            }
            else
            {
                settings.AppendMatchingDocuments = scanQueue.AppendMatchingDocuments;
                settings.AppendMatchingUniqueOnly = scanQueue.AppendMatchingUniqueOnly;
                settings.CheckPreviousRevision = scanQueue.CheckPreviousRevision;
            }
            return settings;
        }

        private static MatchingDocumentInfo CreateRevisionDocInfo(Document document, bool isRevisable, bool isRenditionable)
        {
            var revisionDocInfo = new MatchingDocumentInfo
            {
                ID = document.ID,
                CanCreateRendition = isRenditionable,
                Name = document.NameLocalized,
                DocumentDate = document.DocumentDate,
                CanCreateRevision = isRevisable,
                CanCreateAppendRevision = isRevisable && document.DocumentType.FileTypeID == 2
            };

            UserInfo user = UserInfo.FromID(document.Session, document.UserID);
            revisionDocInfo.Creator = user != null ? user.DisplayName : string.Empty;
            revisionDocInfo.IsLocked = CheckOutItemPersistent.IsDocumentCheckedOut(document.Session, document.ID) || document.IsLocked(LockTypes.Revision | LockTypes.Edit | LockTypes.Annotation);

            return revisionDocInfo;
        }

        private static MatchingDocumentInfo CreateAppendTargetDocInfo(Document document)
        {
            return new MatchingDocumentInfo() { ID = document.ID };
        }

        /// <summary>
        /// Deletes a page in an existing document
        /// </summary>
        /// <param name="session">Session</param>
        /// <param name="documentID">Document ID</param>
        /// <param name="pageID">ID of the page you want to delete</param>
        /// <returns>Result set containing booleans if the page was deleted and if the batch was purged</returns>
        public static PageDeletionResult DeleteDocumentPage(Session session, long documentID, int pageID)
        {
            Document doc = Document.FromID(session, documentID);
            return DeleteDocumentPage( session , doc, pageID );
        }

        /// <summary>
        /// Deletes a page in an existing document
        /// </summary>
        /// <param name="session">Session</param>
        /// <param name="document">Document</param>
        /// <param name="pageID">ID of the page you want to delete</param>
        /// <returns>Result set containing booleans if the page was deleted and if the batch was purged</returns>
        internal static PageDeletionResult DeleteDocumentPage( Session session , Document document, int pageID )
        {
            PageDeletionResult result = new PageDeletionResult();

            if (document != null)
            {
                Rendition docRend = document.DefaultRenditionOfLatestRevision;
                IDisposable securityOverride;

                // A multi-page document loses only the requested page. The last remaining page is
                // removed by deleting the whole document from its batch, which may purge the now
                // empty batch. A document with no pages is left unchanged.
                if (docRend.Pages.Count > 1)
                {
                    using (PageBasedDocumentEditor editor = (PageBasedDocumentEditor)docRend.GetDocumentEditor(DocumentEditor.Action.OverwriteRendition, true))
                    {
                        securityOverride = session.Security.OverrideDocumentTypeOverwriteConfiguration();
                        try
                        {
                            editor.RemovePage(pageID);
                            editor.Execute();
                            result.PageDeleted = true;
                        }
                        finally
                        {
                            securityOverride?.Dispose();
                        }
                    }
                }
                else if (docRend.Pages.Count == 1)
                {
                    BatchScan batch = FromID(session, document.BatchID);
                    if (batch != null)
                    {
                        securityOverride = session.Security.OverrideClientPrivilegeChecks(ClientPrivilege.PurgeCommittedBatch);
                        try
                        {
                            using (session.Security.OverrideClientPrivilegeChecks(ClientPrivilege.PurgeValidatedBatch))
                            {
                                batch.DeleteBatchDocument(document.ID);
                                result.PageDeleted = true;
                                result.DocumentDeleted = true;

                                result.BatchPurged = batch.PurgeIfEmpty();
                                // BatchPurged is true when the batch is already Deleted or is
                                // purged now; otherwise the unindexed count is refreshed.
                                result.BatchPurged = batch.Status == BatchStatus.Deleted || batch.PurgeIfEmpty();
                                if (!result.BatchPurged)
                                {
                                    batch.UpdateUnindexedCount();
                                }
                            }
                        }
                        finally
                        {
                            securityOverride?.Dispose();
                        }
                    }

                    // The deleted page is audited with a one-based number, so pageID 0 is logged
                    // as page 1.
                    if (result.PageDeleted)
                    {
                        LogTransactionItem.DocModDragPageFrom DMDPF = AuditEntry.NewEntry<LogTransactionItem.DocModDragPageFrom>(session);
                        DMDPF.Document = document;
                        DMDPF.DeletedPage = pageID + 1;
                        DMDPF.Save();
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Changes the rotation of the pages in a batch document
        /// </summary>
        /// <param name="session">Session</param>
        /// <param name="docID">Document ID</param>
        /// <param name="pageID">Page you want to rotate</param>
        /// <param name="rotation">Degrees you want to rotate the page</param>
        public static void UpdatePageRotation(Session session, long docID, long pageID, long rotation)
        {
            Document doc = Document.FromID(session, docID);

            using (session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege>{DocumentPrivilege.ModifyDocument , DocumentPrivilege.StoreDocumentRendition}))
            {
                // pageID is zero-based and must be below the page count; otherwise nothing is
                // rotated, though the document is still saved.
                if (doc != null && doc.DefaultRenditionOfLatestRevision.Pages.Count > pageID)
                {
                    // Only the sign of rotation matters: any positive value turns the page one
                    // step, any negative value one step the other way, and 0 does nothing.
                    if (rotation > 0)
                    {
                        RotatePageRight(doc.DefaultRenditionOfLatestRevision.Pages[(int)pageID]);
                    }
                    else if (rotation < 0)
                    {
                        RotatePageLeft(doc.DefaultRenditionOfLatestRevision.Pages[(int)pageID]);
                    }
                }
            }

            doc?.Save();
        }

        /// <summary>
        ///  Provides the functionality to rotate document page(s) by 90 degree left.
        /// </summary>
        /// <param name="page">The document page.</param>
        private static void RotatePageLeft(DocumentPage page)
        {
            // Each call steps one quarter turn in a four-state cycle: 0 to 270, 270 to 180, 180 to
            // 90, 90 to 0. Any other rotation value is left unchanged.
            switch (page.Rotation)
            {
                case PageRotation.CCW0:
                    page.Rotation = PageRotation.CCW270;
                    break;
                case PageRotation.CCW90:
                    page.Rotation = PageRotation.CCW0;
                    break;
                case PageRotation.CCW180:
                    page.Rotation = PageRotation.CCW90;
                    break;
                case PageRotation.CCW270:
                    page.Rotation = PageRotation.CCW180;
                    break;
            }
        }

        /// <summary>
        ///  Provides the functionality to rotate document page(s) by 90 degree right.
        /// </summary>
        /// <param name="page">The document page.</param>
        private static void RotatePageRight(DocumentPage page)
        {
            // Each call steps one quarter turn the opposite way: 0 to 90, 90 to 180, 180 to 270,
            // 270 to 0. Four calls return the page to its start.
            switch (page.Rotation)
            {
                case PageRotation.CCW0:
                    page.Rotation = PageRotation.CCW90;
                    break;
                case PageRotation.CCW90:
                    page.Rotation = PageRotation.CCW180;
                    break;
                case PageRotation.CCW180:
                    page.Rotation = PageRotation.CCW270;
                    break;
                case PageRotation.CCW270:
                    page.Rotation = PageRotation.CCW0;
                    break;
            }
        }

        /// <summary>
        /// sets the custom batch flag in the _BatchCustom table
        /// </summary>
        /// <param name="session"></param>
        /// <param name="scanQueueProcessID"></param>
        /// <param name="batch"></param>
        /// <param name="customBatchFlags"></param>
        
        private static void setCustomBatchFlags(Session session, long scanQueueProcessID, BatchScan batch, CustomBatchFlags customBatchFlags) 
        {
            BatchDataAccess dataAccess = new BatchDataAccess(session);
            dataAccess.InsertCustomBatch(batch.ID, scanQueueProcessID, customBatchFlags);
        }

        /// <summary>
        /// Changes the orientation of a batch document page(s)
        /// </summary>
        /// <param name="docID">Document ID</param>
        /// <param name="pageRotation">Desired orientation</param>
        /// <param name="session">Session</param>
        public static void ModifyDocumentOrientation(Session session, long docID, PageRotation pageRotation, PageFlip flip = PageFlip.FlipNone)
        {
            Document doc = null;
            var securityOverride = session.Security.OverrideDocumentQuerySecurityChecks();
            try
            {
                // The document is loaded with query security overridden. Orientation is changed
                // only when the document belongs to a batch the user can see.
                doc = Document.FromID(session, docID);
            }
            finally
            {
                securityOverride?.Dispose();
            }
            

            if ( (doc != null) && (FromID(session , doc.BatchID) != null) )
            {
                securityOverride = session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege>{DocumentPrivilege.ModifyDocument , DocumentPrivilege.StoreDocumentRendition});
                try
                {
                    // Every page gets the same absolute rotation and flip, replacing any rotation
                    // set earlier.
                    foreach (DocumentPage docPage in doc.DefaultRenditionOfLatestRevision.Pages)
                    {
                        docPage.Rotation = pageRotation;
                        docPage.Flip = flip;
                    }
                }
                finally
                {
                    securityOverride?.Dispose();
                }

                doc.Save();
            }
        }

        /// <summary>
        /// Changes the orientation of a batch document page(s)
        /// </summary>
        /// <param name="session">Session</param>
        /// <param name="docID">document to flip</param>
        /// <param name="degreeOfRotation">Degrees to rotate</param>
        /// <param name="flip">page flip setting</param>
        public static void ModifyDocumentOrientation(Session session, long docID, long degreeOfRotation, PageFlip flip = PageFlip.FlipNone)
        {
            PageRotation rotation = PageRotation.NoRotation;
            // Degrees are rounded down to the nearest quarter turn: 300 becomes CCW270, 120
            // becomes CCW90, and 45 or any negative value becomes NoRotation. Values of 360 and
            // above still map to CCW270.
            if (degreeOfRotation >= 270)
            {
                rotation = PageRotation.CCW270;
            }
            else if (degreeOfRotation >= 180)
            {
                rotation = PageRotation.CCW180;
            }
            else if (degreeOfRotation >= 90)
            {
                rotation = PageRotation.CCW90;
            }

            ModifyDocumentOrientation(session, docID, rotation, flip);
        }

        /// <summary>
        /// Gets the number of batches that are not committed in a queue
        /// </summary>
        /// <param name="session">Session</param>
        /// <param name="queuenum">Batch Queue</param>
        public static long GetTotalNonCommittedBatchCount(Session session, long queuenum)
        {
            var dataAccess = new BatchScanDataAccess(session);
            return dataAccess.GetTotalUncommittedBatchCount(queuenum);
        }

        /// <summary>
        /// Adds new documents that were created by Doc Sep step to _ArchivedDocSeq table of the respective batches after the corresponding source document
        /// </summary>
        /// <param name="session">Session</param>
        /// <param name="batchWiseDocsToAddToSeqTable">key- batch Id of a batch | value- [key- source document Id | value- list of new documents created out of source document ]</param>
        public static void AddDocSepNewDocsToSequenceTable(Session session, Dictionary<long, Dictionary<long, List<long>>> batchWiseDocsToAddToSeqTable)
        {
            BatchScanDataAccess access = new BatchScanDataAccess(session);
            foreach (long batchId in batchWiseDocsToAddToSeqTable.Keys)
            {
                BatchScan batch = BatchScan.FromID(session, batchId);
                access.AddNewDocsToSeqTableAfterCorrepondingSourceDocs(batch, batchWiseDocsToAddToSeqTable[batchId]);
            }
        }

        /// <summary>
        /// Check if the batch is in QA status needs Manager Review or needs Station Review
        /// </summary>
        /// <returns></returns>
        public bool IsBatchInQAStatus()
        {
            return (Status == BatchStatus.QAIndexReview || Status == BatchStatus.QARevalidateIndex || 
                    Status == BatchStatus.QALaunchOCR || Status == BatchStatus.QAImageProcessing ||
                    Status == BatchStatus.NeedsManagerAttention || Status == BatchStatus.NeedsAttentionReview ||
                    Status == BatchStatus.ReceivedQAReview);
        }

        /// <summary>
        /// ID for this batch
        /// </summary>
        public long ID
        {
            get { return dataObject.batchnum; }
            internal set { dataObject.batchnum = value; }
        }

        /// <summary>
        /// Name of this batch
        /// </summary>
        public string Name
        {
            get { return dataObject.batchname; }
            set { dataObject.batchname = value; }
        }

        /// <summary>
        /// The QA markers below are single bits in the totalpages column, not page counts. Each
        /// setter changes only its own bit.
        /// </summary>
        public bool MarkedForQaRescan
        {
            get
            {
                return FlagUtility.IsFlagSet(dataObject.totalpages, (long)BatchProcessFlags.MarkedForQARescan);
            }
            set
            {
                dataObject.totalpages = FlagUtility.SetFlag(dataObject.totalpages, (long)BatchProcessFlags.MarkedForQARescan, value);
            }
        }

        public bool MarkedForQaReview
        {
            get
            {
                return FlagUtility.IsFlagSet(dataObject.totalpages, (long)BatchProcessFlags.MarkedForQA);
            }
            set
            {
                dataObject.totalpages = FlagUtility.SetFlag(dataObject.totalpages, (long)BatchProcessFlags.MarkedForQA, value);
            }
        }

        public bool MarkedForQaReindex
        {
            get
            {
                return FlagUtility.IsFlagSet(dataObject.totalpages, (long)BatchProcessFlags.MarkedForQAReIndex);
            }
            set
            {
                dataObject.totalpages = FlagUtility.SetFlag(dataObject.totalpages, (long)BatchProcessFlags.MarkedForQAReIndex, value);
            }
        }

        public bool MarkedForManagerResolution
        {
            get
            {
                return FlagUtility.IsFlagSet(dataObject.totalpages, (long)BatchProcessFlags.MarkedForManagerResolution);
            }
            set
            {
                dataObject.totalpages = FlagUtility.SetFlag(dataObject.totalpages, (long)BatchProcessFlags.MarkedForManagerResolution, value);
            }
        }

        public bool ReceivedQaImageQuality
        {
            get
            {
                return FlagUtility.IsFlagSet(dataObject.totalpages, (long)BatchProcessFlags.ReceivedQAImageQuality);
            }
            set
            {
                dataObject.totalpages = FlagUtility.SetFlag(dataObject.totalpages, (long)BatchProcessFlags.ReceivedQAImageQuality, value);
            }
        }

        public bool ReceivedQaReview
        {
            get
            {
                return FlagUtility.IsFlagSet(dataObject.totalpages, (long)BatchProcessFlags.ReceivedQAReview);
            }
            set
            {
                dataObject.totalpages = FlagUtility.SetFlag(dataObject.totalpages, (long)BatchProcessFlags.ReceivedQAReview, value);
            }
        }

        /// <summary>
        /// This flag lives in batchflags, unlike the QA markers, which live in totalpages.
        /// </summary>
        public bool QaRescanIncomplete
        {
            get { return FlagUtility.IsFlagSet( dataObject.batchflags, (long)Common.Core.BatchFlags.QARescanIncomplete ); }
            set { dataObject.batchflags = FlagUtility.SetFlag( dataObject.batchflags, (long)Common.Core.BatchFlags.QARescanIncomplete, value ); }
        }

        /// <summary>
        /// True if all pages were index capture
        /// </summary>
        public bool WasFullIndex
        {
            get
            {
                return ProcessFlags.IsFlagSet(BatchProcessFlags.FullyIndexed);
            }

            set
            {
                // The full-index audit entry is written only on a false-to-true change, so setting
                // true again does not log a second time.
                if (value && !WasFullIndex)
                {
                    //Setting this flag to true means we just fully indexed it, lets log that we did a full index
                    ScanningLogAuditEntry.LogBatchAction(this, ScanningLogAuditEntry.Actions.FullIndexBatch);
                }

                ProcessFlags = ProcessFlags.SetFlag(BatchProcessFlags.FullyIndexed, value);
            }
        }

        /// <summary>
        /// Returns true if barcode/data capture processing was completed prior to segregation
        /// </summary>
        public bool BarcodeProcessingCompleted
        {
            get
            {
                return ProcessFlags.IsFlagSet(BatchProcessFlags.PostScanPreSegProcessingComplete);
            }

            set
            {
                ProcessFlags = ProcessFlags.SetFlag(BatchProcessFlags.PostScanPreSegProcessingComplete, value);
            }
        }

        /// <summary>
        /// The batch number is the lock key, so all locks on this batch share it.
        /// </summary>
        public long LockKeyID
        {
            get
            {
                // we lock on the Batch ID when we lock.
                // so we need to ensure that the Lockable item is checked using the
                // Batch's actual lock ID, not the "-1" that's assigned when being used
                // for a "Batch Lock".
                return dataObject.batchnum;
            }
        }
        public Meldanix.Common.Core.LockType LockType
        {
            get
            {
                return Common.Core.LockType.Index;
            }
        }

        /// <summary>
        /// Lock time is the moment of reading, not when a lock was taken.
        /// </summary>
        public DateTime LockTime
        {
            get
            {
                return DateTime.Now;
            }
        }

        /// <exclude />
        public string LockedByUsername
        {
            get { return lockedByUsername; }
            // Changing the lock owner marks the batch dirty so it is written on the next Save.
            set 
            { 
                lockedByUsername = value;
                IsDirty = true;
            }

        }

        /// <summary>
        /// Returns the documents within the batch
        /// </summary>
        /// <remarks>
        /// The resulting DocumentResults - is read-only and has security override enabled
        /// </remarks>
        public virtual DocumentResults Documents
        {
            get
            {
                using (Session.Security.OverrideKeywordSecurityChecks() )
                {
                    using (Session.Security.OverrideDocumentQuerySecurityChecks())
                    {
                        DocumentQuery query = new DocumentQuery(Session);

                        //Override Security for the BatchId
                        query.AddBatch(this.ID);

                        // Documents in all active, attention and rescan statuses are included;
                        // deleted and stored statuses are excluded. Ordering follows the batch
                        // sequence table.
                        query.DocumentStatus = DocumentQuery.DocumentStatusOption.Active |
                                                DocumentQuery.DocumentStatusOption.Unidentified |
                                                DocumentQuery.DocumentStatusOption.NeedsAttention |
                                                DocumentQuery.DocumentStatusOption.NeedsAttentionUnidentified |
                                                DocumentQuery.DocumentStatusOption.NeedsManagerAttention |
                                                DocumentQuery.DocumentStatusOption.NeedsManagerAttentionUnidentified |
                                                DocumentQuery.DocumentStatusOption.NeedsRescan |
                                                DocumentQuery.DocumentStatusOption.NeedsRescanUnidentified;

                        BatchSequenceCustomDocumentQueryElement seqElem = new BatchSequenceCustomDocumentQueryElement();
                        query.AddQueryElement(seqElem);
                        query.ConsumeQuery = false;
                        query.IgnoreSecurityKeywords = true;

                        return query.Execute();
                    }
                }
            }
        }

        /// <summary>
        /// "Auto Names" the batch based upon the current parameters
        /// </summary>
        public void AutoName()
        {
            string autoName = AutoNameUtility.Generate(this);
            if (autoName != null)
            {
                this.Name = autoName;
            }
        }

        string IAutoNameable.GetAutoNameSymbolMember(AutoNameUtility.AutoNameSymbolExpansionOptions options)
        {
            // Expands one auto-name token. N is the queue name, or empty when there is no queue. D
            // is the start date. U and R are the user. # is the batch number. W is the
            // workstation, or empty when there is none. #2 and E always expand to empty, and %
            // gives a literal percent. Any other token returns null.
            switch (options.Match.Groups[@"token"].Value)
            {
                case "N":
                    if (ScanQueue == null)
                    {
                        return String.Empty;
                    }
                    else if (options.Localize)
                    {
                        return ScanQueue.NameLocalized;
                    }
                    else
                    {
                        return ScanQueue.Name;
                    }
                case "D":
                    return DateTimeFormatUtility.ToString(CultureInfo.CurrentCulture, this.StartDate, DateTimeFormat.RawDate);
                case "U":
                    return Session.User.Name;
                case "R":
                    return Session.User.RealName;
                case "#":
                    return this.ID.ToString();
                case "W":
                    if (Session.Workstation == null)
                    {
                        return String.Empty;
                    }
                    else
                    {
                        return Session.Workstation.Name;
                    }
                case "#2":
                    return String.Empty;
                case "E":
                    return String.Empty;
                case "%": return "%";
            }
            return null;
        }

        string IAutoNameable.AutoNameString
        {
            get
            {
                return ScanQueue.AutoNameString;
            }
        }

        string IAutoNameable.AutoNameStringLocalized
        {
            get
            {
                return ScanQueue.AutoNameStringLocalized;
            }
        }

        System.Text.RegularExpressions.Regex IAutoNameable.AutoNameRegex
        {
            get { return AutoNameUtility.RegEx.ScanQueueAutoName; }
        }

        /// <summary>
        /// Date/Time the batch was completed
        /// </summary>
        public DateTime EndDate
        {
            get { return dataObject.dateended; }
            set { dataObject.dateended = value; }
        }

        /// <summary>
        /// Sets the batch ID and locks it. Normally the batch, and therefore ID,
        /// is created locked. But there are some things which must have the 
        /// batch ID first be locked (like processes with auditing)
        /// </summary>
        public void GenerateIDAndLockBatch()
        {
            // Generates a new batch number and takes the Index lock at once, throwing if the lock
            // fails.
            BatchScanDataAccess dataAccess = new BatchScanDataAccess( Session );
            dataObject.batchnum = dataAccess.GenerateBatchNumber();
            this.Lock( Common.Core.LockType.Index , false );
        }

        /// <summary>
        /// Determines whether this batch is locked with the specified LockType
        /// </summary>
        public bool IsLocked( Common.Core.LockType type, out LockableItem currentLock )
        {
            LockManager lockManager = new LockManager( Session );
            LockableItem workingLock = new LockableItem( Session , this );
            workingLock.LockType = type;

            return lockManager.IsLocked( 
                workingLock , 
                out currentLock
                );
        }

        /// <summary>
        /// Retrieves a mapping of batch numbers to user names for all currently
        /// locked batches.
        /// </summary>
        /// <param name="session">The OnBase Session.</param>
        /// <param name="includeCustomQueues">true to include batches associated
        /// to custom queues; false otherwise. </param>
        /// <returns>
        /// The mapping of locked batch numbers and the names of the users owning
        /// those batches. The numbers may be negative.
        /// </returns>
        public static Dictionary<long, string> GetLockedBatches(Session session, bool includeCustomQueues)
        {
            var lockManager = new LockManager(session);
            return lockManager.GetLockedBatches(includeCustomQueues);
        }



        public static Dictionary<long, string> GetLockedDocSets(Session session)
        {
            var lockManager = new LockManager(session);
            return lockManager.GetLockedDocSets();
        }

        /// <summary>
        /// Checks whether this Batch is locked.
        /// </summary>
        /// <returns>True if this batch is locked; false otherwise.</returns>
        public bool IsProcessing()
        {
            LockableItem old;
            return IsLocked(Meldanix.Common.Core.LockType.Index, out old);
        }

        /// <summary>
        /// Locks the batch by lock type. For User Locking, first attempt to lock it,
        /// then throw BatchLockedException if lock fails.
        /// </summary>
        /// <param name="lockType">
        /// The Meldanix.Common.Core.LockType to apply to this batch.
        /// </param>
        /// <exception cref="BatchLockedException">
        /// Thrown if the batch fails to lock upon a User Lock attempt.
        /// </exception>
        public void Lock(
            Meldanix.Common.Core.LockType lockType, bool reacquireLock = false
            )
        {
            FailureOptions options = FailureOptions.Throw;
            BatchLockStatus lockStatus;
            this.tryLock( lockType, options, out lockStatus, reacquireLock );
        }

        /// <summary>
        /// Tries to lock the batch using the batch ID and provided lock type.
        /// </summary>
        /// <param name="lockType">
        /// The Meldanix.Common.Core.LockType to apply to this batch.
        /// </param>
        /// <returns>
        /// True if the batch was locked; false otherwise.
        /// </returns>
        public bool TryLock(
            Meldanix.Common.Core.LockType lockType,
            out BatchLockStatus batchLockStatus
            )
        {
            FailureOptions options = FailureOptions.ReturnFailure;
            return this.tryLock( lockType, options, out batchLockStatus );
        }

        /// <summary>
        /// Only Index and CommittedConfigureBatch locks apply to batches. tryLock throws for any
        /// other type even when failure should be returned, while tryUnlock honours the failure
        /// option.
        /// </summary>
        private bool isValidLockType( LockType lockType )
        {
            switch ( lockType )
            {
                case Common.Core.LockType.Index:
                case Common.Core.LockType.CommittedConfigureBatch:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Attempts to unlock the batch
        /// </summary>
        /// <returns>True if the batch was unlocked successfully; false otherwise.</returns>
        private bool tryUnlock( Common.Core.LockType type , FailureOptions options )
        {
            if ( isValidLockType( type ) )
            {
                LockManager lockManager = new LockManager( Session );
                LockableItem workingLock = new LockableItem( Session , this );
                workingLock.LockType = type;

                if ( lockManager.TryUnlock( workingLock ) )
                {
                    return true;
                }
                else
                {
                    CommonCoreGuard.ThrowOptionalApplicationException( "Could not unlock batch #(" + ID.ToString() + ")." ,
                                                          options );
                    return false;
                }
            }
            else
            {
                CommonCoreGuard.ThrowOptionalApplicationException( "Could not unlock batch #(" + ID.ToString() + ")." ,
                                                      options );
                return false;
            }
        }

        /// <summary>
        /// Attempts to lock the batch.
        /// </summary>
        /// <param name="lockType">
        /// The Meldanix.Common.Core.LockType to apply to this batch.
        /// </param>
        /// <param name="options">
        /// A Meldanix.FailureOptions object indicating how errors are handled, throw
        /// exceptions or return false.
        /// </param>
        /// <returns>
        /// True if the batch was locked; false otherwise.
        /// </returns>
        /// <exception cref="BatchLockedException">
        /// Thrown when this batch is locked and the <paramref name="options"/> is 
        /// FailureOptions.Throw.
        /// </exception>
        private bool tryLock(
            Meldanix.Common.Core.LockType lockType,
            FailureOptions options,
            out BatchLockStatus batchLockStatus,
            bool reacquireLock = false
            )
        {
            if ( isValidLockType( lockType ) )
            {
                LockManager lockManager = new LockManager( Session );
                LockableItem lockableItem = new LockableItem( Session , this );
                lockableItem.LockType = lockType;
                LockableItem lockHolder = null;

                bool success = lockManager.TryLock( 
                    lockableItem, reacquireLock, out lockHolder 
                    );
                // The status is filled in whether or not the lock succeeded, so callers of TryLock
                // can see who holds it.
                batchLockStatus = new BatchLockStatus( this , lockHolder );
                if ( !success )
                {
                    if ( options == FailureOptions.Throw )
                    {
                        throw new BatchLockedException( this, lockType );
                    }
                    return false;
                }
                else
                {
                    return true;
                }
            }
            else
            {
                throw new InvalidOperationException( "Invalid lock type: '" + lockType.ToString() + "'" );
            }
        }

        /// <summary>
        /// The starting date of this batch
        /// </summary>
        public DateTime StartDate
        {
            get { return dataObject.datestarted; }
            set { dataObject.datestarted = value; }
        }
        #endregion

        #region Batch Lock Methods
        /// <summary>
        /// UnLocks the batch by lock type.
        /// </summary>
        /// <param name="lockType">The lock type.</param>
        public void Unlock(Common.Core.LockType lockType)
        {
            FailureOptions options = FailureOptions.Throw;
            tryUnlock(lockType, options);
        }

        /// <summary>
        /// Tries to unlock the batch using the batch id and provided lock type.
        /// </summary>
        /// <param name="lockType">Type of the lock.</param>
        /// <returns>true if the unlock was successful; 
        /// otherwise false</returns>
        public bool TryUnlock(Common.Core.LockType lockType)
        {
            FailureOptions options = FailureOptions.ReturnFailure;
            return tryUnlock(lockType, options);
        }

        #endregion

        /// <summary>
        /// Updates the _QueueDocSeq table with an array of <see cref="DocumentModel"/>
        /// </summary>
        public void UpdateBatchDocumentsSequence(IEnumerable<DocumentModel> documents)
        {
            BatchScanDataAccess access = new BatchScanDataAccess(Session);
            access.UpdateBatchDocumentsSequence(ID, documents);
        }

        /// <summary>
        /// Updates the _ArchivedDocSeq table with the document that was inserted into the batch
        /// </summary>
        /// <remarks>
        /// This function will be called to update the _ArchivedDocSeq table after every document inserted into the batch. The index that is given here will always be the last index of the _ArchivedDocSeq table.
        /// </remarks>
        public void AddNewBatchDocToSequenceTable(long newDocID, long sourceDocID)
        {
            BatchScanDataAccess access = new BatchScanDataAccess(Session);
            access.AddNewDocsToSeqTableAfterCorrepondingSourceDocs(this, new Dictionary<long, List<long>>() { { sourceDocID, new List<long> { newDocID } } });
        }


        /// <summary>
        /// This method checks if this batch should be removed from the database and does so if needed.
        /// </summary>
        /// <param name="isDiscardingPages"></param>
        /// <returns>true if this batch was removed from the database</returns>
        public bool PurgeIfEmpty(bool isDiscardingPages = false)
        {
            // Purges only when nobody holds the Index lock, or when the lock holder has reached
            // Indexed and the batch is not still IncompleteImmutableBatch. The && binds tighter
            // than ||, so the status test applies only to the locked case. Both counts are
            // refreshed first so the emptiness test uses current database values.
            LockableItem existingLock = null;
            if (!IsLocked(Common.Core.LockType.Index, out existingLock) ||
                (existingLock.LockStatus == LockStatus.Indexed) && Status != BatchStatus.IncompleteImmutableBatch)
            {
                UpdateUnindexedCount();
                UpdateTotalDocumentCount();
                // A batch holding only system documents is treated as empty. Such documents are
                // disassociated, not purged, because abort is called with deleteDocuments false.
                if (TotalDocuments == 0 || BatchOnlyContainsSystemDocuments())
                {
                    abort(false, isDiscardingPages);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Purges a batch which has been abandoned from the import process
        /// </summary>
        public void PurgeIncompleteUploadBatch()
        {
            abort(true);
        }

        /// <summary>
        /// This method should have some way of knowing if the batch is a disconnected batch, and also
        /// allow for the retention storage plug-in to be focused on the disconnected stream
        /// </summary>
        public bool Abort()
        {
            bool validPrivilege = (Status == BatchStatus.Validated) ? User.AccessPermissions(Session, ClientPrivilege.ModifyValidatedBatch) : User.AccessPermissions(Session, ClientPrivilege.ModifyBatchDocument);

            if (validPrivilege)
            {
                abort(true);
            }

            return validPrivilege;
        }

        /// <summary>
        /// Tears the batch down: documents are purged (deleteDocuments true) or only detached from
        /// the batch (false), the action is audited, the batch moves to Deleted, and its rows and
        /// side tables are removed. Purge privileges are overridden throughout because the whole
        /// batch is being dissolved regardless of who asked.
        /// </summary>
        private void abort(bool deleteDocuments, bool isDiscardingPages = false)
        {
            UpdateTotalDocumentCount();
            ClassifierDataAccess dataAccess = new ClassifierDataAccess(this.Session);
            using (DocumentResults docs = Documents)
            {
                //Ignore privileges since the user is forcing the entire decomposition of the batch
                StorageProvider provider = new StorageProvider(Session);
                using (Session.Security.OverrideClientPrivilegeChecks(ClientPrivilege.PurgeCommittedBatch))
                {
                    using (Session.Security.OverrideClientPrivilegeChecks(ClientPrivilege.PurgeValidatedBatch))
                    {
                        // Case-assembly capture processes keep suspect and crawler rows keyed by
                        // document ID, so these are removed before the documents themselves. A
                        // failure here is only logged, so it never stops the purge.
                        if (ScanQueue.CustomScanProcess && TotalDocuments > 0 && BatchDataUtilities.DoesCaptureProcessContainAction(Session, GetScanProcessID(), BatchDocumentAction.CaseAssembly))
                        {
                            try
                            {
                                List<long> docIds = null;
                                // Iterates a fresh Documents query rather than docs, so the
                                // enumerator used by the purge loop below is left at its start.
                                foreach (Document document in Documents)
                                {
                                    if (docIds == null)
                                    {
                                        docIds = new List<long>();
                                    }
                                    docIds.Add(document.ID);
                                }

                                if (docIds != null)
                                {
                                    dataAccess.DeleteSuspectDocumentByDocIDs(docIds);
                                    dataAccess.DeleteCrawlerDocs(docIds);
                                }
                            }
                            catch (Exception ex)
                            {
                                DiagnosticsLogger.WriteError(ex);
                            }
                        }

                        while (docs.MoveNext())
                        {
                            abortDocument(provider, docs.Current, deleteDocuments);
                        }
                    }
                }
            }

            // isDiscardingPages only chooses between the cancel and delete audit actions; the
            // teardown is the same either way.
            if (isDiscardingPages)
            {
                ScanningLogAuditEntry.LogBatchAction(this, ScanningLogAuditEntry.Actions.CancelBatch);
            }
            else
            {
                ScanningLogAuditEntry.LogBatchAction(this, ScanningLogAuditEntry.Actions.DeleteBatch);
            }

            ScanProcessManager.TryTransitionBatchToStatus(Session, this, BatchStatus.Deleted);
            BatchScanDataAccess access = new BatchScanDataAccess(Session);
            // Status is read after the attempted transition to Deleted, so this test sees the
            // status as it stands after that call.
            if (this.Status == BatchStatus.QARescan || this.Status == BatchStatus.UnIdentifiedQARescan || this.Status == BatchStatus.ManagerReviewRescan)
            {
                access.RemoveBatchEISRecords(ID);
            }
            if (ScanQueue.CustomScanProcess)
            {
                dataAccess.DeleteClassificationFeedbackByBatchID(ID);
                dataAccess.DeleteClassificationVerificationStateByBatchID(ID);
            }
            access.DeleteBatch(ID);
            access.RemoveBatchDocumentsFromSequenceTable(ID);
            access.RemoveBatchEntriesFromQAReview(ID);
            access.RemoveBatchEntriesFromDocSetTable(ID);
            // Marks the data object as new, so a later Save takes the insert path instead of
            // updating a row that no longer exists.
            dataObject.IsNew = true;
        }

        private static void abortDocument( StorageProvider storageProvider , Document document , bool deleteDocuments )
        {
            if ( deleteDocuments )
            {
                PurgeFlags flags = PurgeFlags.Document | PurgeFlags.FolderEntries |
                                   PurgeFlags.SearchTrees | PurgeFlags.Revisions |
                                   PurgeFlags.AllRenditions ;
                storageProvider.PurgeDocument( document , flags );
            }
            else // Just disassociate document from batch
            {
                // With deleteDocuments false the document survives and only loses its batch link;
                // BatchID 0 means no batch.
                document.BatchID = 0;
                document.Save();
            }
        }

        public void AddDocument( Document doc , DocumentStatus newStatus )
        {
            addDocument( doc , newStatus , false );
        }

        public void AddDocumentByID( long docID , DocumentStatus newStatus )
        {
            Document doc = Document.FromID( Session , docID );
            addDocument( doc , newStatus , false );
        }

        public void AddDocument( Document doc , DocumentStatus newStatus , bool checkLock )
        {
            addDocument( doc , newStatus , checkLock );
        }

        public void AddDocumentByID( long docID , DocumentStatus newStatus , bool checkLock )
        {
            Document doc = Document.FromID( Session , docID );
            addDocument( doc , newStatus , checkLock );
        }

        private void addDocument(
            Document doc ,
            DocumentStatus newStatus ,
            bool checkLock
            )
        {
            // A document cannot enter a batch in a terminal or stored status; such a request
            // throws before anything is changed.
            if (
                ( DocumentStatus.Deleted == newStatus )
                || ( DocumentStatus.QaDeleteAfterCommit == newStatus )
                || ( DocumentStatus.FailedValidation == newStatus )
                || ( DocumentStatus.OnLine == newStatus )
                )
            {
                throw new InvalidOperationException(
                    string.Format(
                    "Cannot add document to batch with document status of {0}." ,
                    newStatus ) ) ;
            }

            bool locked = false;
            LockableItem batchLock = null;

            if ( checkLock )
            {
                locked = IsLocked(
                    Meldanix.Common.Core.LockType.Index,
                    out batchLock
                    )
                    ? true
                    : IsLocked(
                        Meldanix.Common.Core.LockType.CommittedConfigureBatch,
                        out batchLock
                        );
            }

            // The add is allowed when no lock was checked or found, or when the lock belongs to
            // this same user and session. A lock held by the same user from another session still
            // counts as foreign and throws.
            if ( !locked ||
                ( locked && ( batchLock.UserID == Session.User.ID ) &&
                  ( batchLock.SessionID == Session.SessionID ) )
                )
            {


                long oldBatchID = doc.BatchID;
                doc.BatchID = this.ID;
                doc.Status = newStatus;
                doc.AutoName();
                doc.Save();

                // When the document moves from a different batch, that batch's unindexed count is
                // refreshed and a ChangedBatch event is raised with the old batch ID. A document
                // with no previous batch (0), or one re-added to this batch, skips both.
                if (oldBatchID != 0 && oldBatchID != this.ID)
                {
                    BatchScanDataAccess access = new BatchScanDataAccess(Session);
                    var batch = access.GetBatchByID(oldBatchID);

                    if (batch != null)
                    {
                        batch.UpdateUnindexedCount();
                    }

                    EventManager.OnDocumentEvent(Session, doc, EventManager.DocumentEventType.UpdateDocument, EventManager.DocumentEventFlags.ChangedBatch, new EventManager.DocumentEventProperties() { PreviousBatchID = oldBatchID });
                }

                UpdateUnindexedCount();
            }
            else
            {
                throw new BatchLockedException( this );
            }
        }


        /// <summary>
        /// Adds a group of documents into this batch.
        /// </summary>
        /// <param name="docs"></param>
        /// <param name="newStatus"></param>
        public void AddDocuments( DocumentList docs , DocumentStatus newStatus , bool checkLock )
        {
            LockableItem batchLock = null;
            bool isLocked = false;

            if ( checkLock )
            {
                // The Index lock is tested first, and CommittedConfigureBatch only if there is no
                // Index lock, so batchLock describes whichever lock was found.
                isLocked = IsLocked( LockType.Index , out batchLock ) ? true : 
                           IsLocked(
                        LockType.CommittedConfigureBatch,
                        out batchLock
                        );
            }

            if ( !isLocked || ( isLocked &&
                                ( batchLock.UserID == Session.User.ID ) &&
                                ( batchLock.SessionID == Session.SessionID ) )
                )
            {
                // The lock is checked once for the whole list; each document is then added without
                // a further lock check.
                foreach ( Document doc in docs )
                {
                    addDocument( doc , newStatus , false );
                }
            }
            else
            {
                throw new BatchLockedException( this );
            }
        }

        /// <summary>
        /// Updates all documents within this batch to the specified status.
        /// </summary>
        /// <param name="newStatus">The new status.</param>
        /// <returns></returns>
        public long BatchUpdateDocumentStatus(DocumentStatus newStatus)
        {
            if (ID == 0)
                throw new InvalidOperationException("Cannot update batch documents where batch id is 0.");

            // Only OffLine and Active are accepted as bulk statuses; a batch number of 0 is
            // rejected before any update.
            if (newStatus != DocumentStatus.OffLine && DocumentStatus.Active != newStatus)
                throw new InvalidOperationException(string.Format("Invalid DocumentStatus: {0}.", newStatus));

            var dataAccess = new BatchScanDataAccess(Session);
            return dataAccess.UpdateDocumentsStatus(ID, newStatus);
        }

        public long UpdateStatusOfDocsNeedingAttentionToUnidentified()
        {
            if (ID == 0)
                throw new InvalidOperationException("Cannot update batch documents where batch id is 0.");

            var dataAccess = new BatchScanDataAccess(Session);
            return dataAccess.UpdateStatusOfDocsNeedingAttentionToUnidentified(ID, DocumentStatus.Active);
        }

        public bool IsQAReIndexingDone()
        {
            BatchScanDataAccess access = new BatchScanDataAccess(Session);
            long unindexedCount = access.GetUnindexedDocumentCountForBatch(ID);
            long docsNeedingAttention = access.GetCountOfDocsNeedingAttentionForBatch(ID);
            long docsNeedingManagerAttention = access.GetCountOfDocsNeedingManagerAttentionForBatch(ID);

            // Reindexing counts as done only when no document is unindexed or awaits attention of
            // either kind.
            return unindexedCount == 0 && docsNeedingAttention == 0 && docsNeedingManagerAttention == 0;
        }

        /// <summary>
        /// This function is to be called after Revalidation has been executed. The purpose of this function
        /// is to clean up anything that is needed.  Namely, LastProcessedStageFlags and pages
        /// with CheckPageQA will be retired... checkpageqa will be set to true only for rescanned items
        /// </summary>
        public void MarkQACircuitFinished()
        {
            RemoveQaProcessingFlag();
            BatchScanDataAccess access = new BatchScanDataAccess( this.Session );
            access.RemoveBatchEntriesFromQAReview(ID);
        }

        /// <summary>
        /// Determines whether the current user can do QA Review / Manager Resolution
        /// on the batch.
        /// </summary>
        /// <returns>
        /// True, if the user can do QA Review / Manager Resolution; false otherwise.
        /// </returns>
        public bool CheckIfCurrentUserCanPerformQAReviewOrManagerResolution()
        {
            BatchScanDataAccess access = new BatchScanDataAccess( this.Session );
            return access.CheckIfCurrentUserIndexedSpecifiedBatch(ID);
        }

        /// <summary>
        /// Returns true if any document within the batch is closed.
        /// </summary>
        public bool IsAnyDocumentInBatchUnidentifiedOrActive
        {
            get
            {
                foreach (Document d in Documents)
                {
                    if (d.Status == DocumentStatus.OffLine || d.Status == DocumentStatus.Active)
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Determines whether the batch has any pages marked for rescan.
        /// </summary>
        /// <returns>true if any page is marked for rescan, false otherwise.</returns>
        public bool IsAnyPageInBatchMarkedForRescan()
        {
            foreach (Document d in Documents)
            {
                foreach (DocumentPage dp in d.DefaultRenditionOfLatestRevision.Pages)
                {
                    if (dp.NeedsRescan || dp.AddPagesAfter || dp.AddPagesBefore)
                        return true;
                }
            }

            return false;
        }

        public bool CheckInDisconnected()
        {
            bool checkedIn = false;
            // The Index lock is held for the whole check-in and released even on failure. The
            // stored status is checked under the lock, so a concurrent change cannot slip in.
            Lock(Common.Core.LockType.Index);
            try
            {
                BatchStatus status = ImmediateStatus;
                if (BatchStatus.DisconnectedCheckedOut == status)
                {
                    using (DocumentResults docs = Documents)
                    {
                        StorageProvider storeProvider = new StorageProvider(Session);
                        while (docs.MoveNext())
                        {
                            Document doc = docs.Current;
                            // Checked-in disconnected documents are deleted from storage before
                            // the batch is forced to DisconnectedCheckedIn.
                            storeProvider.DeleteDocument(doc, false);
                        }
                    }
                    ScanProcessManager.ForceBatchToStatus( Session , this , BatchStatus.DisconnectedCheckedIn );
                    checkedIn = true;
                }
            }
            finally
            {
                Unlock( Common.Core.LockType.Index );
            }

            return checkedIn;
        }


        public bool CheckOutDisconnected()
        {
            bool checkedOut = false;
            Lock(Common.Core.LockType.Index);
            try
            {
                //When checking out from the Server, we actually check out from the Client using the Export function.
                //With this in mind, in order to get to this method, the state must appear as DisconnectedCheckOut, have documents
                //show up as Active, and nothing more needs to be done.  The Client will have moved the document somewhere outside
                //of OnBase and onward.
                BatchStatus status = ImmediateStatus;
                // Check-out applies only to batches still in UnknownSource; any other status
                // leaves the batch unchanged.
                if (BatchStatus.UnknownSource == status)
                {
                    ScanProcessManager.ForceBatchToStatus(Session, this, BatchStatus.DisconnectedCheckedOut);
                    BatchUpdateDocumentStatus(DocumentStatus.Active);
                    checkedOut = true;
                }           
            }
            finally
            {
                Unlock(Common.Core.LockType.Index);
            }

            return checkedOut;
        }

        /// <summary>
        /// Deletes a document from the batch
        /// </summary>
        /// <param name="docID">document key</param>
        /// <param name="checkBatchLock">true to check the batch lock first</param>
        public void DeleteBatchDocument(long docID, bool checkBatchLock = true)
        {
            LockableItem existingBatchLock = null;
            // With checkBatchLock false the lock is ignored and the delete goes ahead.
            bool locked = checkBatchLock && IsLocked(Common.Core.LockType.Index, out existingBatchLock);

            if (!locked ||
                 locked && existingBatchLock.UserID == this.Session.User.ID &&
                 existingBatchLock.SessionID == this.Session.SessionID)
            {

                // The document is found through the batch's own document query, so an ID that is
                // not in this batch deletes nothing, though the counts below are still refreshed.
                using (DocumentResults docs = Documents)
                {
                    Document currentDoc = null;
                    while (docs.MoveNext())
                    {
                        if (docs.Current.ID == docID)
                        {
                            currentDoc = docs.Current; //Need to store the document result here
                            break;
                        }
                    }


                    //If the batch contains the specific document (we should have loaded it with its previous session so this shouldn't be a problem)
                    if (currentDoc != null)
                    {
                        //If the document is unindexed (active or closed), the ClientPrivilege.Index check is circumvented.
                        if (currentDoc.Status == DocumentStatus.Active || currentDoc.Status == DocumentStatus.Unidentified || currentDoc.Status == DocumentStatus.NeedsRescanUnidentified || currentDoc.Status == DocumentStatus.NeedsManagerAttentionUnidentified)
                        {
                            bool checkCanDelete = true;
                            if (CanDeleteUnIndexedDocument(currentDoc, out checkCanDelete))
                            {
                                // In an appended batch an unindexed document is deleted normally
                                // instead of purged.
                                if (BatchIndexStatus == Common.Core.ArchiveFlags.AppendedBatch)
                                {
                                    currentDoc.Delete();
                                }
                                else
                                {
                                    CheckOutItemStandard tryGetItem = null;
                                    // A checkout held by another session blocks the purge. A
                                    // checkout held by this session is undone after the purge.
                                    if (Meldanix.Core.CheckOutItemStandard.TryGetCheckOutItem(this.Session, docID, out tryGetItem) && tryGetItem.SessionID != this.Session.SessionID)
                                    {
                                        throw new MeldanixException(string.Format("Document cannot be deleted, it has been checked out"),(long)MeldanixErrorCodes.GetHRESULT(MeldanixErrorCodeIndexes.DOC_HAS_BEEN_CHECKED_OUT));
                                    }

                                    StorageProvider storageProvider = new StorageProvider(Session);
                                    Meldanix.PurgeFlags purgeFlags = PurgeFlags.Renditions | PurgeFlags.FolderEntries | PurgeFlags.SearchTrees | PurgeFlags.Revisions;
                                    storageProvider.PurgeDocument(currentDoc, purgeFlags);

                                    if (tryGetItem != null)
                                    {
                                        tryGetItem.TryUndo();
                                    }
                                }
                            }
                            else if (checkCanDelete)
                            {
                                currentDoc.Delete();
                            }
                            else
                            {
                                //This document is not accessible in security, but the current batch's scanqueue is configured to alllow deletion, so let's override the security for deletion.
                                using (Session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.Delete | DocumentPrivilege.DeleteUnindexedScan))
                                {
                                    currentDoc.Delete();
                                }

                            }
                        }
                        else //If the document is marked for needing "Rescan" or "Attention" we will have to check for modification privileges
                        {
                            // Documents marked for rescan or attention are deleted with privilege
                            // checks only when the user has the Modify privilege.
                            bool tryDelete = User.AccessPermissions(Session, ClientPrivilege.Modify);
                            currentDoc.Delete(tryDelete);
                        }

                        CheckAndExecuteAwaitingCommitProcessor(Session, this);
                    }

                }

                // When the delete finishes, update the batches document count.
                UpdateTotalDocumentCount();
                // The unindexed count is refreshed only while documents remain.
                if (TotalDocuments > 0)
                {
                    UpdateUnindexedCount();
                }
            }
            else
            {
                throw new MeldanixException(string.Format("Document cannot be deleted, it is locked by another user"), (long)MeldanixErrorCodes.GetHRESULT(MeldanixErrorCodeIndexes.DOC_IS_LOCKED));
            }
        }

        /// <summary>
        /// Decides whether an unindexed document may be deleted. checkPrivileges comes back false
        /// only for the unindexed document type on a queue with secure unindexed delete. Indexed
        /// statuses always return false with checkPrivileges true, and queues without secure delete
        /// always allow it.
        /// </summary>
        public bool CanDeleteUnIndexedDocument( Document document , out bool checkPrivileges )
        {
            checkPrivileges = true;
            if ( document.Status == DocumentStatus.Active ||
                document.Status == DocumentStatus.Unidentified ||
                document.Status == DocumentStatus.NeedsRescanUnidentified ||
                document.Status == DocumentStatus.NeedsManagerAttentionUnidentified )
            {
                if ( ( ScanQueue != null ) && ScanQueue.SecureUnindexedDocumentDelete )
                {
                    if ( User.AccessPermissions( Session , ClientPrivilege.UnindexedDocument ) || User.AccessPermissions( Session , ClientPrivilege.ModifyBatchDocument ) )
                    {
                        return true;
                    }
                    else if ( ( document.DocumentType == DocumentType.GetUnindexedDocumentType( Session ) ) )
                    {
                        checkPrivileges = false;
                        return false;
                    }
                    else if ( document.DocumentType.GetDocumentTypePrivilege( document.Session , DocumentPrivilege.Delete ) )
                    {
                        return true;
                    }
                    else if ( document.DocumentType.GetDocumentTypePrivilege( document.Session , DocumentPrivilege.DeleteUnindexedScan ) )
                    {
                        // DeleteUnindexedScan alone allows deleting only documents that are not
                        // yet committed.
                        return document.IsCommitted ? false : true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return true;
                }
            }

            return false;
        }

        private static void purgeDocument(
            StorageProvider storeProvider ,
            PurgeFlags purgeFlags ,
            Document document ,
            Session session
            )
        {
            using (
                session.Security.OverrideClientPrivilegeChecks(
                    ClientPrivilege.PurgeCommittedBatch
                    )
                )
            {
                // Now overriding client privilege check also
                using (
                    session.Security.OverrideClientPrivilegeChecks(
                        ClientPrivilege.PurgeValidatedBatch
                        )
                    )
                {
                    storeProvider.PurgeDocument( document , purgeFlags );
                }
            }
        }

        /// <summary>
        /// Gets total and unindexed document counts.
        /// </summary>
        /// <remarks>Not much black magic here, just wanted to simplify looking these props up.</remarks>
        public void GetDocumentCounts( out long TotalDocumentCount , out long UnindexedDocumentCount )
        {
            BatchScanDataAccess access = new BatchScanDataAccess( Session );
            TotalDocumentCount = access.GetTotalDocumentCountForBatch( ID );
            UnindexedDocumentCount = access.GetUnindexedDocumentCountForBatch( ID );
        }

        /// <summary>
        /// Gets total and unindexed document counts excluding system documents.
        /// </summary>
        /// <remarks>Not much black magic here, just wanted to simplify looking these props up.</remarks>
        public void GetDocumentCountsExcludingSystemDocuments(out long DocumentCountExcludingSystemDocuments, out long UnindexedDocumentCount)
        {
            BatchScanDataAccess dataAccess = new BatchScanDataAccess(Session);

            // System documents are filtered out by type here. Only the unindexed count comes
            // straight from the database and may still include them.
            List<Document> dataAccessDocuments = dataAccess.GetBatchByID(ID).GetDocuments().ToList();
            List<Document> dataAccessDocumentsWithoutSystemDocs = new List<Document>();
            foreach(Document doc in dataAccessDocuments)
            {
                if (doc.DocumentTypeID != 0 && DocumentType.GetSystemDocumentTypeEnumeration(Session.DataSourceName, doc.DocumentType) != null)
                    continue;

                dataAccessDocumentsWithoutSystemDocs.Add(doc);
            }

            DocumentCountExcludingSystemDocuments = dataAccessDocumentsWithoutSystemDocs.Count();
            UnindexedDocumentCount = dataAccess.GetUnindexedDocumentCountForBatch(ID);
        }

        /// <summary>
        /// Gets the total page count for the batch.
        /// </summary>
        /// <returns>The total page count</returns>
        /// <remarks>Black magic here...if you have 10 pages in one document
        /// in the batch, 17 in another and so on, this will add those up.</remarks>
        public long GetPageCount()
        {

            // In the most common cases (PostSCan (2) or Validated (8))
            // this page count will be UNAFFECTED by any 
            // chained clientside process - so the user is the owner
            // of recording the page count face between segregation and at validation

            // Tell the server to get it for us
            BatchScanDataAccess batchScanDataAccess = new BatchScanDataAccess( Session );
            // A negative count signals that the fast count could not be used, and the pages are
            // then summed document by document.
            long count = batchScanDataAccess.GetTotalPageCountForNonPDFBatch( ID );

            //New Code Per Technical Review - Check to see if count is less than 0
            if (count >= 0)
                return count;

            count = 0;
            using ( DocumentResults docs = Documents )
            {
                while ( docs.MoveNext() )
                {
                    Document doc = docs.Current;
                    count += doc.DefaultRenditionOfLatestRevision.GetPageCount(Session);
                }
            }

            return count;
        }

        /// <summary>
        /// Remove a specific 'add page' flag from a document
        /// If the specified page is the first page of the document, we inform the caller with the
        /// returned string. This will only occur for 'before' pages attribute removal
        /// </summary>
        /// <param name="session"></param>
        /// <param name="doc"></param>
        /// <param name="pageID"></param>
        /// <param name="after"></param>
        /// <returns></returns>
        public static string RemoveDocumentAddPageFlag(Session session, Document doc, int pageID, bool after, bool clientOffset)
        {
            // Clears one "add pages" marker on a page. Unless clientOffset is set, it also clears
            // the matching marker on the neighbouring page, because a gap between two pages is
            // stored as After on the earlier page and Before on the later one. It then audits what
            // was cleared and returns the remaining markers for the whole rendition.
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(doc, "doc");
            Guard.VerifyArgumentGreaterThanEqualZero(pageID, "pageID");

            Rendition rendition;
            using (session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege>{DocumentPrivilege.ModifyDocument, DocumentPrivilege.StoreDocumentRendition}))
            {
                rendition = doc.DefaultRenditionOfLatestRevision;
            }
            // pageID is zero-based, so it must be below the page count: with 3 pages the valid
            // values are 0 to 2.
            if (pageID >= rendition.Pages.Count)
            {
                throw new ArgumentOutOfRangeException("pageID", "pageID cannot be greater than rendition page count");
            }

            RemoveLocation location = RemoveLocation.None;
            DocumentDataAccess dataAccess = new DocumentDataAccess(session);
            if (after)
            {
                location = RemoveLocation.After;
                rendition.Pages[pageID].AddPagesAfter = false;
                dataAccess.SaveDocumentPage(rendition.Pages[pageID] as CoreDocumentPage);

                // D37240
                if (!clientOffset && rendition.Pages.Count > (pageID + 1))
                {
                    location |= RemoveLocation.Before;
                    rendition.Pages[pageID + 1].AddPagesBefore = false;
                    dataAccess.SaveDocumentPage(rendition.Pages[pageID + 1] as CoreDocumentPage);
                }
            }
            else
            {
                location = RemoveLocation.Before;
                rendition.Pages[pageID].AddPagesBefore = false;
                dataAccess.SaveDocumentPage(rendition.Pages[pageID] as CoreDocumentPage);

                // D37240
                if (!clientOffset && pageID != 0)
                {
                    location |= RemoveLocation.After;
                    rendition.Pages[pageID - 1].AddPagesAfter = false;
                    dataAccess.SaveDocumentPage(rendition.Pages[pageID - 1] as CoreDocumentPage);
                }
            }

            // D37240
            long relativePageNumber = (pageID + 1);
            if (FlagUtility.IsFlagSet(location, RemoveLocation.After))
            {
                LogTransactionItem.DocModUnMarkedForAdditionalPagesAfter DMUMFAPA = AuditEntry.NewEntry<LogTransactionItem.DocModUnMarkedForAdditionalPagesAfter>(session);
                DMUMFAPA.Document = doc;
                DMUMFAPA.PageID = relativePageNumber;
                DMUMFAPA.Save();
            }
            if (FlagUtility.IsFlagSet(location, RemoveLocation.Before))
            {
                LogTransactionItem.DocModUnMarkedForAdditionalPagesBefore DMUMFAPB = AuditEntry.NewEntry<LogTransactionItem.DocModUnMarkedForAdditionalPagesBefore>(session);
                DMUMFAPB.Document = doc;
                // When both markers were cleared, the Before entry belongs to the next page, so
                // its one-based number is bumped by one. Example: pageID 2 with after=true logs
                // After on page 3 and Before on page 4. A "before" removal that also cleared the
                // previous page's After does not set Both through this path's numbering, so Before
                // keeps pageID + 1.
                DMUMFAPB.PageID = (location == RemoveLocation.Both) ? (relativePageNumber + 1) : relativePageNumber;
                DMUMFAPB.Save();
            }


            return GetAddPageLocations(rendition);
        }

        /// <summary>
        /// If the document rendition's pages have any 'add page' attributes, return a string holding
        /// the index and corresponding attribute for each page that has such attribute set to true
        /// </summary>
        /// <param name="rendition">Rendition object</param>
        /// <returns>string format of rendition add page attributes</returns>
        internal static string GetAddPageLocations(Rendition rendition)
        {
            // Output has one "index:attributes|" entry for each page that carries at least one
            // marker. The index is zero-based, the attribute value is the integer PageAttribute
            // value, and pages with no marker are skipped, so a rendition without markers gives an
            // empty string.
            StringBuilder addPageLocations = new StringBuilder();
            int pageIndex = 0;
            foreach (DocumentPage docPage in rendition.Pages)
            {
                if (docPage.AddPagesBefore && docPage.AddPagesAfter)
                {
                    addPageLocations.AppendFormat("{0}:{1}|", pageIndex, (int)(AddPages.AddPagesAfter | AddPages.AddPagesBefore));
                }
                else if (docPage.AddPagesBefore)
                {
                    addPageLocations.AppendFormat("{0}:{1}|", pageIndex, (int)AddPages.AddPagesBefore);
                }
                else if (docPage.AddPagesAfter)
                {
                    addPageLocations.AppendFormat("{0}:{1}|", pageIndex, (int)AddPages.AddPagesAfter);
                }
                pageIndex++;
            }
            return addPageLocations.ToString();
        }

        #region IBatch Methods

        /// <summary>
        ///  This method is part of IBatch, but since it cannot be accessed by the client, we will make a similar one accessible
        /// </summary>
        /// <param name="status">status to set</param>
        /// <remarks>Basically this is used by the framework</remarks>
        void IBatch.SetStatus(Common.Core.BatchStatus status)
        {
            SetStatus(status, false);
        }

        /// <summary>
        /// On a custom-scan-process queue, only CustomProcess may be set unless overrideCustom is
        /// true; any other status is silently ignored and nothing is saved.
        /// </summary>
        public void SetStatus(Common.Core.BatchStatus status, bool overrideCustom = false)
        {
            if (this.ScanQueue.CustomScanProcess && status != Common.Core.BatchStatus.CustomProcess && !overrideCustom)
            {
                return;
            }

            Status = status;
            // Derives the archive index flag from the status: Unsorted and UnknownSource mean a
            // non-indexed scan, Completed and InSync an indexed scan, and the QA reindex-completed
            // states an appended batch. Every other status resets the flag to unspecified.
            switch (status)
            {
                case Common.Core.BatchStatus.UnknownSource:  // BATCHSTATUS_UNSORTED_UNKNOWN_SOURCE
                case Common.Core.BatchStatus.Unsorted: // BATCHSTATUS_UNSORTED 1
                    BatchIndexStatus = ArchiveFlags.NonIndexedScan;
                    break;

                case Common.Core.BatchStatus.Completed:
                case Common.Core.BatchStatus.InSync: 
                    BatchIndexStatus = ArchiveFlags.IndexedScan;
                    break;

                case Common.Core.BatchStatus.QAReindexCompleted:
                case Common.Core.BatchStatus.QAManagerReindexCompleted:
                    BatchIndexStatus = ArchiveFlags.AppendedBatch;
                    break;

                default:
                    BatchIndexStatus = (ArchiveFlags)FlagUtility.Unspecified;
                    break;
            }

            dataObject.dateended = DataSource.GetDataSourceTime(Session.DataSourceName);

            // Save this batch, since AbortBatches doesn't, and it can leave some
            // pending changes that need to be committed.
            Save();
        }

        public void Close()
        {
            Close(true, true);
        }

        public void Close(bool transitionBatch, bool initialCreate = true)
        {
            BatchScanDataAccess access = new BatchScanDataAccess(this.Session);
            long totalCount = access.GetTotalDocumentCountForBatch(ID);
            this.TotalDocuments = totalCount;
            long unindexedCount = access.GetUnindexedDocumentCountForBatch(ID);
            this.UnindexedDocuments = unindexedCount;

            // Full-index marking and the QA coin toss happen only on the first close. The toss is
            // random, so repeating it on a later close could change the review decision.
            if (initialCreate)
            {
                // An empty batch (total 0) is never marked as fully indexed.
                if (unindexedCount == 0 && totalCount != 0)
                {
                    // The batch was fully indexed, mark it so it doesn't
                    // later appear as unindexed, and need rescanning
                    this.WasFullIndex = true;
                }

                if (this.ScanQueue.GetQACoinTossResult(this.Session))
                {
                    this.MarkedForQaReview = true;
                }
            }
            
            this.Save();

            // A batch split into several document sets is not advanced here; its sets progress
            // separately.
            if (transitionBatch
                && !HasMoreThanOneDocumentSet()
                )
            { 
                ScanProcessManager.TryTransitionBatchToNext( this.Session, this );
            }
        }

        public bool HasMoreThanOneDocumentSet()
        {
            BatchDocumentDataAccess access = new BatchDocumentDataAccess(Session);
            return access.HasMoreThanOneDocumentSet(ID);
        }


        /// <summary>
        /// Get/set the status of disconnect
        /// </summary>
        /// <remarks> DEPRECATED - please use the disconnectbatch API</remarks>
        public bool DisconnectedScanning
        {
            get { return ProcessFlags.IsFlagSet(BatchProcessFlags.DisconnectScan); }
            set { ProcessFlags = ProcessFlags.SetFlag(BatchProcessFlags.DisconnectScan, value); }
        }

        /// <summary>
        /// Saves the batch
        /// </summary>
        public void Save()
        {
            // A clean, already stored batch is not written. A new batch without a number gets one
            // before its insert.
            BatchScanDataAccess access = new BatchScanDataAccess(Session);

            if (!dataObject.IsDirty && !dataObject.IsNew)
                return;

            if (!dataObject.IsNew)
            {
                if (dataObject.IsDirty)
                {
                    access.Update(this);
                    dataObject.IsDirty = false;
                }
            }
            else
            {
                if (dataObject.batchnum == 0)
                {
                    dataObject.batchnum = access.GenerateBatchNumber();
                }

                var sq = ScanQueue;
                long groupNum = 0;
                // GetScanQueue will return null if the queue is not found
                if (sq != null)
                {
                    groupNum = sq.DiskGroupID;
                }


                dataObject.diskgroupnum = groupNum;
                // A logical platter of 0 means use the oldest platter. The same value is used for
                // the temporary platter.
                dataObject.logicalplatternum = 0; // 0 = use oldest

                dataObject.tmpdiskgroupnum = groupNum;
                dataObject.tmplogicalplttrnum = 0;

                access.Insert(this);
            }
        }

        /// <summary>
        /// Update the client visible count of unindexed pages (DaoBatch)
        /// </summary>
        public void UpdateUnindexedCount()
        {
            BatchScanDataAccess access = new BatchScanDataAccess(Session);
            long count = access.GetUnindexedDocumentCountForBatch(ID);

            // The batch is saved only when the stored count actually differs, avoiding needless
            // writes.
            if (count != UnindexedDocuments)
            {
                UnindexedDocuments = count;
                Save();
            }
        }

        /// <summary>
        /// Updates the client visible count of the total # of
        /// pages belonging to the batch object to the actual
        /// count. (DaoBatch)
        /// </summary>
        public void UpdateTotalDocumentCount()
        {
            BatchScanDataAccess access = new BatchScanDataAccess(Session);
            long total = access.GetTotalDocumentCountForBatch(ID);

            if (total != TotalDocuments)
            {
                TotalDocuments = total;
                Save();
            }
        }

        /// <summary>
        /// Updates the client visible count of the total # of
        /// </summary>
        public void UpdateUnindexedAndTotalDocumentCount()
        {
            BatchScanDataAccess access = new BatchScanDataAccess(Session);
            long unindexed = access.GetUnindexedDocumentCountForBatch(ID);
            long total = access.GetTotalDocumentCountForBatch(ID);

            if (unindexed != UnindexedDocuments || total != TotalDocuments)
            {
                UnindexedDocuments = unindexed;
                TotalDocuments = total;
                Save();
            }
        }

        /// <summary>
        /// Changes the start date for this batch
        /// </summary>
        /// <param name="date">New date</param>
        /// <remarks>This also changes the date for all of the documents
        /// within the batch.</remarks>
        public void RedateBatch(DateTime date)
        {
            StartDate = date;
            using (DocumentResults docs = Documents)
            {
                while (docs.MoveNext())
                {
                    redateDocument(docs.Current, date);
                }
            }
            Save();
        }

        /// <summary>
        /// Returns true if the batch only contains system documents
        /// </summary>
        /// <remarks>The assumption is that this indicates leftover cruft from the pre-7.0 system days. Without this, a batch that contains only system documents will never be able to abort since there are no non-system documents to trigger abort.</remarks>
        /// <returns></returns>
        public bool BatchOnlyContainsSystemDocuments()
        {
            // Only documents in the Unindexed system document type group count as system
            // documents. A batch with zero such documents returns false even when TotalDocuments
            // is 0.
            using (DocumentResults docs = Documents)
            {
                long systemDocs = 0;
                foreach (Document doc in docs)
                {
                    if (doc.DocumentTypeGroupID == (long)Constants.SystemDocumentTypeGroup.Unindexed)
                    {
                        systemDocs++;
                    }
                }

                if (systemDocs > 0 && TotalDocuments == systemDocs)
                {
                    return true;
                }
                return false;
            }
        }


        /// <summary>
        /// Changes redates the document
        /// </summary>
        /// <param name="doc">Document</param>
        /// <param name="date">New Date</param>
        private static void redateDocument(Document doc, DateTime date)
        {
            doc.DocumentDate = date;
            doc.AutoName();
            doc.Save();
        }

        /// <summary>
        /// Determines whether the specified status is considered unindexed
        /// </summary>
        /// <param name="status"></param>
        /// <returns></returns>
        private static bool IsUnindexedStatus(BatchStatus status)
        {
            return status == BatchStatus.Unsorted ||
                    status == BatchStatus.UnknownSource ||
                    status == BatchStatus.InSync ||
                    status == BatchStatus.Completed;
        }

        /// <summary>
        /// This method should have some way of knowing if the batch is a disconnected batch, and also
        /// allow for the retention storage plug-in to be focused on the disconnected stream.
        /// </summary>
        /// <param name="deleteAutoFolders">If true, all empty automatic folders associated with the batch to be purged will be deleted.</param>
        public void PurgeBatch(bool deleteAutoFolders)
        {
            LockableItem existingBatchLock;

            // The caller must already hold the CommittedConfigureBatch lock. This method releases
            // it on success, but not when it throws.
            if (!IsLocked(Common.Core.LockType.CommittedConfigureBatch, out existingBatchLock))
            {
                throw new InvalidOperationException(string.Format("Batch # {0} cannot be purged since it is not locked", this.ID));
            }

            FolderManager fm = FolderManager.GetFolderManager(Session);
            List<Folder> folders;

            // All folders holding batch documents are locked before anything is purged. If any
            // folder lock fails, the ones already taken are released and nothing is deleted.
            if (!fm.LockFoldersByBatch(ID, out folders))
            {
                fm.UnlockFolders(folders);
                throw new InvalidOperationException(string.Format("Batch # {0} cannot be purged since some of the documents in this batch are in folders that are locked", this.ID));
            }
            

            // Documents are purged before the auto folders, so the folders are empty when
            // PurgeBatchAutoFolders runs.
            abort(true);

            if (deleteAutoFolders)
            {
                // Remove auto folders
                fm.PurgeBatchAutoFolders(ID);
            }

            if (this.ScanQueue.IntelligentCaptureAPQueue)
            {
                DataCaptureDataAccess dataAccess = new DataCaptureDataAccess(Session);
                dataAccess.RemoveSuspectKeywordDataForBatchID(ID);
            }

            fm.UnlockFolders(folders);
            Unlock(Common.Core.LockType.CommittedConfigureBatch);
        }

        public static void EndPurgingBatches(IAsyncResult result)
        {
            var progress = (PurgeBatchesProgress)result.AsyncState;
            progress.Delegate.EndInvoke(result);
        }

        public static long GetIdOfBatchBeingPurged(IAsyncResult result)
        {
            return ((PurgeBatchesProgress)result.AsyncState).BatchId;
        }

        public static long GetPurgeProgress(IAsyncResult result)
        {
            return ((PurgeBatchesProgress)result.AsyncState).NumBatchesPurged;
        }

        /// <summary>
        /// Purges both dictionaries on a thread-pool thread via the delegate's BeginInvoke, which
        /// the .NET Framework supports. The bool value for each batch says whether its auto folders
        /// are deleted. The returned IAsyncResult carries the progress object, read by
        /// GetPurgeProgress and GetIdOfBatchBeingPurged and finished by EndPurgingBatches.
        /// </summary>
        public static IAsyncResult PurgeScannedBatches(
            Dictionary<BatchScan, bool> batchesToBePurged,
            Dictionary<CommittedBatchScan, bool> committedBatchesToBePurged,
            AsyncCallback callback
        )
        {
            var purgeProgress = new PurgeBatchesProgress();
            purgeProgress.Delegate = PurgeBatches;

            EventHandler<BatchPurgedEventArgs> onBatchPurged = (sender, args) =>
                {
                    // Runs on the worker thread while callers poll from another thread. The
                    // counter uses Interlocked so its reads are never torn. BatchId is 0 when the
                    // event carries neither kind of batch.
                    purgeProgress.BatchId = args.Batch?.ID ?? args.CommittedBatch?.ID ?? 0;
                    Interlocked.Increment(ref purgeProgress.NumBatchesPurged);
                };

            return purgeProgress.Delegate.BeginInvoke(
                batchesToBePurged        ,
                committedBatchesToBePurged,
                onBatchPurged,
                callback       ,
                purgeProgress
                );
        }

        private static void PurgeBatches(
          Dictionary<BatchScan, bool> batchesToBePurged,
          Dictionary<CommittedBatchScan, bool> committedBatchesToBePurged,
          EventHandler<BatchPurgedEventArgs> callback
          )
        {
            // Open batches are purged before committed ones. Null keys are skipped and do not
            // advance the progress count.
            foreach (BatchScan batch in batchesToBePurged.Keys)
            {
                if (batch != null)
                {
                    batch.PurgeBatch(batchesToBePurged[batch]);
                    if (callback != null)
                    {
                        callback(batch, new BatchPurgedEventArgs(batch));
                    }
                }
            }

            foreach (CommittedBatchScan batch in committedBatchesToBePurged.Keys)
            {
                if (batch != null)
                {
                    batch.PurgeBatch(committedBatchesToBePurged[batch]);
                    if (callback != null)
                    {
                        callback(batch, new BatchPurgedEventArgs(batch));
                    }
                }
            }
        }

        /// <summary>
        /// Clears the low 16 bits of the totalpages column, which holds the QA processing flags.
        /// The other process flags stored higher in the same column are kept.
        /// </summary>
        public void RemoveQaProcessingFlag()
        {
            // This is just making sure that the value is more than the flags which is we need the overall processing flag and not just a single flag
            const long qaProcessingFlags = 0xFFFF;
            if (FlagUtility.IsFlagSet(dataObject.totalpages, qaProcessingFlags))
            {
                dataObject.totalpages &= ~qaProcessingFlags;
            }
        }

        /// <summary>
        /// Moves the batch from QA rescan to manager resolution. Stored and rescan documents become
        /// NeedsManagerAttention, unidentified ones become NeedsManagerAttentionUnidentified, other
        /// statuses are kept, and every listed document is audited. Each ID is loaded with
        /// Document.FromID and used without a null check.
        /// </summary>
        public void MoveFromQARescanToManagerResolution(IEnumerable<long> docIDs)
        {
            MarkedForQaRescan = false;
            MarkedForManagerResolution = true;
            
            foreach (long docId in docIDs)
            {
                Document doc = Document.FromID(Session, docId);

                // Clear out flags
                doc.RemoveRescanAndAddPageFlagFromDocument();

                if (doc.Status == DocumentStatus.OffLine || doc.Status == DocumentStatus.NeedsRescan)
                {
                    doc.Status = DocumentStatus.NeedsManagerAttention;
                    doc.Save();
                }
                else if (doc.Status == DocumentStatus.Active || doc.Status == DocumentStatus.NeedsRescanUnidentified)
                {
                    doc.Status = DocumentStatus.NeedsManagerAttentionUnidentified;
                    doc.Save();
                }

                LogTransactionItem.DocModMarkedForManagerReview modMarkedForManagerReview = AuditEntry.NewEntry<LogTransactionItem.DocModMarkedForManagerReview>(Session);
                modMarkedForManagerReview.Document = doc;
                modMarkedForManagerReview.ScanQueueID = (this.ScanQueue != null) ? this.ScanQueue.ID : 0;
                modMarkedForManagerReview.Save();
            }
        }

        /// <summary>
        /// Returns true when some document in the batch is no longer waiting for rescan and
        /// therefore needs follow-up. That is any OffLine document that was in the original rescan
        /// set, or, when reviewing, one QA did not mark for rescan, plus any document in a status
        /// other than the rescan or OffLine ones. When there are no review stats, it returns false
        /// without looking at documents.
        /// </summary>
        public bool CheckDocumentStatusesForQARescan( bool review, List<long> originalRescanDocIDs )
        {
            var access = new BatchScanDataAccess( this.Session );
            var qaReviewStats = access.GetDocumentsQAReviewStats( ID,
                                                              (int)QaReviewModes.MarkedForRescan,
                                                              (int)QaReviewStatus.Ok );
            if ( null != qaReviewStats && qaReviewStats.Count > 0 )
            {
                var docsToRescan = qaReviewStats.Select( stat => stat.itemnum ).ToList();
                using ( DocumentResults docs = this.Documents )
                {
                    while ( docs.MoveNext() )
                    {
                        switch ( docs.Current.Status )
                        {
                            case DocumentStatus.NeedsRescan:
                            case DocumentStatus.NeedsRescanUnidentified:
                                break;
                            case DocumentStatus.OffLine:
                                if ( originalRescanDocIDs.Contains( docs.Current.ID ) ||
                                    ( review && !docsToRescan.Contains( docs.Current.ID ) )
                                    )
                                    return true;
                                break;
                            default:
                                return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// First move will be called to remove any documents that were OK'ed by the Station QA during Rescan
        /// from the batch. Which leaves the resulting Passed Documents to be placed in AutoIndexing for the Revalidation
        /// </summary>
        /// <param name="docIDs"></param>
        public void MoveFromQARescanToQAReview( IEnumerable<long> docIDs )
        {
            // Moves the batch from QA rescan back to QA review. Rescan and add-page flags are
            // cleared on every document. Listed documents return to OffLine or Active and are
            // audited; unlisted documents leave manager attention the same way without an audit
            // entry.
            MarkedForQaRescan = false;
            ReceivedQaReview = false;
            MarkedForQaReview = true;

            using ( DocumentResults docs = Documents )
            {
                while ( docs.MoveNext() )
                {
                    Document doc = docs.Current;
                    // Clear out flags
                    doc.RemoveRescanAndAddPageFlagFromDocument();
                    if ( docIDs.Contains( doc.ID ) )
                    {
                        //Document status should remain the same, unless NeedsRescan, then make it OffLine
                        if ( doc.Status == DocumentStatus.NeedsRescan ||
                            doc.Status == DocumentStatus.NeedsManagerAttention )
                        {
                            doc.Status = DocumentStatus.OffLine;
                            doc.Save();
                        }
                        else if ( doc.Status == DocumentStatus.NeedsRescanUnidentified ||
                                 doc.Status == DocumentStatus.NeedsManagerAttentionUnidentified )
                        {
                            doc.Status = DocumentStatus.Active;
                            doc.Save();
                        }

                        LogTransactionItem.DocModMarkedForQAReview modMarkedForQAReview = AuditEntry.NewEntry<LogTransactionItem.DocModMarkedForQAReview>( Session );
                        modMarkedForQAReview.Document = doc;
                        modMarkedForQAReview.ScanQueueID = ( ScanQueue != null ) ? ScanQueue.ID : 0;
                        modMarkedForQAReview.Save();
                    }
                    // Docs that were "OK"ed in Rescan become Stored, and then are Auto Indexed
                    else if ( doc.Status == DocumentStatus.NeedsManagerAttention )
                    {
                        doc.Status = DocumentStatus.OffLine;
                        doc.Save();
                    }
                    else if ( doc.Status == DocumentStatus.NeedsManagerAttentionUnidentified )
                    {
                        doc.Status = DocumentStatus.Active;
                        doc.Save();
                    }
                }
            }
        }


        public static bool DocumentHasRevnoteEntry( Session session, Document doc )
        {
            if ( !doc.IsNew )
            {
                DocumentDataAccess dataAccess = new DocumentDataAccess( session );
                if ( dataAccess.GetNumberOfItemsInRevnoteTableForDocument(doc) <= 0 )
                {
                    return false;
                }
                return true;
            }
            return false;
        }

        public void UpdateBatchAddPageFlags( Session session , Dictionary<long,string> updates, bool log )
        {
            using ( DocumentResults docs = Documents )
            {
                while ( docs.MoveNext() )
                {
                    if ( updates.TryGetValue( docs.Current.ID , out var update ) )
                    {
                        string[] documentPageInfo = update.Split(new[] {'|'});
                        // Documents missing from updates have all add-page markers cleared.
                        setDocumentAddPagesFlags( docs.Current , documentPageInfo , Convert.ToInt64(docs.Current.DefaultRenditionOfLatestRevision.Pages.Count), log);
                    }
                    else
                    {
                        docs.Current.UpdateDocumentAddPageLocations(new Dictionary<long,long>(), log,true);
                    }
                }
            }
        }

       
        public void SetDocumentAddPagesFlags(Document doc, string[] documentPageUpdates, long pageCount, bool log)
        {
            // I don't think we care at all about the boolean sucess/fail
            // returns of this setDocumentAddPagesFlags     - none of the APIS
            // call this DIRECTLY
            if ( doc != null )
            {
                setDocumentAddPagesFlags( doc , documentPageUpdates , pageCount ,log);
            }
        }

        /// <summary>
        /// Turns "pageIndex:attribute" strings into a page-to-attribute map, shifting each index by
        /// the number of pages the rendition has gained since the client counted them. For example,
        /// with pageCount 5 and 7 pages now, "2:4" is stored under page 4 with attribute 4. When
        /// pageCount is 0 or less, the indexes are used as given.
        /// </summary>
        private void setDocumentAddPagesFlags( Document doc , string[] documentPageUpdates, long pageCount, bool log)
        {
            Dictionary<long,long> processedUpdates = new Dictionary<long,long>();


            // D62534: DocModMarkedForAdditionalPagesBefore has two indices
            //         Near as I can tell, the PageID is never incremented, so after 
            //         DocModMarkedForAdditionalPagesBefore sets AddPagesAfter on page 0
            //         DocModMarkedForAdditionalPagesAfter sets AddPagesBefore on page 1
            // Therefore, in the pageset below, the second element of the array
            // is the ID of the page preceedign page with addpagesbefore (which
            // is the page as above where addpagesafter is set.
            foreach ( string update in documentPageUpdates )
            {
                // Empty entries come from the trailing '|' separator and are skipped. A repeated
                // page index throws from Dictionary.Add, and a malformed part throws from
                // Convert.ToInt64.
                if ( string.IsNullOrEmpty( update ) == false )
                {
                    string[] updateParts = update.Split(new[] {':'});
                    // So now the net of what we have to do is take the 
                    // IngestionLib update which has (because of the
                    // way Routeweb/ScannerClient worked was written against
                    // the OLDER indexes) to adjust the "new" pageindex (consistent
                    // with the current ingestionlib contract for AddPage with a 
                    // a specified PageID) 
                    if ( pageCount > 0 )
                    {
                        processedUpdates.Add(
                            (Convert.ToInt64( updateParts[0] )) + ( doc.DefaultRenditionOfLatestRevision.Pages.Count - pageCount )
                            , Convert.ToInt64( updateParts[1] ) );
                    }
                    else
                    {
                        processedUpdates.Add( Convert.ToInt64( updateParts[0] ) , Convert.ToInt64( updateParts[1] ) );
                    }
                }
            }

            bool wereUpdates = doc.UpdateDocumentAddPageLocations(processedUpdates, log, true);
            // Only a document that really belongs to this batch, and whose add-page locations
            // actually changed, marks the batch for QA rescan and updates the document status. A
            // document from another batch is updated but leaves this batch alone.
            if ( ( doc.BatchID > 0 ) && ( doc.BatchID == this.ID ) && ( wereUpdates ) )
            {
                MarkedForQaRescan = true;

                doc.UpdateStatusForDocumentsMarkedRescanOrAdd();
                Save();
            }
        }
        public void ResetQAStatus()
        {

            BatchScanDataAccess dataAccess = new BatchScanDataAccess(this.Session);
            dataAccess.ResetDocumentsOKedInQAReview(ID);
        }

        public void LogSkipBatchToNextStatusAction()
        {
            switch (Status)
            {
                case BatchStatus.DocumentTiled:
                    ScanningLogAuditEntry.LogBatchAction(this, ScanningLogAuditEntry.Actions.SkipDocumentSeparation);
                    break;

                case BatchStatus.BarCodesProcessed:
                    ScanningLogAuditEntry.LogBatchAction(this, ScanningLogAuditEntry.Actions.SkipBarcodeProcessing);
                    break;

                case BatchStatus.QAReindexCompleted:
                case BatchStatus.QAManagerReindexCompleted:
                    ScanningLogAuditEntry.LogBatchAction(this, ScanningLogAuditEntry.Actions.SkipReIndexing);
                    break;

                case BatchStatus.OCRComplete:
                case BatchStatus.AwaitingAutomatedIndex:
                    ScanningLogAuditEntry.LogBatchAction(this, ScanningLogAuditEntry.Actions.SkipOCR);
                    break;

                case BatchStatus.AwaitingAutoSlice:
                    ScanningLogAuditEntry.LogBatchAction(this, ScanningLogAuditEntry.Actions.SkipEOBSlicing);
                    break;

                case BatchStatus.QAReviewCompleted:
                case BatchStatus.QAManagerReviewCompleted:
                    ScanningLogAuditEntry.LogBatchAction(this, ScanningLogAuditEntry.Actions.SkipAutomatedIndex);
                    break;

                case BatchStatus.PdfConversionComplete:
                    ScanningLogAuditEntry.LogBatchAction(this, ScanningLogAuditEntry.Actions.SkipPDFConversion);
                    break;

                case BatchStatus.ImageProcessingComplete:
                case BatchStatus.QAImageQualityCompleted:
                    ScanningLogAuditEntry.LogBatchAction(this, ScanningLogAuditEntry.Actions.SkipImageProcessing);
                    break;

                case BatchStatus.PostSyncComplete:
                case BatchStatus.CustomProcessComplete:
                    ScanningLogAuditEntry.LogBatchAction(this, ScanningLogAuditEntry.Actions.SkipCustomProcess);
                    break;
            }
        }

        #endregion

        #region Statics

        public static bool BatchContainsCheckedOutDocuments(Session session, long batchID)
        {
            BatchScanDataAccess scanDataAccess = new BatchScanDataAccess(session);
            return scanDataAccess.CheckIfBatchContainsDocsCheckedOut(batchID);
        }

        #endregion Statics

        #region IBatch Properties

        public long GetScanProcessID()
        {
            BatchScanDataAccess dataAccess = new BatchScanDataAccess(Session);
            return dataAccess.GetScanProcessXSQNumByBatchID(ID);
        }

        /// <summary>
        /// Gets the configuration setting for the FileIndex Flag
        /// </summary>
        public ArchiveFlags BatchIndexStatus
        {
            get { return (ArchiveFlags)dataObject.archiveflags; }
            set { dataObject.archiveflags = Convert.ToInt64( value ); }
        }

        /// <summary>
        /// The status of the batch, read from the database unless there are unsaved changes
        /// </summary>
        private BatchStatus ImmediateStatus
        {
            // Unsaved changes win over the database, so a pending status change is not hidden by
            // an older stored value.
            get
            {
                BatchStatus status;
                if (IsDirty)
                {
                    status = Status;
                }
                else
                {
                    BatchScanDataAccess dataAccess = new BatchScanDataAccess(Session);
                    status = dataAccess.GetDBStatusForBatch(ID);
                }
                return status;
            }
        }

        /// <summary>
        /// The scan queue this batch belongs to
        /// </summary>
        public ScanQueue ScanQueue
        {
            get
            {
                // The queue is looked up once and cached. Cached queues are tried first, then a
                // direct load; the result may still be null.
                if (_scanQueue == null)
                {
                    _scanQueue = ScanQueue.GetScanQueues(Session.DataSourceName).Find(dataObject.queuenum);
                    if (_scanQueue == null)
                    {
                        _scanQueue = ScanQueue.FromID(Session.DataSourceName, dataObject.queuenum);
                    }
                }
                return _scanQueue;
            }
            set
            {
                long previousQueueID = dataObject.queuenum;
                if (value == null)
                {
                    dataObject.queuenum = 0;
                    dataObject.queuename = string.Empty;
                }
                else
                {
                    dataObject.queuenum = value.ID;
                    dataObject.queuename = value.Name;
                }
                _scanQueue = value;

                // A queue change is audited only for a batch that already has a number and only
                // when the queue ID really differs.
                if (ID > 0 && previousQueueID != dataObject.queuenum)
                {
                    ScanningLogAuditEntry.LogBatchAction(this, ScanningLogAuditEntry.Actions.ChangeScanQueue, null, previousQueueID);
                }
            }
        }

        public ScanQueueProcess LinkedScanQueueProcess
        {
            get { return _scanQueueProcess; }
            set { _scanQueueProcess = value; }
        }

        public long WorkstationID
        {
            get { return dataObject.registernum; }
            set { dataObject.registernum = value; }
        }

        public bool DocumentSeparationCompleted { get; set; }

        public bool ReIndexCompleted { get; set; }

        public BatchStatus Status
        {
            get { return (BatchStatus)dataObject.status; }
            private set { dataObject.status = Convert.ToInt64( value ); }
        }

        public long TotalDocuments
        {
            get { return dataObject.totaldocuments; }
            set { dataObject.totaldocuments = value; }
        }

        internal BatchProcessFlags ProcessFlags
        {
            get { return (BatchProcessFlags)dataObject.totalpages; }
            set { dataObject.totalpages = Convert.ToInt64( value ); }
        }


        public long UnindexedDocuments
        {
            get { return dataObject.numberdocuments; }
            set { dataObject.numberdocuments = value; }
        }

        public long UserID
        {
            get { return dataObject.usernum; }
            set { dataObject.usernum = value; }
        }

        /// <summary>
        /// See if the batch is to be sent through document separation or document doc
        /// tiles. If from downloaded from database open up the DBNotes and see what the
        /// values are
        /// </summary>
        public CustomBatchFlags CustomBatchFlags
        {
            get
            {
                // A stored value of None is treated as not yet loaded, so such batches query the
                // database on every read. Non-custom queues always report UploadImport.
                if (this.ScanQueue.CustomScanProcess)
                {
                    if(_customBatchFlags == CustomBatchFlags.None)
                    {
                        BatchDataAccess batchDataAccess = new BatchDataAccess(this.Session);
                        _customBatchFlags = batchDataAccess.GetCustomBatchFlagsByID(this.ID);
                    }
                    return _customBatchFlags;
                }
                else
                {
                    return CustomBatchFlags.UploadImport;
                }
            }
        }

        #endregion

        #region ISessionBasedContainer<Document> Members

        IEnumerable<Document> ISessionBasedContainer<Document>.Get(Session session)
        {
            return Documents.ToList<Document>();
        }

        void ISessionBasedContainer<Document>.Add(Session session, Document item)
        {
            AddDocument(item, item.Status);
        }

        void ISessionBasedContainer<Document>.Remove(Session session, Document item)
        {           
            // Removing a document from the container only detaches it from the batch; it is not
            // deleted.
            item.BatchID = 0;
            item.Save();
        }

        ISessionBasedContainer<Document> ISessionBasedContainer<Document>.CreateNewContainer(Session session)
        {
            BatchScan batch = BatchScan.CreateBatch(session, ScanQueue, CustomBatchFlags);
            //If Auto name contains %P, there is no way to resolve it so set it to the current name and move on, otherwise try autonaming.
            if (!string.IsNullOrWhiteSpace(ScanQueue.AutoNameString) && ScanQueue.AutoNameString.Contains("%P"))
            {
                batch.Name = Name;
            }
            else
            {
                batch.AutoName();
            }
            return batch;
        }

        #endregion ISessionBasedContainer<Document> Members

        #region PageDeletionResult
        public class PageDeletionResult
        {
            public bool PageDeleted { get; internal set; }
            public bool DocumentDeleted { get; internal set; }
            public bool BatchPurged { get; internal set; }
        }
        #endregion
    }
}

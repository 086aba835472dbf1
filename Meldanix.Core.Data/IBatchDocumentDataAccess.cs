/*
 * Data access contract for batch documents and the document sets that carry them through status
 * steps. It covers queries by batch, status step, substatus, action and scan queue, document
 * counts, lookups of stranded or orphaned documents, and bulk moves and status updates. Steps,
 * batches, sets and queues are all identified by long IDs, and scan queue filters come as the
 * caller's displayed queues.
 */
using System;
using System.Collections.Generic;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Data
{
    public interface IBatchDocumentDataAccess
    {
        bool AllDocumentsInBatchInAction(long batchID, Common.Core.BatchDocumentAction action);

        bool AnyDocumentOfStatus(long documentStatus, string documentSetID);

        /// <summary>
        /// Returns an IQuery object built from the comparison switch and the action, step and
        /// substatus numbers.
        /// </summary>
        IQuery BuildMinSelectQuery(bool greaterThan, long batchAction, long statusStep, long subStatus);

        /// <summary>
        /// Takes one set, step and ad hoc target ID for the whole list of batch document IDs.
        /// </summary>
        void BulkUpdateDocumentSet(IEnumerable<long> batchDocIDs, long newDocumentSetID, long statusStepID,
            long adhocTargetID);

        bool CheckIfScanProcessHasObnoNiaSets(long scanProcessID);

        bool CheckIfScanProcessHasUncommittedDocSets(long scanProcessID);

        Batch.BatchDocumentList GetAllDocumentsByStatusStepID(long statusStepID);

        /// <summary>
        /// Keyed by document ID; each value is a pair of longs that the method name calls scan
        /// queue and status step IDs.
        /// </summary>
        Dictionary<long, Tuple<long, long>> GetAwaitingBatchDocumentScanQueueAndStatusStepIDsFromList(
            IEnumerable<long> docIDs);

        Batch.Routing.BatchDocumentSetList GetBatchDocSetsByAction(Common.Core.BatchDocumentAction action,
            Batch.ScanQueueList displayedScanQueues, bool includeInactiveProcesses, bool getDocumentCounts);

        Batch.Routing.BatchDocumentSetList GetBatchDocSetsByBatchID(long batchID, bool getDocumentCounts);

        Batch.Routing.BatchDocumentSetList GetBatchDocSetsByStatusStepID(long statusStepID,
            Batch.ScanQueueList displayedScanQueues, bool getDocumentCounts);

        /// <summary>
        /// Unlike the sibling set queries, this one accepts any IList&lt;ScanQueue&gt; rather than
        /// a ScanQueueList.
        /// </summary>
        Batch.Routing.BatchDocumentSetList GetBatchDocSetsByStatusStepIDAndSubStatus(long statusStepID, long subStatus,
            IList<Batch.ScanQueue> displayedScanQueues, bool getDocumentCounts);

        Batch.BatchDocument GetBatchDocument(long documentID);

        Batch.BatchDocumentList GetBatchDocumentsByStatusStepIDAndBatchID(long statusStepID, long batchID);

        Batch.Routing.BatchDocumentSet GetBatchDocumentSetAwaitingCommitByBatchID(long batchID);

        Batch.Routing.BatchDocumentSet GetBatchDocumentSetByStatusStepIDAndBatchID(long statusStepID, long batchID);

        long GetDocSetDocumentCount(long docSetID);

        IEnumerable<long> GetDocSetIDsOfCompletedDocSetsInBrainware();

        DocumentList GetDocumentsByBatchDocumentSet(long batchDocumentSetID);

        IEnumerable<AggregateDataObject> GetDocumentsByBatchID(long batchID);

        Batch.Routing.BatchDocumentSetList GetDocumentSetsAndBatchesByStatusStepID(long statusStepID);

        /// <summary>
        /// batchID is a nullable long defaulting to null, so callers may omit it.
        /// </summary>
        Batch.Routing.BatchDocumentSetList GetDocumentSetsByStatusStepAndScanQueue(long statusStepID, long scanQueueID,
            long? batchID = null);

        /// <summary>
        /// checkForStrandedDocsets defaults to false.
        /// </summary>
        IEnumerable<long> GetDocumentSetsByStepIDs(IEnumerable<long> stepIDs, bool checkForStrandedDocsets = false);

        /// <summary>
        /// Takes the batch ID and the candidate document IDs as a long array.
        /// </summary>
        IEnumerable<long> GetDocumentsNotInBatchDocument(long batchID, long[] docIDs);

        long GetItemDataXStatusDocumentSetNumCountByStatusStepID(long statusStepID);

        /// <summary>
        /// Needs the displayed queues plus the action, batch, set, step and substatus numbers to
        /// pick the next set.
        /// </summary>
        Batch.Routing.BatchDocumentSet GetNextUnlockedDocSet(Batch.ScanQueueList displayedScanQueues, long batchAction,
            long batchNum, long docSetID, long statusStep, long subStatus);

        /// <summary>
        /// Groups document IDs by queue ID; each group is a HashSet, so an ID appears at most once
        /// per queue.
        /// </summary>
        IDictionary<long, HashSet<long>> GetOrphanedDocumentIDsByQueueID();

        HashSet<long> GetStepIDsContainingDocumentSetsByScanProcessID(long scanProcessID);

        void InsertMissingBatchDocuments(IEnumerable<Batch.BatchDocument> batchDocs);

        void RemoveBatchDocumentByID(long documentID);

        void RemoveDocumentEISRecord(long itemnum);

        void RemoveOrphanedCustomScanQueueDocuments();

        /// <summary>
        /// A single call covers both updating and creating one BatchDocument.
        /// </summary>
        void UpdateOrCreateBatchDocument(Batch.BatchDocument document);

        /// <summary>
        /// Applies one substatus to every listed batch document ID.
        /// </summary>
        void UpdateBatchDocumentSubStatusForDocuments(Common.Core.BatchDocumentSubStatus subStatus, IEnumerable<long> batchDocumentIDs);

        /// <summary>
        /// Sets one DocumentStatus across a whole document set, identified by its ID.
        /// </summary>
        void UpdateDocumentStatusForDocumentSet(DocumentStatus documentStatus, long docSetID);
    }
}

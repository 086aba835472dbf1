/*
 * Reads and writes batch document data. That data is status rows in itemdataxstatus keyed by item
 * number and set rows in documentset, joined to itemdata, statusstep, scanprocessxsq,
 * archivedqueue, lock and user-group tables. Fixed queries are built once as static IQuery or
 * IModifierQuery fields. Queries that depend on caller options are assembled as DynamicQuery
 * objects and compiled per call. Every database call takes a new NewDataOperation() and binds
 * positional arguments in the order the query's Value and In.Values placeholders were added. Long
 * ID lists are split with BatchDataUtilities.Chunk and the per-chunk rows concatenated. Rows
 * become BatchDocument, BatchDocumentSet and related objects that share the stored Session.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Meldanix.Common.Core;
using Meldanix.Core.Batch;
using Meldanix.Core.Batch.Routing;
using Meldanix.Data;
using Meldanix.Data.DynamicQuery;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Scanning;
using FenteLor;
using Meldanix.Types;
using DynamicOrder = Meldanix.Data.DynamicQuery.Order;
using DynamicSelect = Meldanix.Data.DynamicQuery.Select;
using InnerJoin = Meldanix.Data.DynamicQuery.InnerJoin;
using Join = Meldanix.Data.DynamicQuery.Join;
using LeftOuterJoin = Meldanix.Data.DynamicQuery.LeftOuterJoin;
using Select = Meldanix.Data.StaticQuery.Select;
using Where = Meldanix.Data.DynamicQuery.Where;

namespace Meldanix.Core.Data
{
    /// <summary>
    /// This class is used to provide data accessing methods that are specific
    /// to the BatchDocument class.
    /// </summary>
    public class BatchDocumentDataAccess : DataAccessBase, IBatchDocumentDataAccess
    {
        /// <summary>
        /// Held for the objects this class builds (BatchDocumentSet, CoreDocument, BatchScan), for
        /// the user ID bound into the user-group filters, and for OnSessionAttach; the base class
        /// receives only the data source name.
        /// </summary>
        private Session _session;

        /// <summary>
        /// Mapped to the USERGROUP.USERGROUPNUM value of 1 which corresponds to the
        /// Meldanix.Core.Data.DocumentTypeGroup.SystemTypes.SystemDocuments enum value.
        /// </summary>
        private const int SYSTEMDOCUMENTTYPEGROUP = 1;

        /// <summary>
        /// Initializes a new instance of the <see cref="BatchDocumentDataAccess"/> class.
        /// </summary>
        public BatchDocumentDataAccess(Session session)
            : base(session.DataSourceName)
        {
            _session = session;
        }

        /// <summary>
        /// Selects every blaqitems row for one item number; RemoveDocumentEISRecord deletes each
        /// row it returns.
        /// </summary>
        private static IQuery _getBlaQItemsByDocIDQuery =
            Select.From<blaqitems>()
            .Where.Column(blaqitems.Columns.ITEMNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Selects the full itemdataxstatus row for one item number; GetBatchDocument maps the
        /// single result onto a BatchDocument.
        /// </summary>
        private static IQuery _getDocumentByIDQuery =
            Select.From<itemdataxstatus>()
            .Where.Column(itemdataxstatus.Columns.ITEMNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Counts status rows whose step belongs to the scan process and whose step action is
        /// neither CustomCleanup nor Commit; a count above zero makes the answer true.
        /// </summary>
        public bool CheckIfScanProcessHasUncommittedDocSets(long scanProcessID)
        {
            var countResult = _getDocsInUncommittedDocSetsInScanProcessQuery.Execute(NewDataOperation(), scanProcessID);
            return countResult.GetSqlCount(itemdataxstatus.Columns.ITEMNUM).Value > 0;
        }

        /// <summary>
        /// Uses the same join as the uncommitted check but with no action filter, so any status row
        /// in a step of the scan process counts, including rows in cleanup or commit steps.
        /// </summary>
        public bool CheckIfScanProcessHasObnoNiaSets(long scanProcessID)
        {
            return _getAllDocsInScanProcessQuery
                .Execute(NewDataOperation(), scanProcessID)
                .GetSqlCount(itemdataxstatus.Columns.ITEMNUM).Value > 0;
        }

        /// <summary>
        /// Deletes the fetched blaqitems rows one at a time, each through its own data operation,
        /// matching on both the item number and the status read from that row; a null or empty
        /// result leaves the table untouched.
        /// </summary>
        public void RemoveDocumentEISRecord(long itemnum)
        {
            var blaQItems = _getBlaQItemsByDocIDQuery.ExecuteList<blaqitems>(NewDataOperation(), itemnum);
            if (blaQItems != null && blaQItems.Count > 0)
            {
                foreach (var blaQItem in blaQItems)
                {
                    var wc = new WhereClause();
                    wc.Add("itemnum", blaQItem.itemnum);
                    wc.Add("status", blaQItem.status);
                    NewDataOperation().Delete(blaQItem, wc);
                }  
            }
        }

        /// <summary>
        /// Deletes the BatchDocument record matched on the itemdataxstatus ITEMNUM column; an ID
        /// with no row matches nothing.
        /// </summary>
        public void RemoveBatchDocumentByID(long documentID)
        {
            WhereClause wc = new WhereClause();
            wc.Add(itemdataxstatus.Columns.ITEMNUM, documentID);
            NewDataOperation().Delete<BatchDocument>(wc);
        }

        static readonly IQuery _getDocumentsByStatusSteps =
            Select.From<itemdataxstatus>()
                .Where.Column(itemdataxstatus.Columns.STATUSSTEPNUM).In.Values
            .EndQuery;

        /// <summary>
        /// All status rows in one step; GetAllDocumentsByStatusStepID maps them into a
        /// BatchDocumentList.
        /// </summary>
        static readonly IQuery _getDocumentsByStatusStepNum =
            Select.From<itemdataxstatus>()
                .Where.Column(itemdataxstatus.Columns.STATUSSTEPNUM).Equals.Value
            .EndQuery;

        static readonly IQuery _getDocumentsByScanProcessID =
            Select.From<itemdataxstatus>()
                .Where.Column(itemdataxstatus.Columns.SCANPROCESSXSQNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Returns item number, status step and the scan queue of the item's scan process; the
        /// inner join drops status rows whose SCANPROCESSXSQNUM has no scanprocessxsq row.
        /// </summary>
        static readonly IQuery _getAwaitingBatchDocumentsWithSQIDsAndSSIDs =
            Select.Columns(itemdataxstatus.Columns.ITEMNUM, itemdataxstatus.Columns.STATUSSTEPNUM, scanprocessxsq.Columns.SCANQUEUENUM)
                .From<itemdataxstatus>()
                    .InnerJoin<scanprocessxsq>().On.Column(itemdataxstatus.Columns.SCANPROCESSXSQNUM).Equals.Column(scanprocessxsq.Columns.SCANPROCESSXSQNUM)
                .Where.Column(itemdataxstatus.Columns.ITEMNUM).In.Values
            .EndQuery;

        /// <summary>
        /// This method returns a Dictionary where the Key is a BatchDocumentID, Value is a Tuple
        /// where the Item1 is the Document's ScanQueueID, and Item2 is the Document's StatusStepID.
        /// This method will only return BatchDocumentIDs that exist in TD_ItemDataXStatus, which represents
        /// only a subset of the document IDs passed in that actually exist in TD_BatchDocuments.
        /// </summary>
        /// <param name="docIDs"></param>
        public Dictionary<long, Tuple<long, long>> GetAwaitingBatchDocumentScanQueueAndStatusStepIDsFromList(IEnumerable<long> docIDs)
        {
            var statusStepDictionary = new Dictionary<long, Tuple<long, long>>();

            // An empty input returns an empty dictionary without running a query; otherwise all
            // IDs go into a single InClauseList, unlike the chunked lookups further down.
            if (docIDs.Any())
            {
                IEnumerable<AggregateDataObject> results = _getAwaitingBatchDocumentsWithSQIDsAndSSIDs.ExecuteList(NewDataOperation(), new InClauseList(docIDs));
                foreach (AggregateDataObject result in results)
                {
                    itemdataxstatus item = result.GetDataObject<itemdataxstatus>();
                    // Each entry maps item to (scan queue, status step), e.g. item 42 in queue 7
                    // at step 3 becomes 42 → (7, 3); Dictionary.Add throws if the query yields the
                    // same item number twice.
                    statusStepDictionary.Add(item.itemnum, System.Tuple.Create(result.GetDataObject<scanprocessxsq>().scanqueuenum, item.statusstepnum));
                }
            }

            return statusStepDictionary;
        }

        /// <summary>
        /// Gets all active documents in the Batch Document table for the given ID of a batch document set
        /// </summary>.
        /// <param name="batchDocumentSetID"> the ID of the batch document set to fetch all active documents in</param>
        /// <returns>All active documents in the batch doc set</returns> 
        public DocumentList GetDocumentsByBatchDocumentSet(long batchDocumentSetID)
        {
            // Binds the set ID and then DocumentStatus.Deleted, matching the DOCUMENTSETNUM
            // equality and the STATUS inequality in that order, so deleted items are left out.
            IEnumerable<AggregateDataObject> docObjectList = _getDocsByBatchDocumentSetIDQuery.ExecuteList(NewDataOperation(), batchDocumentSetID, (long) DocumentStatus.Deleted);

            var docs = new DocumentList();
            // Each row's itemdata part becomes a CoreDocument tied to this session, keeping the
            // query's sequence order.
            docs.AddRange(docObjectList.Select(ado => new CoreDocument(_session, ado.GetDataObject<itemdata>())));
            return docs;

        }

        /// <summary>
        /// The left join to batchdocsseq keeps documents with no sequence row; their null SEQNUM
        /// sorts wherever the database puts nulls, and ITEMNUM breaks ties, e.g. two items both at
        /// sequence 4 come out in item number order.
        /// </summary>
        private static IQuery _getDocsByBatchDocumentSetIDQuery =
            Select.Columns(itemdata.Columns.All, itemdataxstatus.Columns.All)
            .From<itemdataxstatus>()
            .InnerJoin<itemdata>().On.Column(itemdataxstatus.Columns.ITEMNUM).Equals.Column(itemdata.Columns.ITEMNUM)
            .LeftOuterJoin<batchdocsseq>().On.Column(itemdataxstatus.Columns.ITEMNUM).Equals.Column(batchdocsseq.Columns.ITEMNUM)
            .Where.Column(itemdataxstatus.Columns.DOCUMENTSETNUM).Equals.Value
            .And.Column(itemdata.Columns.STATUS).NotEquals.Value
            .OrderAscendingBy.Column(batchdocsseq.Columns.SEQNUM)
            .OrderAscendingBy.Column(itemdata.Columns.ITEMNUM)
            .EndQuery;

        /// <summary>
        /// Sub-select of item numbers in one set, reused inside the update queries below; static
        /// fields initialize in textual order, so this field must stay above them or they would be
        /// built with a null sub-query.
        /// </summary>
        static readonly IQuery _getDocIDsForDocSet =
            Select.Columns(itemdataxstatus.Columns.ITEMNUM)
                .From<itemdataxstatus>()
                .Where.Column(itemdataxstatus.Columns.DOCUMENTSETNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Placeholders in order: new status, set ID for the sub-select, the type group to skip,
        /// the status to skip; UpdateDocumentStatusForDocumentSet passes SystemDocuments and
        /// Deleted, so system documents and deleted items keep their status.
        /// </summary>
        static IModifierQuery<itemdata> _updateDocumentStatusForDocSet =
            Meldanix.Data.Update<itemdata>.Set.Column(itemdata.Columns.STATUS).Equals.Value
                .Where.Column(itemdata.Columns.ITEMNUM).InQuery(_getDocIDsForDocSet)
                .And.Column(itemdata.Columns.ITEMTYPEGROUPNUM).NotEquals.Value
                .And.Column(itemdata.Columns.STATUS).NotEquals.Value
            .EndQuery;

        /// <summary>
        /// Sets one sub status on every listed status row.
        /// </summary>
        static IModifierQuery<itemdataxstatus> _updateBatchDocumentSubStatusForDocs =
            Meldanix.Data.Update<itemdataxstatus>.Set.Column(itemdataxstatus.Columns.SUBSTATUS).Equals.Value
                .Where.Column(itemdataxstatus.Columns.ITEMNUM).In.Values
            .EndQuery;

        /// <summary>
        /// Three Set values then the ID list: set number, status step and BATCHSTATUS, in that
        /// order; BulkUpdateDocumentSet stores the ad hoc target ID in the BATCHSTATUS column.
        /// </summary>
        static IModifierQuery<itemdataxstatus> _updateDocSet = Meldanix.Data.Update<itemdataxstatus>
                        .Set.Column(itemdataxstatus.Columns.DOCUMENTSETNUM).Equals.Value
                        .Column(itemdataxstatus.Columns.STATUSSTEPNUM).Equals.Value
                        .Column(itemdataxstatus.Columns.BATCHSTATUS).Equals.Value
                   .Where.Column(itemdataxstatus.Columns.ITEMNUM).In.Values
                   .EndQuery;

        /// <summary>
        /// Gets the number of documents in the given document set.
        /// </summary>
        /// <param name="docSetID">The ID of the document set.</param>
        /// <returns></returns>        
        public long GetDocSetDocumentCount(long docSetID)
        {
            // The query is a COUNT over ITEMNUM for the set, so a set with no status rows yields
            // 0; the nullable count is read through Value.
            long? infoAggregate = _getDocSetDocumentCount.Execute(NewDataOperation(), docSetID).GetSqlCount(itemdataxstatus.Columns.ITEMNUM);
            return infoAggregate.Value;
        }

        static IQuery _getDocSetDocumentCount = Select
            .Columns(itemdataxstatus.Columns.ITEMNUM.SQLCountOf())
            .From<itemdataxstatus>()
            .Where.Column(itemdataxstatus.Columns.DOCUMENTSETNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Fetches a BatchDocument.
        /// </summary>
        /// <param name="documentID">Specifies the document to load from the database.r</param>
        /// <returns>A BatchDocument class if successful, otherwise <c>null</c>.</returns>
        public BatchDocument GetBatchDocument(long documentID)
        {
            // Maps the single itemdataxstatus row for the ID onto a BatchDocument.
            return _getDocumentByIDQuery.ExecuteAs<BatchDocument>(NewDataOperation(), documentID);
        }

        /// <summary>
        /// Updates or Inserts a Batch Document
        /// </summary>
        /// <param name="document">object that holds data used for the update or inserting a BatchDocument</param>
        public void UpdateOrCreateBatchDocument(BatchDocument document)
        {
            WhereClause wc = new WhereClause();
            wc.Add(itemdataxstatus.Columns.ITEMNUM, document.DocumentID);

            // Updates when a status row already exists; otherwise inserts only if an itemdata row
            // with the same ID exists, so an unknown item gets no status row and the call does
            // nothing.
            if (NewDataOperation().SelectCount<BatchDocument>(wc) > 0)
            {
                NewDataOperation().Update(document, wc);
            }
            else
            {
                wc = new WhereClause();
                wc.Add(itemdata.Columns.ITEMNUM, document.DocumentID);
                if (NewDataOperation().SelectCount<itemdata>(wc) > 0)
                {
                    NewDataOperation().Insert(document);
                }
            }
        }

        /// <summary>
        /// Inserts a batch document.
        /// </summary>
        /// <param name="document">BatchDocument with information used for the insert.</param>
        public void CreateBatchDocument(BatchDocument document)
        {
            // Inserts without an existence check; UpdateOrCreateBatchDocument and
            // InsertMissingBatchDocuments check first.
            NewDataOperation().Insert(document);
        }

        /// <summary>
        /// Inserts Batch Documents for any IDs in the passed in list that don't already exist as a Batch Document
        /// </summary>
        /// <param name="batchDocs">object that holds data used for the inserting a BatchDocument</param>
        public void InsertMissingBatchDocuments(IEnumerable<BatchDocument> batchDocs)
        {
            // A where clause to check for exising Batch Documents
            WhereClause wc = null;
            // One count and at most one insert per document, each through its own data operation,
            // so the number of round trips grows with the input.
            foreach(BatchDocument batchDoc in batchDocs)
            {
                wc = new WhereClause();
                wc.Add(itemdataxstatus.Columns.ITEMNUM, batchDoc.DocumentID);

                if (NewDataOperation().SelectCount<itemdataxstatus>(wc) == 0)
                {
                    NewDataOperation().Insert(batchDoc);
                }
            }
                
        }

        /// <summary>
        /// Bulk insert/update for Batch Docs
        /// </summary>
        /// <param name="batchDocIDs">Object that holds the Batch Doc Ids use to associate which records</param>
        /// <param name="newDocumentSetID">ID of the save document set to associate each record to</param>
        /// <param name="statusStepID">status step id</param>
        /// <param name="adhocTargetID">ID of the adhoc target to associate with the ad hoc import </param>
        public void BulkUpdateDocumentSet(IEnumerable<long> batchDocIDs, long newDocumentSetID, long statusStepID, long adhocTargetID)
        {                        
            // An empty list skips the update, so no empty IN clause is built; the IDs are not
            // chunked.
            if(batchDocIDs.Any())
                _updateDocSet.Execute(NewDataOperation(), newDocumentSetID, statusStepID, adhocTargetID, new InClauseList(batchDocIDs));
        }


        /// <summary>
        /// Status rows of one batch with their step; the IsNot.Null test on itemdata ITEMNUM
        /// discards rows the left join could not match, so only items present in itemdata are
        /// checked.
        /// </summary>
        static IQuery _getActionByBatchNumQuery = Select
            .Columns(itemdataxstatus.Columns.All, statusstep.Columns.All)
            .From<itemdataxstatus>()
                .InnerJoin<statusstep>().On.Column(itemdataxstatus.Columns.STATUSSTEPNUM).Equals.Column(statusstep.Columns.STATUSSTEPNUM)
                .LeftOuterJoin<itemdata>().On.Column(itemdataxstatus.Columns.ITEMNUM).Equals.Column(itemdata.Columns.ITEMNUM)
            .Where.Column(itemdata.Columns.BATCHNUM).Equals.Value
            .And.Column(itemdata.Columns.ITEMNUM).IsNot.Null
            .EndQuery;

        /// <summary>
        /// Generates a BatchDocumentSet with a unique ID and inserts the set into the database.
        /// </summary>
        /// <param name="batchID">ID of the batch</param>
        /// <param name="scanQueueID">ID of the queue the set is going into</param>
        /// <param name="statusStepID"></param>
        internal BatchDocumentSet GenerateBatchDocumentSet(long batchID, long scanQueueID, long statusStepID)
        {
            // The set number comes from the legacy key generator for DocumentSetNum before the row
            // is inserted, so the returned set already carries its ID.
            long docSetID = KeyGenerator.GenerateLegacyKey(DataSourceName, LegacyKeys.DocumentSetNum);

            documentset newDocSet = new documentset();
            newDocSet.documentsetnum = docSetID;
            newDocSet.batchnum = batchID;
            newDocSet.queuenum = scanQueueID;
            newDocSet.statusstepnum = statusStepID;

            NewDataOperation().Insert(newDocSet);

            return new BatchDocumentSet(_session, newDocSet);
        }

        /// <summary>
        /// Selects only SCANPROCESSXSQNUM; GetScanProcessIDByDocSetID maps it onto a BatchDocument
        /// and reads ScanProcessID from it.
        /// </summary>
        static IQuery _getScanProcessIDForDocSet =
            Select
            .Columns(itemdataxstatus.Columns.SCANPROCESSXSQNUM)
            .From<itemdataxstatus>()
            .Where.Column(itemdataxstatus.Columns.DOCUMENTSETNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Gets the scan process ID that is associated with the given document set.
        /// </summary>
        /// <param name="documentSetID">The ID of the docement set.</param>
        /// <returns>A long refering to the scan process ID; otherwise, <c>0</c>.</returns>
        internal long GetScanProcessIDByDocSetID(long documentSetID)
        {
            BatchDocument batchDocument = _getScanProcessIDForDocSet.ExecuteAs<BatchDocument>(NewDataOperation(), documentSetID);
            // A set with status rows gives the value from the row the single-row execute returns;
            // no rows give null and the method returns 0.
            return batchDocument == null ? 0 : batchDocument.ScanProcessID;
        }

        /// <summary>
        /// Like the set query above but selects the status columns plus itemdata BATCHNUM and has
        /// no status filter, so deleted items are included.
        /// </summary>
        static IQuery _getDocSetDocumentsInSequenceQuery = Select
            .Columns(itemdataxstatus.Columns.All, itemdata.Columns.BATCHNUM)
            .From<itemdataxstatus>()
                .InnerJoin<itemdata>().On.Column(itemdataxstatus.Columns.ITEMNUM).Equals.Column(itemdata.Columns.ITEMNUM)
                .LeftOuterJoin<batchdocsseq>().On.Column(itemdataxstatus.Columns.ITEMNUM).Equals.Column(batchdocsseq.Columns.ITEMNUM)
            .Where.Column(itemdataxstatus.Columns.DOCUMENTSETNUM).Equals.Value
            .OrderAscendingBy.Column(batchdocsseq.Columns.SEQNUM)
            .OrderAscendingBy.Column(itemdataxstatus.Columns.ITEMNUM)
            .EndQuery;


        /// <summary>
        /// Gets all the documents for a given document set, sorted by the order they were imported.
        /// </summary>
        /// <param name="documentSetID">ID of the documentset</param>
        /// <returns></returns>
        internal BatchDocumentList GetDocumentsBySetID(long documentSetID)
        {
            IEnumerable<AggregateDataObject> docObjectList = _getDocSetDocumentsInSequenceQuery.ExecuteList(NewDataOperation(), documentSetID);

            BatchDocumentList batchDocList = new BatchDocumentList();
            // Each row's itemdataxstatus part becomes a BatchDocument, in query order.
            docObjectList.SafeForEach(ado => batchDocList.Add(new BatchDocument(ado.GetDataObject<itemdataxstatus>())));

            // Only the first row's batch number is used; an empty set leaves AssociatedBatchID at
            // 0.
            batchDocList.AssociatedBatchID = docObjectList.FirstOrDefault()?.GetDataObject<itemdata>()?.batchnum ?? 0;

            return batchDocList;
        }

        /// <summary>
        /// Status rows plus batch number for an ID list; the inner join drops IDs with no itemdata
        /// row.
        /// </summary>
        static IQuery _getBatchDocsByIDList = Select
            .Columns(itemdataxstatus.Columns.All, itemdata.Columns.BATCHNUM)
            .From<itemdataxstatus>()
                .InnerJoin<itemdata>().On.Column(itemdataxstatus.Columns.ITEMNUM).Equals.Column(itemdata.Columns.ITEMNUM)
            .Where.Column(itemdataxstatus.Columns.ITEMNUM).In.Values
            .EndQuery;

        /// <summary>
        /// Gets all documents from a given list of IDs, sorted by the order they were imported.
        /// </summary>
        /// <param name="docIDs">IList of BatchDocument IDs</param>
        /// <returns></returns>        
        internal BatchDocumentList GetDocumentsForBatchByIDs(IEnumerable<long> docIDs)
        {
            BatchDocumentList batchDocList = new BatchDocumentList();
            // IDs are split into chunks under the IN clause limit and each chunk's rows are
            // appended in chunk order; ToList runs every chunk query now so the rows can be
            // scanned twice below.
            IReadOnlyCollection<AggregateDataObject> docObjectList = BatchDataUtilities.Chunk(docIDs).SelectMany(chunk => _getBatchDocsByIDList.ExecuteList(NewDataOperation(), new InClauseList(chunk))).ToList();
            
            // Distinct batch numbers across all rows: more than one throws
            // InvalidOperationException before any document is built, and no rows makes
            // SingleOrDefault give 0.
            IReadOnlyCollection<long> batchIDs = docObjectList.Select(docObj => docObj.GetDataObject<itemdata>().batchnum).Distinct().ToList();
            if(batchIDs.Count > 1)
            {
                throw new InvalidOperationException("All documents must be in the same batch");
            }
            batchDocList.AssociatedBatchID = batchIDs.SingleOrDefault();

            foreach (AggregateDataObject docObj in docObjectList)
            {
                BatchDocument document = new BatchDocument(docObj.GetDataObject<itemdataxstatus>());
                batchDocList.Add(document);
            }
            return batchDocList;
        }

        /// <summary>
        /// Gets a specified document set based on the provided documentSetID
        /// </summary>
        /// <param name="documentSetID">id of document set to get</param>
        /// <returns></returns>
        internal documentset GetDocumentSetByID(long documentSetID)
        {
            // Non-positive IDs return null without touching the database.
            if (documentSetID <= 0)
                return null;

            WhereClause wc = new WhereClause();
            wc.Add(documentset.Columns.DOCUMENTSETNUM, documentSetID);

            return NewDataOperation().Select<documentset>(wc);
        }

        static IQuery _getDocumentsForDocSetsInSequenceQuery = Select
            .Columns(itemdataxstatus.Columns.All)
            .From<itemdataxstatus>()
                .InnerJoin<itemdata>().On.Column(itemdataxstatus.Columns.ITEMNUM).Equals.Column(itemdata.Columns.ITEMNUM)
                .LeftOuterJoin<batchdocsseq>().On.Column(itemdataxstatus.Columns.ITEMNUM).Equals.Column(batchdocsseq.Columns.ITEMNUM)
            .Where.Column(itemdataxstatus.Columns.DOCUMENTSETNUM).In.Values
            .OrderAscendingBy.Column(batchdocsseq.Columns.SEQNUM)
            .OrderAscendingBy.Column(itemdataxstatus.Columns.ITEMNUM)
            .EndQuery;

        /// <summary>
        /// Gets documents contained in the provided batch document sets.
        /// </summary>
        /// <param name="setIDs">The ids of the set for which to retrieve documents.</param>
        /// <returns>The documents for the specified sets sorted in the order they were imported.</returns>
        internal BatchDocumentList GetDocumentsOnlyByDocSetIDList(IEnumerable<long> setIDs)
        {
            // SelectMany is deferred, so the chunk queries run as the foreach below enumerates;
            // each chunk is sorted by sequence then item number, and chunks follow one another,
            // e.g. sets split over two chunks give chunk one's sorted documents then chunk two's.
            IEnumerable<AggregateDataObject> docObjectList = BatchDataUtilities.Chunk(setIDs).SelectMany(chunk => _getDocumentsForDocSetsInSequenceQuery.ExecuteList(NewDataOperation(), new InClauseList(chunk)));

            BatchDocumentList documents = new BatchDocumentList();
            foreach (AggregateDataObject docObj in docObjectList)
            {
                BatchDocument document = new BatchDocument(docObj.GetDataObject<itemdataxstatus>());
                documents.Add(document);
            }

            return documents;
        }

        /// <summary>
        /// Gets all documents for a group of document sets, sorted by the order they were imported.
        /// </summary>
        /// <param name="setIDs">a collection representing the batch doc set IDs to fetch batch docs for</param>
        /// <returns>A dictionary, keyed by doc set ID, containing a collection of batch docs belonging
        /// to each of the provided batch doc sets</returns>
        internal Dictionary<long, ICollection<BatchDocument>> GetDocumentsByDocSetIDList(IEnumerable<long> setIDs)
        {
            // Runs the same chunked, deferred set query as GetDocumentsOnlyByDocSetIDList; the
            // rows are then sorted into per-set buckets.
            IEnumerable<AggregateDataObject> docObjectList = BatchDataUtilities.Chunk(setIDs).SelectMany(chunk => _getDocumentsForDocSetsInSequenceQuery.ExecuteList(NewDataOperation(), new InClauseList(chunk)));

            Dictionary<long, ICollection<BatchDocument>> documents = new Dictionary<long, ICollection<BatchDocument>>();
            foreach (AggregateDataObject docObj in docObjectList)
            {
                BatchDocument document = new BatchDocument(docObj.GetDataObject<itemdataxstatus>());
                // Documents are grouped under their DocumentSetID as they stream in, each list
                // keeping query order; a requested set with no documents gets no key.
                if (documents.ContainsKey(document.DocumentSetID))
                {
                    documents[document.DocumentSetID].Add(document);
                }
                else
                {
                    documents.Add(document.DocumentSetID, new List<BatchDocument>() { document });
                }
            }

            return documents;
        }

        /// <summary>
        /// Distinct set numbers for status rows in the listed steps with one sub status; the
        /// IsNot.Null test on itemdata ITEMNUM turns the left join into a filter that drops status
        /// rows with no itemdata row.
        /// </summary>
        private static IQuery _getDocumentSetIDsByStepIDs = Select
            .Distinct.Columns(itemdataxstatus.Columns.DOCUMENTSETNUM)
            .From<itemdataxstatus>()
                .LeftOuterJoin<itemdata>().On.Column(itemdataxstatus.Columns.ITEMNUM).Equals.Column(itemdata.Columns.ITEMNUM)
            .Where.Column(itemdataxstatus.Columns.STATUSSTEPNUM).In.Values
            .And.Column(itemdataxstatus.Columns.SUBSTATUS).Equals.Value
            .And.Column(itemdata.Columns.ITEMNUM).IsNot.Null
            .EndQuery;

        /// <summary>
        /// Distinct set numbers among the items of one batch.
        /// </summary>
        private static IQuery _getDistinctDocSetIDsByBatchID = Select
            .Distinct.Columns(itemdataxstatus.Columns.DOCUMENTSETNUM)
            .From<itemdataxstatus>()
                .InnerJoin<itemdata>().On.Column(itemdataxstatus.Columns.ITEMNUM).Equals.Column(itemdata.Columns.ITEMNUM)
            .Where.Column(itemdata.Columns.BATCHNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Sets that still have any status row whose sub status differs from Complete; used as the
        /// NOT IN filter of the next query.
        /// </summary>
        static readonly IQuery _getDistinctDocSetIDsWithNotCompletedDocs =
            Select
            .Distinct.Columns(itemdataxstatus.Columns.DOCUMENTSETNUM)
            .From<itemdataxstatus>()
            .Where.Column(itemdataxstatus.Columns.SUBSTATUS).NotEquals.ConstantValue((long)BatchDocumentSubStatus.Complete)
            .EndQuery;

        /// <summary>
        /// Sets with a row in a step whose action is Brainware and with no row whose sub status
        /// differs from Complete; the previous field must stay declared above this one for static
        /// initialization.
        /// </summary>
        static readonly IQuery _getDistinctDocSetIDsForCompletedSetsInBrainwareAction = Select
            .Distinct.Columns(itemdataxstatus.Columns.DOCUMENTSETNUM)
            .From<itemdataxstatus>()
                .InnerJoin<statusstep>().On.Column(itemdataxstatus.Columns.STATUSSTEPNUM).Equals.Column(statusstep.Columns.STATUSSTEPNUM)
            .Where.Column(statusstep.Columns.ACTIONNUM).Equals.ConstantValue((long)BatchDocumentAction.Brainware)
            .And.Column(itemdataxstatus.Columns.DOCUMENTSETNUM).NotInQuery(_getDistinctDocSetIDsWithNotCompletedDocs)
            .EndQuery;

        static readonly IQuery _getDocumentSetIDByStatusStepNumAndBatchNum = Select
            .From<documentset>()
            .Where.Column(documentset.Columns.STATUSSTEPNUM).Equals.Value
            .And.Column(documentset.Columns.BATCHNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Distinct documentset rows for a step and batch that also have at least one status row in
        /// that step for an item of that batch; the join compares step and batch but not set
        /// numbers.
        /// </summary>
        static IQuery _getBatchDocumentSetsByStatusStepNumAndBatchNum = Select
            .Distinct.From<documentset>()
                .InnerJoin<itemdataxstatus>().On.Column(itemdataxstatus.Columns.STATUSSTEPNUM).Equals.Column(documentset.Columns.STATUSSTEPNUM)
                .InnerJoin<itemdata>().On.Column(itemdata.Columns.ITEMNUM).Equals.Column(itemdataxstatus.Columns.ITEMNUM)
                .And.Column(documentset.Columns.BATCHNUM).Equals.Column(itemdata.Columns.BATCHNUM)
            .Where.Column(documentset.Columns.STATUSSTEPNUM).Equals.Value
            .And.Column(documentset.Columns.BATCHNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Distinct steps holding status rows of one scan process, leaving out steps whose action
        /// is CustomCleanup.
        /// </summary>
        static readonly IQuery _getStepIDsContainingDocumentSetsByScanProcessID =
            Select
                .Distinct.Columns(itemdataxstatus.Columns.STATUSSTEPNUM)
                .From<itemdataxstatus>()
                    .InnerJoin<statusstep>().On.Column(itemdataxstatus.Columns.STATUSSTEPNUM).Equals.Column(statusstep.Columns.STATUSSTEPNUM)
                .Where.Column(statusstep.Columns.ACTIONNUM).NotEquals.ConstantValue(BatchDocumentAction.CustomCleanup)
                .And.Column(itemdataxstatus.Columns.SCANPROCESSXSQNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Status rows in one step whose items belong to one batch.
        /// </summary>
        static readonly IQuery _getBatchDocumentsByStatusStepNumAndBatchNum = Select
            .From<itemdataxstatus>()
                .InnerJoin<itemdata>().On.Column(itemdataxstatus.Columns.ITEMNUM).Equals.Column(itemdata.Columns.ITEMNUM)
            .Where.Column(itemdataxstatus.Columns.STATUSSTEPNUM).Equals.Value
            .And.Column(itemdata.Columns.BATCHNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Gets distinct DocumentSetNum values from an ItemDataXStatus query and chunks
        /// it by the BatchDataUtilities InClause limit.
        /// </summary>
        /// <param name="stepIDs"></param>
        /// <param name="checkForStrandedDocsets"></param>
        /// <returns></returns>
        public IEnumerable<long> GetDocumentSetsByStepIDs(IEnumerable<long> stepIDs, bool checkForStrandedDocsets = false)
        {
            // checkForStrandedDocsets picks the sub status to match: Error when true, Ready
            // otherwise.
            BatchDocumentSubStatus subStatus = checkForStrandedDocsets
                ? BatchDocumentSubStatus.Error
                : BatchDocumentSubStatus.Ready;

            // Deferred, so the chunk queries run when the caller enumerates and again on each
            // enumeration; DISTINCT applies per chunk, so a set whose rows sit in steps of
            // different chunks can appear once per chunk.
            return BatchDataUtilities.Chunk(stepIDs).SelectMany(chunk => _getDocumentSetIDsByStepIDs.ExecuteList(NewDataOperation(), new InClauseList(chunk), (long)subStatus)).Select(docSet => docSet.GetDataObject<itemdataxstatus>().documentsetnum);
        }

        /// <summary>
        /// Determines whether the given document exists as a batch document.
        /// </summary>
        public bool DocumentIsInAnyDocumentSet(long documentID)
        {
            // True when itemdataxstatus has a row for the ID, whatever set it is in.
            return _getBatchDocumentsInListQuery.ExecuteList(NewDataOperation(), new InClauseList(documentID.AsEnumerable())).Count() > 0;
        }

        /// <summary>
        /// Saves the given document set object to the database.
        /// </summary>
        /// <param name="documentSet">The doc set to save.</param>
        internal void SaveDocumentSet(BatchDocumentSet documentSet)
        {
            WhereClause wc = new WhereClause();
            wc.Add(documentset.Columns.DOCUMENTSETNUM, documentSet.DocumentSetID);

            // Inserts when no documentset row has this set number, otherwise updates that row in
            // place.
            if (NewDataOperation().SelectCount<documentset>(wc) == 0)
            {
                NewDataOperation().Insert(documentSet);
            }
            else
            {
                NewDataOperation().Update(documentSet, wc);
            }
        }

        /// <summary>
        /// Checks if there is more than one doc set in the passed in batch
        /// </summary>
        internal bool HasMoreThanOneDocumentSet(long batchID)
        {
            // The SQL already returns distinct set numbers; the LINQ Distinct is a second pass
            // before counting.
            return _getDistinctDocSetIDsByBatchID.ExecuteList(NewDataOperation(), batchID).Select(bd => bd.GetDataObject<itemdataxstatus>().documentsetnum).Distinct().Count() > 1;
        }

        /// <summary>
        /// documentset rows of a batch whose step action is CommitQueue.
        /// </summary>
        private static IQuery _getBatchDocumentSetAwaitingCommitByBatchID = Select
            .From<documentset>()
                .InnerJoin<statusstep>().On.Column(documentset.Columns.STATUSSTEPNUM).Equals.Column(statusstep.Columns.STATUSSTEPNUM)
            .Where.Column(documentset.Columns.BATCHNUM).Equals.Value
            .And.Column(statusstep.Columns.ACTIONNUM).Equals.ConstantValue(BatchDocumentAction.CommitQueue)
            .EndQuery;

        public BatchDocumentSet GetBatchDocumentSetAwaitingCommitByBatchID(long batchID)
        {
            AggregateDataObject result = _getBatchDocumentSetAwaitingCommitByBatchID.Execute(NewDataOperation(), batchID);
            // Execute returns one row or null; null gives a null set, otherwise the documentset
            // part is wrapped with this session.
            return result == null ? null : new BatchDocumentSet(_session, result.GetDataObject<documentset>());
        }

        static IQuery _getQuery =
            Select.Columns(scanprocessxsq.Columns.All, archivedqueue.Columns.All)
                .From<archivedqueue>()
                    .InnerJoin<scanprocessxsq>().On.Column(archivedqueue.Columns.QUEUENUM).Equals.Column(scanprocessxsq.Columns.SCANQUEUENUM)
            .EndQuery;

        /// <summary>
        /// Builds the shared document-set query for the user and displayed queues and narrows it to
        /// steps whose action number equals the given action.
        /// </summary>
        public BatchDocumentSetList GetBatchDocSetsByAction(BatchDocumentAction action, ScanQueueList displayedScanQueues, bool includeInactiveProcesses, bool getDocumentCounts)
        {
            // Generate our DynamicQuery
            DynamicQuery query = BuildGetDocumentsBaseQuery(includeInactiveProcesses, getDocumentCounts);

            Where actionWhere = Where.Column(statusstep.Columns.ACTIONNUM).Equals.Value.End;
            query.Add(actionWhere);
            IQuery staticQuery = query.Compile();

            // Do the query and return
            IReadOnlyCollection<long> scanQIDs = displayedScanQueues.Select(sq => sq.ID).ToReadOnlyCollection();
            // No displayed queues returns an empty list, whereas GetBatchDocSetsByBatchID and the
            // step-based variants return null in that case.
            if (!scanQIDs.Any())
            {
                return new BatchDocumentSetList();
            }

            var dataObjectList = new List<AggregateDataObject>();
            // Chunks only when the queue list exceeds BatchDataUtilities.InClauseLimit; otherwise
            // a single query carries all queue IDs, and rows from every execution are gathered
            // before conversion.
            if (scanQIDs.Count() > BatchDataUtilities.InClauseLimit)
            {
                foreach (IEnumerable<long> chunk in BatchDataUtilities.Chunk(scanQIDs))
                {
                    dataObjectList.AddRange(staticQuery.ExecuteList(NewDataOperation(), _session.User.ID, new InClauseList(chunk), (long) action));
                }
            }
            else
            {
                dataObjectList.AddRange(staticQuery.ExecuteList(NewDataOperation(), _session.User.ID, new InClauseList(scanQIDs), (long) action));
            }

            return GetBatchDocSetsFromAggregateDataObjectList(dataObjectList, getDocumentCounts);
        }

        public bool AllDocumentsInBatchInAction(long batchID, BatchDocumentAction action)
        {
            IEnumerable<AggregateDataObject> results = _getActionByBatchNumQuery.ExecuteList(NewDataOperation(), batchID);

            // All on an empty sequence is true, so a batch with no status rows counts as entirely
            // in the action; each step's action number is compared to the action cast to int.
            return results != null && results.All(match => match.GetDataObject<statusstep>().actionnum == (int)action);
        }

        public IDictionary<long, HashSet<long>> GetOrphanedDocumentIDsByQueueID()
        {
            // Groups orphaned item numbers by the queue number from archivedqueue; the HashSet
            // keeps each item once per queue even if rows repeat.
            IDictionary<long, HashSet<long>> orphanedDocsByQueueID = new Dictionary<long, HashSet<long>>();
            IEnumerable<AggregateDataObject> orphanedDocs = _getOrphanedDocuments.ExecuteList(NewDataOperation());
            foreach (AggregateDataObject ado in orphanedDocs)
            {
                itemdata itemData = ado.GetDataObject<itemdata>();
                archivedqueue archivedQueue = ado.GetDataObject<archivedqueue>();
                if (!orphanedDocsByQueueID.ContainsKey(archivedQueue.queuenum))
                {
                    orphanedDocsByQueueID.Add(archivedQueue.queuenum, new HashSet<long> { itemData.itemnum });
                }
                else
                {
                    orphanedDocsByQueueID[archivedQueue.queuenum].Add(itemData.itemnum);
                }
            }
            return orphanedDocsByQueueID;
        }

        public List<long> GetOrphanedDocumentIDsByBatchID(long batchID)
        {
            var orphanedDocIDs = new List<long>();
            // Same query shape as the queue-keyed version restricted to one batch, returning item
            // numbers in row order.
            IEnumerable<AggregateDataObject> orphanedDocs = _getOrphanedDocumentsByBatchID.ExecuteList(NewDataOperation(), batchID);
            foreach (AggregateDataObject ado in orphanedDocs)
            {
                itemdata itemData = ado.GetDataObject<itemdata>();
                orphanedDocIDs.Add(itemData.itemnum);
            }
            return orphanedDocIDs;
        }

        public BatchDocumentList GetAllDocumentsByStatusStepID(long statusStepID)
        {
            // Non-positive step IDs return an empty list without a query.
            if (statusStepID <= 0)
                return new BatchDocumentList();
            return _getDocumentsByStatusStepNum.ExecuteListAs<BatchDocumentList>(NewDataOperation(), statusStepID);
        }

        /// <summary>
        /// Gets the documents (itemdata + itemdataxstatus) by batchID
        /// Only valid documents (status != deleted and itemtypegroupnum != sys)
        /// </summary>
        /// <param name="batchID"></param>
        /// <returns></returns>
        public IEnumerable<AggregateDataObject> GetDocumentsByBatchID(long batchID)
        {
            // Deleted items and the system document type group are excluded; the left join keeps
            // items with no status row, whose status fields then come back empty.
            return _getDocumentsByBatch.ExecuteList(NewDataOperation(), batchID);
        }

        public BatchDocumentSet GetBatchDocumentSetByStatusStepIDAndBatchID(long statusStepID, long batchID)
        {
            // Non-positive IDs, no matching set, or a fusion that returns null all end in a null
            // result.
            if (statusStepID > 0 && batchID > 0)
            {
                var docSetObjectList = _getBatchDocumentSetsByStatusStepNumAndBatchNum.ExecuteList(NewDataOperation(), statusStepID, batchID);

                var sets = new BatchDocumentSetList();
                sets.AddRange(docSetObjectList.Select(bds => new BatchDocumentSet(_session, bds.GetDataObject<documentset>())));

                // One match is returned as is; several matches go to
                // DocumentRouter.FuseBatchDocuments with the scan queue of the first set in query
                // order.
                if (sets.Count == 1)
                {
                    return sets.Single();
                }

                if (sets.Count > 1)
                {
                    // this method will either return the batch doc set if one exists
                    // that has the same batch id, status step, and scan queue ids as the ones provided,
                    // or create a new set to contain all documents currently fragmented across
                    // the sets
                    var docSet = DocumentRouter.FuseBatchDocuments(_session, batchID, statusStepID, sets[0].ScanQueueID);
                    if (docSet != null)
                    {
                        return docSet;
                    }
                }
            }

            return null;
        }

        public BatchDocumentList GetBatchDocumentsByStatusStepIDAndBatchID(long statusStepID, long batchID)
        {
            // Stays null rather than empty when either ID is non-positive.
            BatchDocumentList batchDocList = null;

            if (statusStepID > 0 && batchID > 0)
            {
                batchDocList = _getBatchDocumentsByStatusStepNumAndBatchNum.ExecuteListAs<BatchDocumentList>(NewDataOperation(), statusStepID, batchID);
            }

            return batchDocList;
        }

        public HashSet<long> GetStepIDsContainingDocumentSetsByScanProcessID(long scanProcessID)
        {
            // Step numbers are collected into a HashSet, so duplicates across rows collapse.
            return _getStepIDsContainingDocumentSetsByScanProcessID.ExecuteList(NewDataOperation(), scanProcessID)
                .Select(obj => obj.GetDataObject<itemdataxstatus>().statusstepnum)
                .ToHashSet();
        }

        public BatchDocumentSetList GetBatchDocSetsByBatchID(long batchID, bool getDocumentCounts)
        {
            // Passes true so inactive scan processes are included; the batch condition follows the
            // base conditions, so arguments bind as user ID, queue list, batch ID.
            DynamicQuery query = BuildGetDocumentsBaseQuery(true, getDocumentCounts);

            Where batchWhere = Where.Column(itemdata.Columns.BATCHNUM).Equals.Value.End;
            query.Add(batchWhere);
            IQuery staticQuery = query.Compile();

            List<long> scanQIDs = new List<long>();
            // Queues come from the session's workstation rather than a caller-supplied list; none
            // returns null.
            foreach (ScanQueue scanQueue in ScanQueue.GetDisplayedScanQueuesForUserWorkstation(_session))
            {
                scanQIDs.Add(scanQueue.ID);
            }

            if (!scanQIDs.Any())
            {
                return null;
            }

            var dataObjectList = new List<AggregateDataObject>();
            if (scanQIDs.Count() > BatchDataUtilities.InClauseLimit)
            {
                foreach (IEnumerable<long> chunk in BatchDataUtilities.Chunk(scanQIDs))
                {
                    dataObjectList.AddRange(staticQuery.ExecuteList(NewDataOperation(), _session.User.ID, new InClauseList(chunk), batchID));
                }
            }
            else
            {
                dataObjectList.AddRange(staticQuery.ExecuteList(NewDataOperation(), _session.User.ID, new InClauseList(scanQIDs), batchID));
            }

            // keep only the first row of each document set
            IEnumerable<IGrouping<long, AggregateDataObject>> docSetGroups = dataObjectList.GroupBy(docObject => docObject.GetDataObject<itemdataxstatus>().documentsetnum);
            var firstOfEachDocSet = new List<AggregateDataObject>();
            foreach (IGrouping<long, AggregateDataObject> docSetGroup in docSetGroups)
            {
                // Only the first row of each group reaches the set builder, so a set's step, queue
                // and document count all come from that row.
                firstOfEachDocSet.Add(docSetGroup.FirstOrDefault());
            }

            return GetBatchDocSetsFromAggregateDataObjectList(firstOfEachDocSet, getDocumentCounts);
        }

        public BatchDocumentSetList GetBatchDocSetsByStatusStepID(long statusStepID, ScanQueueList displayedScanQueues, bool getDocumentCounts)
        {
            // Same pattern as GetBatchDocSetsByBatchID with a status step condition and a
            // caller-supplied queue list; an empty list returns null, and rows are passed on
            // without grouping by set number.
            DynamicQuery query = BuildGetDocumentsBaseQuery(true, getDocumentCounts);

            Where statusStepWhere = Where.Column(itemdataxstatus.Columns.STATUSSTEPNUM).Equals.Value.End;
            query.Add(statusStepWhere);
            IQuery staticQuery = query.Compile();

            List<long> scanQIDs = displayedScanQueues.Select(sq => sq.ID).ToList();
            if (!scanQIDs.Any())
            {
                return null;
            }

            var dataObjectList = new List<AggregateDataObject>();
            if (scanQIDs.Count() > BatchDataUtilities.InClauseLimit)
            {
                foreach (IEnumerable<long> chunk in BatchDataUtilities.Chunk(scanQIDs))
                {
                    dataObjectList.AddRange(staticQuery.ExecuteList(NewDataOperation(), _session.User.ID, new InClauseList(chunk), statusStepID));
                }
            }
            else
            {
                dataObjectList.AddRange(staticQuery.ExecuteList(NewDataOperation(), _session.User.ID, new InClauseList(scanQIDs), statusStepID));
            }

            return GetBatchDocSetsFromAggregateDataObjectList(dataObjectList, getDocumentCounts);
        }

        public BatchDocumentSetList GetDocumentSetsByStatusStepAndScanQueue(long statusStepID, long scanQueueID, long? batchID = null)
        {
            // Step and queue always filter; the batch filter is added only when a batch ID is
            // supplied.
            WhereClause wc = new WhereClause();
            wc.Add(documentset.Columns.STATUSSTEPNUM, statusStepID);
            wc.Add(documentset.Columns.QUEUENUM, scanQueueID);
            if (batchID.HasValue)
            {
                wc.Add(documentset.Columns.BATCHNUM, batchID);
            }

            DataObjectList<documentset> docSetRecords = NewDataOperation().SelectList<DataObjectList<documentset>>(wc);

            var sets = new BatchDocumentSetList();
            foreach (documentset docSetRecord in docSetRecords)
            {
                // Each documentset row is wrapped as a BatchDocumentSet with this session.
                sets.Add(new BatchDocumentSet(_session, docSetRecord));
            }

            return sets;
        }

        /// <summary>
        /// Selects item and batch numbers from itemdata plus all status columns; the left join
        /// keeps items without status rows, and the two constant filters drop deleted items and the
        /// system document type group.
        /// </summary>
        static IQuery _getDocumentsByBatch = Select
            .Columns(itemdata.Columns.ITEMNUM, itemdata.Columns.BATCHNUM, itemdataxstatus.Columns.All)
            .From<itemdata>()
                .LeftOuterJoin<itemdataxstatus>().On.Column(itemdataxstatus.Columns.ITEMNUM).Equals.Column(itemdata.Columns.ITEMNUM)
            .Where.Column(itemdata.Columns.STATUS).NotEquals.ConstantValue(DocumentStatus.Deleted)
                .And.Column(itemdata.Columns.ITEMTYPEGROUPNUM).NotEquals.ConstantValue(SYSTEMDOCUMENTTYPEGROUP)
                .And.Column(itemdata.Columns.BATCHNUM).Equals.Value
            .EndQuery;

        static IQuery _getBatches =
            Select.Columns(archivedqueue.Columns.BATCHNUM)
            .From<archivedqueue>()
            .EndQuery;

        public void RemoveOrphanedCustomScanQueueDocuments()
        {
            // First pass: status rows whose item's batch has no archivedqueue row; each is logged
            // with its batch and item number and deleted by item number.
            IEnumerable<AggregateDataObject> documentsWithNoBatch = _getOrphanedBatchDocumentsWithNoBatch.ExecuteList(NewDataOperation());
            foreach (AggregateDataObject documentWithNoBatch in documentsWithNoBatch)
            {
                itemdataxstatus status = documentWithNoBatch.GetDataObject<itemdataxstatus>();
                long batchID = documentWithNoBatch.GetDataObject<itemdata>().batchnum;
                TraceLogWriter.Write("Deleting Batch Document with no Batch: Batch - {0}, Document ID - {1}", batchID, status.itemnum);
                WhereClause wc = new WhereClause();
                wc.Add(itemdataxstatus.Columns.ITEMNUM, status.itemnum);
                NewDataOperation().Delete<itemdataxstatus>(wc);
            }

            // Second pass: status rows with no itemdata row at all, so only the item number is
            // available to log.
            IEnumerable<AggregateDataObject> documentsWithNoDocument = _getOrphanedBatchDocumentsWithNoDocument.ExecuteList(NewDataOperation());
            foreach (AggregateDataObject documentWithNoDocument in documentsWithNoDocument)
            {
                itemdataxstatus status = documentWithNoDocument.GetDataObject<itemdataxstatus>();
                TraceLogWriter.Write("Deleting Batch Document with no Document: Document ID - {0}", status.itemnum);
                WhereClause wc = new WhereClause();
                wc.Add(itemdataxstatus.Columns.ITEMNUM, status.itemnum);
                NewDataOperation().Delete<itemdataxstatus>(wc);
            }
        }

        /// <summary>
        /// Selects item and queue numbers for items joined to their batch's archivedqueue row; the
        /// left join with the ITEMNUM Is.Null test picks items that have no status row, alongside
        /// the queue status constants and the type group filter.
        /// </summary>
        static IQuery _getOrphanedDocuments = Select
            .Columns(itemdata.Columns.ITEMNUM, archivedqueue.Columns.QUEUENUM)
            .From<itemdata>()
                .InnerJoin<archivedqueue>().On.Column(itemdata.Columns.BATCHNUM).Equals.Column(archivedqueue.Columns.BATCHNUM)
                .LeftOuterJoin<itemdataxstatus>().On.Column(itemdata.Columns.ITEMNUM).Equals.Column(itemdataxstatus.Columns.ITEMNUM)
            .Where.Column(archivedqueue.Columns.STATUS).Equals.ConstantValue(-1L)
                .Or.Column(archivedqueue.Columns.STATUS).Equals.ConstantValue(-2L)
                .And.Column(itemdataxstatus.Columns.ITEMNUM).Is.Null
                .And.Column(itemdata.Columns.ITEMTYPEGROUPNUM).NotEquals.ConstantValue(SYSTEMDOCUMENTTYPEGROUP)
            .EndQuery;

        /// <summary>
        /// Same conditions as the query above restricted to one batch; BeginScope and EndScope wrap
        /// the remaining conditions so the BATCHNUM value is ANDed with them as one group.
        /// </summary>
        static IQuery _getOrphanedDocumentsByBatchID = Select
            .Columns(itemdata.Columns.ITEMNUM, archivedqueue.Columns.QUEUENUM)
            .From<itemdata>()
                .InnerJoin<archivedqueue>().On.Column(itemdata.Columns.BATCHNUM).Equals.Column(archivedqueue.Columns.BATCHNUM)
                .LeftOuterJoin<itemdataxstatus>().On.Column(itemdata.Columns.ITEMNUM).Equals.Column(itemdataxstatus.Columns.ITEMNUM)
            .Where.Column(itemdata.Columns.BATCHNUM).Equals.Value
            .And.BeginScope
            .Column(archivedqueue.Columns.STATUS).Equals.ConstantValue(-1L)
                .Or.Column(archivedqueue.Columns.STATUS).Equals.ConstantValue(-2L)
                .And.Column(itemdataxstatus.Columns.ITEMNUM).Is.Null
                .And.Column(itemdata.Columns.ITEMTYPEGROUPNUM).NotEquals.ConstantValue(SYSTEMDOCUMENTTYPEGROUP)
            .EndScope
        .EndQuery;

        /// <summary>
        /// Status rows whose item exists but whose batch has no archivedqueue row, detected by a
        /// null archivedqueue BATCHNUM after the left join.
        /// </summary>
        static IQuery _getOrphanedBatchDocumentsWithNoBatch = Select
            .Columns(itemdataxstatus.Columns.ITEMNUM, itemdata.Columns.BATCHNUM)
            .From<itemdataxstatus>()
                .InnerJoin<itemdata>().On.Column(itemdataxstatus.Columns.ITEMNUM).Equals.Column(itemdata.Columns.ITEMNUM)
                .LeftOuterJoin<archivedqueue>().On.Column(itemdata.Columns.BATCHNUM).Equals.Column(archivedqueue.Columns.BATCHNUM)
            .Where.Column(archivedqueue.Columns.BATCHNUM).Is.Null
        .EndQuery;

        /// <summary>
        /// Status rows whose ITEMNUM has no itemdata row, found by the null right side of the left
        /// join.
        /// </summary>
        static IQuery _getOrphanedBatchDocumentsWithNoDocument = Select
            .Columns(itemdataxstatus.Columns.ITEMNUM)
            .From<itemdataxstatus>()
                .LeftOuterJoin<itemdata>().On.Column(itemdataxstatus.Columns.ITEMNUM).Equals.Column(itemdata.Columns.ITEMNUM)
            .Where.Column(itemdata.Columns.ITEMNUM).Is.Null
        .EndQuery;

        /// <summary>
        /// Moves reviews from PendingReview to NoStatus for the items of one set; reviews in any
        /// other state are left alone; relies on _getDocIDsForDocSet being initialized above.
        /// </summary>
        private static IModifierQuery<qareviewstat> _resetQaReviewStatForDocsInDocSet = Meldanix.Data.Update<qareviewstat>
            .Set.Column(qareviewstat.Columns.REVIEWSTATUS).Equals.ConstantValue((int)QaReviewStatus.NoStatus)
            .Where.Column(qareviewstat.Columns.ITEMNUM).InQuery(_getDocIDsForDocSet)
                .And.Column(qareviewstat.Columns.REVIEWSTATUS).Equals.ConstantValue((int)QaReviewStatus.PendingReview)
        .EndQuery;

        /// <summary>
        /// Builds the query on each call; the set condition is added before the status condition,
        /// so arguments go set ID first and status second, the reverse of the method's parameter
        /// order, with the set ID bound as a string.
        /// </summary>
        public bool AnyDocumentOfStatus(long documentStatus, string documentSetID)
        {
            DynamicQuery query = new DynamicQuery();
            query.Add(DynamicSelect.Columns(itemdataxstatus.Columns.All, itemdata.Columns.All).From<itemdataxstatus>().End);

            Join itemDataJoin = InnerJoin.With<itemdata>().On.Column(itemdataxstatus.Columns.ITEMNUM).Equals.Column(itemdata.Columns.ITEMNUM).End;
            Where statusWhere = Where.Column(itemdata.Columns.STATUS).Equals.Value.End;
            Where docSetWhere = Where.Column(itemdataxstatus.Columns.DOCUMENTSETNUM).Equals.Value.End;
            DynamicOrder itemNumOrder = DynamicOrder.AscendingBy.Column(itemdata.Columns.ITEMNUM).End;

            query.Add(itemDataJoin);
            query.Add(docSetWhere);
            query.Add(statusWhere);
            query.Add(itemNumOrder);

            IEnumerable<AggregateDataObject> results = query.Compile().ExecuteList(NewDataOperation(), documentSetID, documentStatus);
            // Any result row means at least one document of the set has that itemdata status.
            return results != null && results.Any();
        }

        public void UpdateDocumentStatusForDocumentSet(DocumentStatus documentStatus, long docSetID)
        {
            // Arguments follow the update's placeholders: new status, set ID, then the type group
            // and the status that are excluded.
            _updateDocumentStatusForDocSet.Execute(NewDataOperation(), documentStatus, docSetID, DocumentTypeGroup.SystemTypes.SystemDocuments, DocumentStatus.Deleted);
        }

        public void UpdateBatchDocumentSubStatusForDocuments(BatchDocumentSubStatus subStatus, IEnumerable<long> batchDocumentIDs)
        {
            // All IDs go into one InClauseList without chunking.
            _updateBatchDocumentSubStatusForDocs.Execute(NewDataOperation(), subStatus, new InClauseList(batchDocumentIDs));
        }

        public IEnumerable<long> GetDocSetIDsOfCompletedDocSetsInBrainware()
        {
            IEnumerable<AggregateDataObject> results = _getDistinctDocSetIDsForCompletedSetsInBrainwareAction.ExecuteList(NewDataOperation());
            if (results != null && results.Any())
            {
                // Returns a deferred projection of the set numbers.
                return results.Select(ado => ado.GetDataObject<itemdataxstatus>().documentsetnum);
            }

            // Null, not an empty sequence, when nothing qualifies.
            return null;
        }

        /// <summary>
        /// Status-row item numbers for an ID list; used directly and as the NOT IN sub-select of
        /// _getDocsNotInBatchDocumentQuery, which must stay declared after it.
        /// </summary>
        static IQuery _getBatchDocumentsInListQuery = 
            Select.Columns(itemdataxstatus.Columns.ITEMNUM)
            .From<itemdataxstatus>()
            .Where.Column(itemdataxstatus.Columns.ITEMNUM).In.Values
            .EndQuery;

        /// <summary>
        /// Returns items of the batch that have no status row among the given IDs; an empty array
        /// returns an empty list without a query.
        /// </summary>
        public IEnumerable<long> GetDocumentsNotInBatchDocument(long batchID, long[] docIDs)
        {
            IEnumerable<long> documentsNotInBatchDocument = new List<long>();

            if(docIDs.Length > 0)
            {
                DataObjectList<itemdata> documentsNotInBatchDocumentList = new DataObjectList<itemdata>();
                // Each chunk's query returns every item of the batch except those in that chunk
                // with a status row, so intersecting across chunks drops any item some chunk
                // excluded. Example: batch items 1–5, items 2 and 4 have status rows, chunks {1,2}
                // and {3,4} give {1,3,4,5} and {1,2,3,5}, keeping {1,3,5}; item 5 is returned
                // although it was not in docIDs.
                if (docIDs.Count() > BatchDataUtilities.InClauseLimit)
                {
                    List<itemdata> firstChunkDocs = null;
                    HashSet<long> keptIDs = null;
                    foreach (IEnumerable<long> chunk in BatchDataUtilities.Chunk(docIDs))
                    {
                        List<itemdata> chunkDocs = _getDocsNotInBatchDocumentQuery.ExecuteList<itemdata>(NewDataOperation(), batchID, new InClauseList(chunk)).ToList();
                        if (keptIDs == null)
                        {
                            // The first chunk's rows supply the itemdata objects; later chunks
                            // only narrow the kept ID set.
                            firstChunkDocs = chunkDocs;
                            keptIDs = new HashSet<long>(chunkDocs.Select(doc => doc.itemnum));
                        }
                        else
                        {
                            keptIDs.IntersectWith(chunkDocs.Select(doc => doc.itemnum));
                        }
                    }
                    // An item is kept only when no chunk found a status row for it.
                    documentsNotInBatchDocumentList.AddRange(firstChunkDocs.Where(doc => keptIDs.Contains(doc.itemnum)));
                }
                else
                {
                    documentsNotInBatchDocumentList.AddRange(_getDocsNotInBatchDocumentQuery.ExecuteList<itemdata>(NewDataOperation(), batchID, new InClauseList(docIDs)));
                }

                if (documentsNotInBatchDocumentList.Any())
                {
                    // A deferred Select over the filled list; an empty result keeps the initial
                    // empty list.
                    documentsNotInBatchDocument = documentsNotInBatchDocumentList.Select(doc => doc.itemnum);
                }
            }
                        
            return documentsNotInBatchDocument;
        }

        /// <summary>
        /// Items of one batch whose number is not among the status rows for the listed IDs;
        /// arguments bind as batch ID then the ID list.
        /// </summary>
        static IQuery _getDocsNotInBatchDocumentQuery = Select
            .Columns(itemdata.Columns.ITEMNUM)
            .From<itemdata>()
            .Where.Column(itemdata.Columns.BATCHNUM).Equals.Value
            .And.Column(itemdata.Columns.ITEMNUM).NotInQuery(_getBatchDocumentsInListQuery)
        .EndQuery;

        private static IQuery _getDocsInUncommittedDocSetsInScanProcessQuery = Select
            .Columns(itemdataxstatus.Columns.ITEMNUM.SQLCountOf())
            .From<itemdataxstatus>()
                .InnerJoin<statusstep>().On.Column(itemdataxstatus.Columns.STATUSSTEPNUM).Equals.Column(statusstep.Columns.STATUSSTEPNUM)
            .Where.Column(statusstep.Columns.SCANPROCESSXSQNUM).Equals.Value
                .And.Column(statusstep.Columns.ACTIONNUM).NotEquals.ConstantValue(BatchDocumentAction.CustomCleanup)
                .And.Column(statusstep.Columns.ACTIONNUM).NotEquals.ConstantValue(BatchDocumentAction.Commit)
            .EndQuery;

        private static IQuery _getAllDocsInScanProcessQuery = Select
            .Columns(itemdataxstatus.Columns.ITEMNUM.SQLCountOf())
            .From<itemdataxstatus>()
                .InnerJoin<statusstep>().On.Column(itemdataxstatus.Columns.STATUSSTEPNUM).Equals.Column(statusstep.Columns.STATUSSTEPNUM)
            .Where.Column(statusstep.Columns.SCANPROCESSXSQNUM).Equals.Value
            .EndQuery;

        protected internal override void OnSessionAttach(ISessionState obj)
        {
            // Hands the stored session to the session state only when one is held; a null session
            // leaves SessionObject unchanged.
            if (_session != null)
            {
                obj.SessionObject = _session;
            }
        }

        /// <summary>
        /// Returns a list of BatchDocumentSet for a given StatusStepID and UserID
        ///
        /// Brings back the oldest batch docsets for each scan process.  This implies 
        /// that we will bring back the oldest batch docset for the available custom scan
        /// queue which too has a cleanup step.  If the custom module crashes, the
        /// docset will just sit in the cleanup step generally pulling back the same docSetID.
        /// It will subsequently error out after the default 120sec retries. That happens if the
        /// module errors.
        /// 
        /// Since it is set up to error after 2minutes, every 2 minutes it will run this GetNextUnlockedDocSet
        /// so the subsequent docset will begin to work it's way through the batch.
        /// </summary>
        /// <returns></returns>
        public BatchDocumentSet GetNextUnlockedDocSet(ScanQueueList displayedScanQueues, long batchAction, long batchNum, long docSetID, long statusStep, long subStatus)
        {
            // No displayed queues means no query and a null result; the IDs are listed once with
            // ToList before chunking so both passes reuse the chunks.
            IEnumerable<long> scanQueueIDs = displayedScanQueues.Select(sq => sq.ID);
            if (!scanQueueIDs.Any())
                return null;

            IEnumerable<IEnumerable<long>> chunkedSQIDs = BatchDataUtilities.Chunk(scanQueueIDs.ToList());

            // Argument order must match BuildMinSelectQuery: user ID, the queue list slot, batch
            // number for the greater/less-than test, batch number again for the equality test, set
            // ID, then the action or the step plus an optional sub status; a negative sub status
            // adds no argument because that query then omits the condition.
            List<object> parameters = new List<object>();
            parameters.Add(this._session.User.ID);
            // Slot 1 is overwritten with each chunk's InClauseList before execution.
            parameters.Add(new object());
            parameters.Add(batchNum);
            parameters.Add(batchNum);
            parameters.Add(docSetID);
            if (batchAction > 0)
            {
                parameters.Add(batchAction);
            }
            else
            {
                parameters.Add(statusStep);
                if(subStatus >= 0)
                {
                    parameters.Add(subStatus);
                }
            }

            IQuery minBatchQuery = this.BuildMinSelectQuery(true, batchAction, statusStep, subStatus);
            AggregateDataObject docObjMinGreaterThan = null;
            long greaterThanResult = -1;

            object[] args = parameters.ToArray();

            // First pass finds the smallest batch past the current position: BATCHNUM above
            // batchNum, or the same batch with a higher set number; chunks with no match yield 0
            // and are ignored, e.g. chunk minima 0, 63 and 58 give 58.
            foreach (IEnumerable<long> chunk in chunkedSQIDs)
            {
                args[1] = new InClauseList(chunk);
                docObjMinGreaterThan = minBatchQuery.Execute(NewDataOperation(), args);

                // A null row or a null MIN both become 0.
                long minResult = (long?)docObjMinGreaterThan?.GetSqlMin(itemdata.Columns.BATCHNUM) ?? 0;
                if(minResult > 0)
                {
                    if(greaterThanResult == -1 || minResult < greaterThanResult)
                    {
                        greaterThanResult = minResult;
                    }
                }
            }

            // if we haven't found a path to continue, fall back to the least element query
            if(greaterThanResult <= 0)
            {
                minBatchQuery = this.BuildMinSelectQuery(false, batchAction, statusStep, subStatus);
                foreach (IEnumerable<long> chunk in chunkedSQIDs)
                {
                    args[1] = new InClauseList(chunk);
                    docObjMinGreaterThan = minBatchQuery.Execute(NewDataOperation(), args);

                    long minResult = (long?)docObjMinGreaterThan?.GetSqlMin(itemdata.Columns.BATCHNUM) ?? 0;
                    if(minResult > 0)
                    {
                        if(greaterThanResult == -1 || minResult < greaterThanResult)
                        {
                            greaterThanResult = (long)docObjMinGreaterThan.GetSqlMin(itemdata.Columns.BATCHNUM);
                        }
                    }
                }
            }
            
            // With a batch chosen, all its rows are read and grouped by set number in ascending
            // order; this query joins no lock, user or queue tables, so the choice among sets
            // rests on the batch, the set order and the test below.
            if (greaterThanResult > 0)
            {
                Join itemDataItemStatusJoin = InnerJoin.With<itemdataxstatus>().On.Column(itemdata.Columns.ITEMNUM).Equals.Column(itemdataxstatus.Columns.ITEMNUM).End;
                Join itemStatusStepJoin = InnerJoin.With<statusstep>().On.Column(itemdataxstatus.Columns.STATUSSTEPNUM).Equals.Column(statusstep.Columns.STATUSSTEPNUM).End;
                Join itemDataQueueJoin = InnerJoin.With<archivedqueue>().On.Column(itemdata.Columns.BATCHNUM).Equals.Column(archivedqueue.Columns.BATCHNUM).End;

                // Build the next select statement
                DynamicSelect selectColumns = DynamicSelect.Columns(
                        statusstep.Columns.STATUSSTEPNUM,
                        statusstep.Columns.ACTIONNUM,
                        statusstep.Columns.STATUSNAME,
                        itemdata.Columns.BATCHNUM,
                        itemdataxstatus.Columns.BATCHSTATUS,
                        itemdataxstatus.Columns.SUBSTATUS,
                        itemdataxstatus.Columns.STATUSSTEPNUM,
                        itemdataxstatus.Columns.SCANPROCESSXSQNUM,
                        itemdataxstatus.Columns.DOCUMENTSETNUM,
                        archivedqueue.Columns.BATCHNUM,
                        archivedqueue.Columns.QUEUENUM,
                        archivedqueue.Columns.QUEUENAME,
                        archivedqueue.Columns.BATCHNAME,
                        archivedqueue.Columns.STATUS,
                        archivedqueue.Columns.DATESTARTED)
                    .From<itemdata>().End;

                Where batchNumWhere = Where.Column(itemdata.Columns.BATCHNUM).Equals.Value.End;

                DynamicQuery nextdocQuery = new DynamicQuery();
                nextdocQuery.Add(selectColumns);
                nextdocQuery.Add(itemDataItemStatusJoin);
                nextdocQuery.Add(itemStatusStepJoin);
                nextdocQuery.Add(itemDataQueueJoin);
                nextdocQuery.Add(batchNumWhere);

                // Only the chosen batch number is bound.
                var docObjectListQuery = nextdocQuery.Compile().ExecuteList(NewDataOperation(), greaterThanResult).GroupBy(docObj => docObj.GetDataObject<itemdataxstatus>().documentsetnum);
                var setGroupings = docObjectListQuery.OrderBy(set => set.Key);

                foreach (IGrouping<long, AggregateDataObject> set in setGroupings)
                {
                    AggregateDataObject docObj = set.FirstOrDefault();
                    statusstep step = docObj.GetDataObject<statusstep>();
                    archivedqueue queue = docObj.GetDataObject<archivedqueue>();
                    itemdataxstatus itemdataStatus = docObj.GetDataObject<itemdataxstatus>();

                    // In the caller's own batch only sets after docSetID qualify; in another batch
                    // every set does. Example: batchNum 58, docSetID 700, sets 650, 710 and 720 in
                    // batch 58 skips 650 and takes 710 if it matches the action or the step and
                    // sub status.
                    if ((batchNum != queue.batchnum)
                        || (docSetID < itemdataStatus.documentsetnum))
                    {
                        // keep looping until we find a set that we can operate on
                        // see comments in the method header above
                        if((batchAction > 0 && step.actionnum == batchAction) || (statusStep >= 0 && itemdataStatus.statusstepnum == statusStep && (subStatus == -1 || (subStatus >= 0 && itemdataStatus.substatus == subStatus))))
                        {
                            // The set's own sub status is used, so -1 from the caller never
                            // becomes the set's sub status.
                            return new BatchDocumentSet(_session, itemdataStatus.documentsetnum, new BatchDocumentStep(step), (BatchDocumentSubStatus)itemdataStatus.substatus, new BatchScan(_session, queue), itemdataStatus.scanprocessxsqnum);   
                        }
                    }
                }
            }

            // Null when neither pass found a batch or no set in it passed the test.
            return null;
        }

        /// <summary>
        /// Builds MIN(itemdata BATCHNUM) over status rows whose steps the user reaches through user
        /// groups, in the given scan queues, with no dead lock on the set, positioned before or
        /// after a batch and set; conditions are added in the placeholder order
        /// GetNextUnlockedDocSet binds.
        /// </summary>
        public IQuery BuildMinSelectQuery(bool greaterThan, long batchAction, long statusStep, long subStatus)
        {
            DynamicQuery dynamicQuery = new DynamicQuery();
            DynamicSelect selectColumns = DynamicSelect
                .Columns(itemdata.Columns.BATCHNUM.SQLMinOf())
                .From<itemdata>().End;

            Join itemDataItemStatusJoin = InnerJoin.With<itemdataxstatus>().On.Column(itemdata.Columns.ITEMNUM).Equals.Column(itemdataxstatus.Columns.ITEMNUM).End;
            Join scanProcessXSQJoin = InnerJoin.With<scanprocessxsq>().On.Column(itemdataxstatus.Columns.SCANPROCESSXSQNUM).Equals.Column(scanprocessxsq.Columns.SCANPROCESSXSQNUM).End;
            Join itemStatusStepJoin = InnerJoin.With<statusstep>().On.Column(itemdataxstatus.Columns.STATUSSTEPNUM).Equals.Column(statusstep.Columns.STATUSSTEPNUM).End;
            Join statusStepUserGroupStepJoin = InnerJoin.With<usergstatusstep>().On.Column(itemdataxstatus.Columns.STATUSSTEPNUM).Equals.Column(usergstatusstep.Columns.STATUSSTEPNUM).End;
            Join statusStepUserGroupJoin = InnerJoin.With<userxusergroup>().On.Column(usergstatusstep.Columns.USERGROUPNUM).Equals.Column(userxusergroup.Columns.USERGROUPNUM).End;
            // Left join on set number so sets with no lock row stay in the result.
            Join lockKeysJoin = LeftOuterJoin.With<lockkeys>().On.Column(itemdataxstatus.Columns.DOCUMENTSETNUM).Equals.Column(lockkeys.Columns.KEYNUM).End;

            Where userWhere = Where.Column(userxusergroup.Columns.USERNUM).Equals.Value.End;
            Where scanQueueWhere = Where.Column(scanprocessxsq.Columns.SCANQUEUENUM).In.Values.End;
            // The two lock tests form one scoped group, lock type not Dead OR no lock row;
            // BeginScope is on the type test and EndScope on the null test, so they must be added
            // in that order.
            Where lockKeysWhere = Where.Column(lockkeys.Columns.KEYNUM).Is.Null.EndScope.End;
            Where lockTypeWhere = Where.BeginScope.Column(lockkeys.Columns.KEYKEYTYPE).NotEquals.ConstantValue(LockType.Dead).End;

            dynamicQuery.Add(selectColumns);
            dynamicQuery.Add(itemDataItemStatusJoin);
            dynamicQuery.Add(itemStatusStepJoin);
            dynamicQuery.Add(statusStepUserGroupStepJoin);
            dynamicQuery.Add(statusStepUserGroupJoin);
            dynamicQuery.Add(scanProcessXSQJoin);
            dynamicQuery.Add(lockKeysJoin);
            dynamicQuery.Add(userWhere);
            dynamicQuery.Add(scanQueueWhere);
            dynamicQuery.Add(lockTypeWhere, Meldanix.Data.Connector.And);
            dynamicQuery.Add(lockKeysWhere, Meldanix.Data.Connector.Or);

            // Opens the position group: greaterThan selects batches above the given one, otherwise
            // below it.
            if (greaterThan)
            {
                Where greaterThanWhere = Where.BeginScope.Column(itemdata.Columns.BATCHNUM).GreaterThan.Value.End;
                dynamicQuery.Add(greaterThanWhere, Meldanix.Data.Connector.And);
            }
            else
            {
                Where lessThanWhere = Where.BeginScope.Column(itemdata.Columns.BATCHNUM).LessThan.Value.End;
                dynamicQuery.Add(lessThanWhere, Meldanix.Data.Connector.And);
            }

            // Completes the group as (BATCHNUM >|< b OR (BATCHNUM = b AND DOCUMENTSETNUM > d));
            // the double EndScope closes both the inner and the outer scope.
            Where batchNumWhere = Where.BeginScope.Column(itemdata.Columns.BATCHNUM).Equals.Value.End;
            dynamicQuery.Add(batchNumWhere, Meldanix.Data.Connector.Or);
            Where docSetWhere = Where.Column(itemdataxstatus.Columns.DOCUMENTSETNUM).GreaterThan.Value.EndScope.EndScope.End;
            dynamicQuery.Add(docSetWhere, Meldanix.Data.Connector.And);

            // An action filter replaces the step filter; the sub status filter is added only for a
            // non-negative sub status.
            if (batchAction > 0)
            {
                Where batchActionWhere = Where.Column(statusstep.Columns.ACTIONNUM).Equals.Value.End;
                dynamicQuery.Add(batchActionWhere);
            }
            else
            {
                Where statusStepWhere = Where.Column(itemdataxstatus.Columns.STATUSSTEPNUM).Equals.Value.End;
                dynamicQuery.Add(statusStepWhere);

                if(subStatus >= 0)
                {
                    Where subStatusWhere = Where.Column(itemdataxstatus.Columns.SUBSTATUS).Equals.Value.End;
                    dynamicQuery.Add(subStatusWhere);
                }
            }

            return dynamicQuery.Compile();
        }

        internal void ResetQaReviewStatusForDocsInDocSet(long documentSetID)
        {
            // The set ID feeds the shared item-number sub-select.
            _resetQaReviewStatForDocsInDocSet.Execute(NewDataOperation(), documentSetID);
        }

        /// <summary>
        /// Zeros BATCHSTATUS, the column BulkUpdateDocumentSet fills with the ad hoc target ID, for
        /// every item of the set.
        /// </summary>
        private static IModifierQuery<itemdataxstatus> _resetAdHocTargetIdForDocsInDocSet = Meldanix.Data.Update<itemdataxstatus>
            .Set.Column(itemdataxstatus.Columns.BATCHSTATUS).Equals.ConstantValue(0)
            .Where.Column(itemdataxstatus.Columns.ITEMNUM).InQuery(_getDocIDsForDocSet)
        .EndQuery;

        internal void ResetAdHocTargetIdForDocsInDocSet(long documentSetID)
        {
            _resetAdHocTargetIdForDocsInDocSet.Execute(NewDataOperation(), documentSetID);
        }

        /// <summary>
        /// Converts a list of AggregateDataObject, representing results of a custom query, into
        /// a list of BatchDocumentSet.
        /// </summary>
        /// <param name="docSetObjectList"></param>
        /// <returns></returns>
        private BatchDocumentSetList GetBatchDocSetsFromAggregateDataObjectList(IEnumerable<AggregateDataObject> docSetObjectList, bool getDocumentCounts)
        {
            var batchDocSetList = new BatchDocumentSetList();
            foreach (AggregateDataObject docSetObj in docSetObjectList)
            {
                // Each row supplies set number, scan process and sub status from its status part,
                // the step from statusstep and the batch from archivedqueue.
                var docSetAsRecord = docSetObj.GetDataObject<itemdataxstatus>();
                var statusStepAsRecord = docSetObj.GetDataObject<statusstep>();
                var archivedQueueAsRecord = docSetObj.GetDataObject<archivedqueue>();

                var docSet = new BatchDocumentSet(
                    _session,
                    docSetAsRecord.documentsetnum,
                    new BatchDocumentStep(statusStepAsRecord),
                    new BatchScan(_session, archivedQueueAsRecord),
                    docSetAsRecord.scanprocessxsqnum)
                {
                    DocumentSetSubStatus = (BatchDocumentSubStatus)docSetAsRecord.substatus
                };

                if (getDocumentCounts)
                {
                    // The document count is read from the distinct-count column only when
                    // requested, since only then does the base query select it.
                    docSet.DocumentCount = docSetObj.GetSqlDistinctCount(itemdataxstatus.Columns.ITEMNUM).Value;
                }

                batchDocSetList.Add(docSet);
            }

            return batchDocSetList;
        }

        /// <summary>
        /// Converts a list of AggregateDataObject(through several queries), representing results of a custom query, into
        /// a list of BatchDocumentSet.
        /// </summary>
        /// <param name="docSetsObjectList"></param>
        /// <returns></returns>
        private BatchDocumentSetList GetDocSetsAndBatchesFromAggregateDataObjectList(IEnumerable<AggregateDataObject> docSetsObjectList)
        {
            var batchDocSetList = new BatchDocumentSetList();
            // Rows are grouped by set number and only the first of each group is used, so each set
            // appears once with the batch from that row.
            foreach (var docsetGroup in docSetsObjectList.GroupBy(docObject => docObject.GetDataObject<documentset>().documentsetnum))
            {
                AggregateDataObject docSetObj = docsetGroup.FirstOrDefault();
                if (docSetObj != null)
                {
                    var docSet = new BatchDocumentSet(_session, docSetObj.GetDataObject<documentset>());
                    var batchScan = new BatchScan(_session, docSetObj.GetDataObject<archivedqueue>());

                    docSet.AddBatchToDocumentSet(batchScan);
                    batchDocSetList.Add(docSet);
                }
            }

            return batchDocSetList;
        }
        
        #region document set query of methods

        /// <summary>
        /// Creates the query method used by multiple methods in this class when they need to
        /// return document sets that replace the typical itemdataxstatus with a counter
        /// on the number of documents included in the set.
        /// </summary>
        /// <param name="queryInactiveProcesses"></param>
        /// <returns></returns>
        private DynamicQuery BuildGetDocumentsBaseQuery(bool queryInactiveProcesses, bool getDocumentCounts)
        {
            var query = new DynamicQuery();

            // These columns feed GetBatchDocSetsFromAggregateDataObjectList: batch fields from
            // archivedqueue, step fields from statusstep, and set, step and scan process numbers
            // from itemdataxstatus.
            List<DatabaseColumn> columnsToSelect = new List<DatabaseColumn>
            {
                archivedqueue.Columns.BATCHNUM,
                archivedqueue.Columns.BATCHNAME,
                archivedqueue.Columns.QUEUENUM,
                archivedqueue.Columns.DATESTARTED,
                archivedqueue.Columns.STATUS,
                statusstep.Columns.STATUSSTEPNUM,
                statusstep.Columns.ACTIONNUM,
                statusstep.Columns.STATUSNAME,
                statusstep.Columns.OBBLOBNUM,
                itemdataxstatus.Columns.SCANPROCESSXSQNUM,
                itemdata.Columns.BATCHNUM,
                itemdataxstatus.Columns.DOCUMENTSETNUM,
                itemdataxstatus.Columns.STATUSSTEPNUM
            };
            // All inner joins, so a row appears only when the item has a status row, an archived
            // batch, a step, a scan process and a user group granting the step; a user in two such
            // groups can produce one row per group.
            Join itemDataItemStatusJoin = InnerJoin.With<itemdataxstatus>().On.Column(itemdataxstatus.Columns.ITEMNUM).Equals.Column(itemdata.Columns.ITEMNUM).End;
            Join itemDataBatchJoin = InnerJoin.With<archivedqueue>().On.Column(itemdata.Columns.BATCHNUM).Equals.Column(archivedqueue.Columns.BATCHNUM).End;
            Join itemStatusStepJoin = InnerJoin.With<statusstep>().On.Column(itemdataxstatus.Columns.STATUSSTEPNUM).Equals.Column(statusstep.Columns.STATUSSTEPNUM).End;
            Join scanProcessXSQJoin = InnerJoin.With<scanprocessxsq>().On.Column(itemdataxstatus.Columns.SCANPROCESSXSQNUM).Equals.Column(scanprocessxsq.Columns.SCANPROCESSXSQNUM).End;
            Join statusStepUserGroupStepJoin = InnerJoin.With<usergstatusstep>().On.Column(itemdataxstatus.Columns.STATUSSTEPNUM).Equals.Column(usergstatusstep.Columns.STATUSSTEPNUM).End;
            Join statusStepUserGroupJoin = InnerJoin.With<userxusergroup>().On.Column(usergstatusstep.Columns.USERGROUPNUM).Equals.Column(userxusergroup.Columns.USERGROUPNUM).End;

            // The first two placeholders are always the user ID and the scan queue list; callers
            // add their own conditions afterwards and bind values in that order.
            Where userWhere = Where.Column(userxusergroup.Columns.USERNUM).Equals.Value.End;
            Where scanQueueWhere = Where.Column(scanprocessxsq.Columns.SCANQUEUENUM).In.Values.End;

            if (getDocumentCounts)
            {
                // With counts requested, SUBSTATUS and a distinct count of item numbers join the
                // selected columns.
                columnsToSelect.Add(itemdataxstatus.Columns.SUBSTATUS);
                columnsToSelect.Add(itemdataxstatus.Columns.ITEMNUM.SQLDistinctCountOf());
                DynamicSelect docSetSelect = DynamicSelect.Columns(columnsToSelect.ToArray())
                .From<itemdata>().End;

                query.Add(docSetSelect);
            }
            else
            {
                DynamicSelect docSetSelect = DynamicSelect.Columns(columnsToSelect.ToArray())
                .From<itemdata>().End;

                query.Add(docSetSelect);
            }
            query.Add(itemDataItemStatusJoin);
            query.Add(itemDataBatchJoin);
            query.Add(itemStatusStepJoin);
            query.Add(scanProcessXSQJoin);
            query.Add(statusStepUserGroupStepJoin);
            query.Add(statusStepUserGroupJoin);
            query.Add(userWhere);
            query.Add(scanQueueWhere);
            if (!queryInactiveProcesses)
            {
                // Excluding inactive processes adds one more value condition on ACTIVE after the
                // queue list.
                Where inActiveFlagWhere = Where.Column(scanprocessxsq.Columns.ACTIVE).Equals.Value.End;
                query.Add(inActiveFlagWhere);
            }
            
            return query;
        }

        /// <summary>
        /// Builds a Dynamic Query to return a group of document sets based on step id.
        /// </summary>
        /// <returns></returns>
        private DynamicQuery BuildGetDocumentSetsByStepID()
        {
            // Distinct batch and set columns for sets in one step; the inner join on set number
            // lists only sets with at least one status row, and one statusStepID value is bound.
            DynamicQuery query = new DynamicQuery();

            DynamicSelect selectFields = DynamicSelect.Distinct.Columns(archivedqueue.Columns.All, documentset.Columns.All).From<documentset>().End;
            query.Add(selectFields);

            Join docSetToBatch = InnerJoin.With<archivedqueue>().On.Column(documentset.Columns.BATCHNUM).Equals.Column(archivedqueue.Columns.BATCHNUM).End;
            query.Add(docSetToBatch);

            Join itemDataItemStatusJoin = InnerJoin.With<itemdataxstatus>()
                .On.Column(documentset.Columns.DOCUMENTSETNUM).Equals.Column(itemdataxstatus.Columns.DOCUMENTSETNUM).End;
            query.Add(itemDataItemStatusJoin);

            Where statusStepWhere = Where.Column(documentset.Columns.STATUSSTEPNUM).Equals.Value.End;
            query.Add(statusStepWhere);

            return query;
        }

        #endregion /document set query of methods
        public long GetItemDataXStatusDocumentSetNumCountByStatusStepID(long statusStepID)
        {
            DynamicQuery query = new DynamicQuery();
            // Counts distinct set numbers among status rows in the step; a null compiled query or
            // result yields 0.
            DynamicSelect select = DynamicSelect.Columns(itemdataxstatus.Columns.DOCUMENTSETNUM.SQLDistinctCountOf()).From<itemdataxstatus>().End;
            query.Add(select);
            Where statusStepWhere = Where.Column(itemdataxstatus.Columns.STATUSSTEPNUM).Equals.Value.End;
            query.Add(statusStepWhere);

            return query.Compile()?.Execute(NewDataOperation(), statusStepID)?.GetSqlDistinctCount(itemdataxstatus.Columns.DOCUMENTSETNUM) ?? 0;
        }

        public BatchDocumentSetList GetDocumentSetsAndBatchesByStatusStepID(long statusStepID)
        {
            IEnumerable<AggregateDataObject> docSetsObjectList = BuildGetDocumentSetsByStepID().Compile().ExecuteList(NewDataOperation(), statusStepID);
            // A null row list gives null; otherwise rows are reduced to one set per set number
            // with its batch attached.
            if (docSetsObjectList == null)
            {
                return null;
            }

            return GetDocSetsAndBatchesFromAggregateDataObjectList(docSetsObjectList);
        }

        public BatchDocumentSetList GetBatchDocSetsByStatusStepIDAndSubStatus(long statusStepID, long subStatus, IList<ScanQueue> displayedScanQueues, bool getDocumentCounts)
        {
            DynamicQuery query = BuildGetDocumentsBaseQuery(true, getDocumentCounts);

            // Step and sub status conditions follow the base conditions, so arguments bind as user
            // ID, queue list, step, then sub status; an empty queue list returns null.
            Where statusStepWhere = Where.Column(itemdataxstatus.Columns.STATUSSTEPNUM).Equals.Value.End;
            Where subStatusWhere = Where.Column(itemdataxstatus.Columns.SUBSTATUS).Equals.Value.End;
            query.Add(statusStepWhere);
            query.Add(subStatusWhere);
            IQuery staticQuery = query.Compile();

            List<long> scanQIDs = displayedScanQueues.Select(sq => sq.ID).ToList();
            if (!scanQIDs.Any())
            {
                return null;
            }

            var dataObjectList = new List<AggregateDataObject>();
            if (scanQIDs.Count() > BatchDataUtilities.InClauseLimit)
            {
                foreach (IEnumerable<long> chunk in BatchDataUtilities.Chunk(scanQIDs))
                {
                    dataObjectList.AddRange(staticQuery.ExecuteList(NewDataOperation(), _session.User.ID, new InClauseList(chunk), statusStepID, subStatus));
                }
            }
            else
            {
                dataObjectList.AddRange(staticQuery.ExecuteList(NewDataOperation(), _session.User.ID, new InClauseList(scanQIDs), statusStepID, subStatus));
            }

            return GetBatchDocSetsFromAggregateDataObjectList(dataObjectList, getDocumentCounts);
        }
    }
}

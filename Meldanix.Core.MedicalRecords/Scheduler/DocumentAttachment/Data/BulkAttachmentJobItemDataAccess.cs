/*
 * Reads and writes the work list of a bulk document attachment job, meaning the
 * mrdocumentattachjobitem rows that name each document the job still has to handle. A caller first
 * asks for the lowest and highest document IDs of a source: itemdata filtered by type or by batch,
 * or the mrorphandocs and chartlessdocs tables taken together. It then fills the job's list one ID
 * range at a time through the InsertMissing methods. Workers page through the list in ascending ID
 * order and remove each item once it is done, which also adds one to the job's processed count.
 * The queries are static fields built once and shared by every instance, and each call opens its
 * own data operation or context.
 */
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.MedicalRecords.DocumentAttachment;
using Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.DocumentIDLoad;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.Data
{
    /// <summary>
    /// Provides data access for bulk document attachment job items.
    /// </summary>
    internal sealed class BulkAttachmentJobItemDataAccess : DataAccessBase, IBulkAttachmentJobItemDataAccess
    {
        /// <summary>
        /// The data source name goes to the base class, and every later call reads it back through
        /// DataSourceName or NewDataOperation to reach the database.
        /// </summary>
        internal BulkAttachmentJobItemDataAccess(String dataSourceName)
            : base(dataSourceName)
        { }

        /// <summary>
        /// Gets a value indicating whether the database supports 64 bit numbers.
        /// </summary>
        public Boolean Supports64BitNumbers
        {
            // Read from the database properties on every access rather than cached, so it reflects
            // the connection's current database.
            get
            {
                return this.Database.Properties.Supports64BitNumbers;
            }
        }

        /// <summary>
        /// Highest itemdata.ITEMNUM among rows whose ITEMTYPENUM equals the single bound value,
        /// which is the document type ID.
        /// </summary>
        private static readonly IQuery _selectMaxDocumentIDForDocumentType =
            Select.Columns(FunctionExtensions.SQLMaxOf(itemdata.Columns.ITEMNUM))
                .From<itemdata>().Where.Column(itemdata.Columns.ITEMTYPENUM).Equals.Value
                .EndQuery;

        /// <summary>
        /// The orphaned-document bounds need this query and its chartlessdocs counterpart, because
        /// that source spans both tables.
        /// </summary>
        private static readonly IQuery _selectMaxDocumentIDForOrphanDocs =
            Select.Columns(FunctionExtensions.SQLMaxOf(mrorphandocs.Columns.ITEMNUM))
                .From<mrorphandocs>()
                .EndQuery;

        private static readonly IQuery _selectMaxDocumentIDForChartlessDocs =
            Select.Columns(FunctionExtensions.SQLMaxOf(chartlessdocs.Columns.ITEMNUM))
                .From<chartlessdocs>()
                .EndQuery;

        /// <summary>
        /// Lowest itemdata.ITEMNUM for one document type, the counterpart of the maximum query
        /// above.
        /// </summary>
        private static readonly IQuery _selectMinDocumentIDForDocumentType =
            Select.Columns(FunctionExtensions.SQLMinOf(itemdata.Columns.ITEMNUM))
                .From<itemdata>().Where.Column(itemdata.Columns.ITEMTYPENUM).Equals.Value
                .EndQuery;

        private static readonly IQuery _selectMinDocumentIDForOrphanDocs =
            Select.Columns(FunctionExtensions.SQLMinOf(mrorphandocs.Columns.ITEMNUM))
                .From<mrorphandocs>()
                .EndQuery;

        private static readonly IQuery _selectMinDocumentIDForChartlessDocs =
            Select.Columns(FunctionExtensions.SQLMinOf(chartlessdocs.Columns.ITEMNUM))
                .From<chartlessdocs>()
                .EndQuery;

        /// <summary>
        /// Lowest ITEMNUM still queued for one job, found through MRDOCATTACHJOBNUM.
        /// </summary>
        private static readonly IQuery _selectMinDocumentIDForJob =
           Select.Columns(FunctionExtensions.SQLMinOf(mrdocumentattachjobitem.Columns.ITEMNUM))
               .From<mrdocumentattachjobitem>().Where.Column(mrdocumentattachjobitem.Columns.MRDOCATTACHJOBNUM).Equals.Value
               .EndQuery;

        /// <summary>
        /// The batch bounds filter itemdata on BATCHNUM instead of ITEMTYPENUM, and otherwise match
        /// the document type queries.
        /// </summary>
        private static readonly IQuery _selectMaxDocumentIDForBatch =
           Select.Columns(FunctionExtensions.SQLMaxOf(itemdata.Columns.ITEMNUM))
               .From<itemdata>().Where.Column(itemdata.Columns.BATCHNUM).Equals.Value
               .EndQuery;

        private static readonly IQuery _selectMinDocumentIDForBatch =
            Select.Columns(FunctionExtensions.SQLMinOf(itemdata.Columns.ITEMNUM))
                .From<itemdata>().Where.Column(itemdata.Columns.BATCHNUM).Equals.Value
                .EndQuery;

        /// <summary>
        /// Removes one job item, matching both the job number and the item number. The two bound
        /// values go in that order.
        /// </summary>
        private static IModifierQuery<mrdocumentattachjobitem> _deleteDocumentAttachmentItem =
           Meldanix.Data.Delete<mrdocumentattachjobitem>.Where
               .Column(mrdocumentattachjobitem.Columns.MRDOCATTACHJOBNUM).Equals.Value
               .And.Column(mrdocumentattachjobitem.Columns.ITEMNUM).Equals.Value
               .EndQuery;


        /// <summary>
        /// Deletes by item number only, so a listed ID is removed from every job that holds it, not
        /// from one job alone.
        /// </summary>
        private static IModifierQuery _deleteDocumentAttachmentItemByDocumentIds =
           Meldanix.Data.Delete<mrdocumentattachjobitem>.Where
               .Column(mrdocumentattachjobitem.Columns.ITEMNUM).In.Values
               .EndQuery;

        /// <summary>
        /// Clears a job's whole work list in one statement.
        /// </summary>
        private static IModifierQuery<mrdocumentattachjobitem> _deleteDocumentAttachmentItemsByJobID =
           Meldanix.Data.Delete<mrdocumentattachjobitem>.Where
               .Column(mrdocumentattachjobitem.Columns.MRDOCATTACHJOBNUM).Equals.Value
               .EndQuery;

        /// <summary>
        /// The number of docs to fetch each loop will not be bigger than this.
        /// </summary>
        private const Int32 FetchRecordCount = 1000;

        /// <summary>
        /// Paging query: up to FetchRecordCount rows of one job whose ITEMNUM is strictly greater
        /// than the bound value, sorted ascending. Because of the strict comparison, passing the
        /// last ID of one page as the next lower bound continues without repeating a row.
        /// </summary>
        private static IQuery _getNextDocIDsToProcess =
            Select.From<mrdocumentattachjobitem>()
                .Where.MAXROWCOUNT(FetchRecordCount)
                .And.Column(mrdocumentattachjobitem.Columns.MRDOCATTACHJOBNUM).Equals.Value
                .And.Column(mrdocumentattachjobitem.Columns.ITEMNUM).GreaterThan.Value
                .OrderAscendingBy.Column(mrdocumentattachjobitem.Columns.ITEMNUM)
                .EndQuery;

        /// <summary>
        /// Deletes a single document attachment item and increments the process count for a job
        /// </summary>
        /// <param name="jobID"></param>
        /// <param name="docID"></param>
        public void DeleteJobDocumentAndIncrementProcessCount(Int64 jobID, Int64 docID)
        {
            // A fresh context is built for each call, so the transaction below covers only these
            // two statements.
            DatabaseContext context = new DatabaseContext(this.DataSourceName);

            // The delete and the counter update share one transaction, so the job's processed
            // count moves together with the removal of its item.
            using (DatabaseTransaction transactionObject = context.BeginTransaction())
            {
                // Arguments follow the query's placeholder order: the job number, then the item
                // number.
                context.Execute(_deleteDocumentAttachmentItem, jobID, docID);
                // If the delete throws, this line is never reached, and Commit runs only after
                // both statements have executed.
                context.Execute(_incrementProcessedCountQuery, jobID);
                transactionObject.Commit();
            }
        }

        /// <summary>
        /// Sets PROCESSEDCOUNT to its own value plus one for the matching job, so the database
        /// itself does the increment and no value is read and written back.
        /// </summary>
        private static IModifierQuery<mrdocumentattachjob> _incrementProcessedCountQuery =
            Meldanix.Data.Update<mrdocumentattachjob>.Set.Column(mrdocumentattachjob.Columns.PROCESSEDCOUNT)
                .Equals.ThisColumn.Plus.ConstantValue(1)
                .Where.Column(mrdocumentattachjob.Columns.MRDOCATTACHJOBNUM).Equals.Value
                .EndQuery;

        /// <summary>
        /// Delete document attachment job items by the supplied list of document IDs.
        /// </summary>
        /// <param name="documentAttachmentJobsDocumentIds">The document IDs to delete.</param>
        public void DeleteDocumentAttachmentJobItemsByDocumentIDs(IEnumerable<Int64> documentAttachmentJobsDocumentIds)
        {
            // An empty sequence returns before any SQL is built, so no IN clause with an empty
            // list is sent. Count() enumerates the sequence once here, and the InClauseList below
            // receives it again.
            if (documentAttachmentJobsDocumentIds.Count() == 0)
            {
                return;
            }

            // All IDs go into one IN list in a single statement. Rows for those items are removed
            // whatever job they belong to.
            new DatabaseContext(this.DataSourceName).Execute(_deleteDocumentAttachmentItemByDocumentIds, new InClauseList(documentAttachmentJobsDocumentIds));
        }

        /// <summary>
        /// Deletes the scheduled job items.
        /// </summary>
        /// <param name="jobID">The job ID</param>
        public void DeleteScheduledJobItems(Int64 jobID)
        {
            // Deletes items only, and leaves the job row and its processed count untouched.
            this.NewDataOperation().Execute(_deleteDocumentAttachmentItemsByJobID, jobID);
        }

        /// <summary>
        /// Gets the max document ID for document type.
        /// </summary>
        /// <param name="documentTypeID">The document type ID.</param>
        /// <returns></returns>
        public Int64 GetMaxDocumentIDForDocumentType(Int64 documentTypeID)
        {
            // The document type ID is the only bound value and fills the ITEMTYPENUM filter.
            AggregateDataObject queryResult =
                this.NewDataOperation().Execute(_selectMaxDocumentIDForDocumentType, documentTypeID);
            // The aggregate is read back under the same ITEMNUM column it was computed over and
            // converted to Int64.
            return Convert.ToInt64(queryResult.GetSqlMax(FenteLor.itemdata.Columns.ITEMNUM));
        }

        /// <summary>
        /// Gets the max document ID for batch.
        /// </summary>
        /// <param name="batchID">The batch ID.</param>
        /// <returns></returns>
        public Int64 GetMaxDocumentIDForBatch(Int64 batchID)
        {
            AggregateDataObject queryResult =
                this.NewDataOperation().Execute(_selectMaxDocumentIDForBatch, batchID);
            // Same conversion as the document type maximum, over the rows of one batch.
            return Convert.ToInt64(queryResult.GetSqlMax(FenteLor.itemdata.Columns.ITEMNUM));
        }

        /// <summary>
        /// Gets the min document ID for batch.
        /// </summary>
        /// <param name="batchID">The batch ID.</param>
        /// <returns></returns>
        public Int64 GetMinDocumentIDForBatch(Int64 batchID)
        {
            AggregateDataObject queryResult =
                this.NewDataOperation().Execute(_selectMinDocumentIDForBatch, batchID);
            // Together with GetMaxDocumentIDForBatch, gives the bounds a caller can split into
            // ranges for InsertMissingDocumentAttachmentItemsForBatch.
            return Convert.ToInt64(queryResult.GetSqlMin(FenteLor.itemdata.Columns.ITEMNUM));
        }

        /// <summary>
        /// Gets the max document ID for orphaned documents.
        /// </summary>
        /// <returns></returns>
        public Int64 GetMaxDocumentIDForOrphanedDocuments()
        {
            // Orphaned documents live in two tables, so each table's maximum is fetched by its own
            // query and the two are combined at the end.
            AggregateDataObject mrOrphanDocsQueryResult =
                this.NewDataOperation().Execute(_selectMaxDocumentIDForOrphanDocs);

            // Converted to Decimal before Int64, then narrowed below.
            Decimal? mrOrphanDocsId =
                Convert.ToDecimal(mrOrphanDocsQueryResult.GetSqlMax(mrorphandocs.Columns.ITEMNUM));

            AggregateDataObject chartlessdocsQueryResult =
                this.NewDataOperation().Execute(_selectMaxDocumentIDForChartlessDocs);

            Decimal? chartlessdocsID =
                Convert.ToDecimal(chartlessdocsQueryResult.GetSqlMax(chartlessdocs.Columns.ITEMNUM));

            // A missing value falls back to 0, which can never beat a real positive ID in the
            // Math.Max below.
            Int64 mrOrphanMaxDocID = mrOrphanDocsId.HasValue ? Convert.ToInt64(mrOrphanDocsId.Value) : 0;
            Int64 chartlessMaxDocID = chartlessdocsID.HasValue ? Convert.ToInt64(chartlessdocsID.Value) : 0;

            //Returns the higher of the two.
            return Math.Max(mrOrphanMaxDocID, chartlessMaxDocID);
        }

        /// <summary>
        /// Gets the min document ID for document type.
        /// </summary>
        /// <param name="documentTypeID">The document type ID.</param>
        /// <returns></returns>
        public Int64 GetMinDocumentIDForDocumentType(Int64 documentTypeID)
        {
            // The lower bound for document type ranges, paired with
            // GetMaxDocumentIDForDocumentType.
            AggregateDataObject queryResult =
                this.NewDataOperation().Execute(_selectMinDocumentIDForDocumentType, documentTypeID);
            return Convert.ToInt64(queryResult.GetSqlMin(FenteLor.itemdata.Columns.ITEMNUM));
        }

        /// <summary>
        /// Gets the min document ID for orphaned documents.
        /// </summary>
        /// <returns></returns>
        public Int64 GetMinDocumentIDForOrphanedDocuments()
        {
            // The two minimum queries run one after the other as separate operations, with no
            // transaction around them.
            AggregateDataObject mrOrphansQueryResult =
                this.NewDataOperation().Execute(_selectMinDocumentIDForOrphanDocs);

            AggregateDataObject chartlessQueryResult =
                this.NewDataOperation().Execute(_selectMinDocumentIDForChartlessDocs);

            Decimal? mrOrphanMinDocId =
                Convert.ToDecimal(mrOrphansQueryResult.GetSqlMin(mrorphandocs.Columns.ITEMNUM));

            Decimal? chartlessMinDocId =
                Convert.ToDecimal(chartlessQueryResult.GetSqlMin(chartlessdocs.Columns.ITEMNUM));

            // A value with no HasValue becomes 0 here, the same fallback the maximum method uses.
            Int64 mrOrphansMinDocId = mrOrphanMinDocId.HasValue ? Convert.ToInt64(mrOrphanMinDocId.Value) : 0;
            Int64 chartlessMinDocID = chartlessMinDocId.HasValue ? Convert.ToInt64(chartlessMinDocId.Value) : 0;

            // The smaller of the two minimums. For example, 500 from mrorphandocs and 320 from
            // chartlessdocs gives 320. A side that came through as 0 makes the result 0.
            return Math.Min(mrOrphansMinDocId, chartlessMinDocID);
        }

        /// <summary>
        /// Gets the min document ID for job.
        /// </summary>
        /// <param name="jobID">The job ID.</param>
        /// <returns></returns>
        public Int64 GetMinDocumentIDForJob(Int64 jobID)
        {
            // The lowest ITEMNUM still queued for the job, read the same way as the other
            // aggregates.
            AggregateDataObject queryResult =
                this.NewDataOperation().Execute(_selectMinDocumentIDForJob, jobID);
            return Convert.ToInt64(queryResult.GetSqlMin(mrdocumentattachjobitem.Columns.ITEMNUM));
        }

        /// <summary>
        /// Copies itemdata rows of one type into the job's list. Placeholders in order: job number,
        /// item type, lower bound (exclusive), upper bound (inclusive). With MinID 1000 and MaxID
        /// 2000 it picks item numbers 1001 through 2000, so ranges that end and start on the same
        /// ID never overlap. NOT EXISTS skips an item already queued under any job, so the same
        /// range can be run again without creating duplicate items.
        /// </summary>
        private static readonly CompiledOperation _insertMissingDocumentAttachmentItems =
            new CompiledOperation(
            @"INSERT INTO dranerel.mrdocumentattachjobitem(mrdocattachjobnum, itemnum) 
              SELECT DISTINCT ?, dranerel.itemdata.itemnum FROM 
              dranerel.itemdata WHERE dranerel.itemdata.itemtypenum = ? and dranerel.itemdata.itemnum > ? and dranerel.itemdata.itemnum <= ?
              AND NOT EXISTS (SELECT dranerel.mrdocumentattachjobitem.itemnum FROM dranerel.mrdocumentattachjobitem WHERE dranerel.mrdocumentattachjobitem.itemnum = dranerel.itemdata.itemnum)",
            new ParameterInfo(DataType.Int, 0),
            new ParameterInfo(DataType.Int, 0),
            new ParameterInfo(DataType.Int, 0),
            new ParameterInfo(DataType.Int, 0));

        /// <summary>
        /// Same pattern for mrorphandocs, with three placeholders: job number, exclusive lower
        /// bound, inclusive upper bound.
        /// </summary>
        private static readonly CompiledOperation _insertMissingDocumentAttachmentItemsFromOrphanDocs =
            new CompiledOperation(
            @"INSERT INTO dranerel.mrdocumentattachjobitem(mrdocattachjobnum, itemnum) 
              SELECT DISTINCT ?, dranerel.mrorphandocs.itemnum FROM dranerel.mrorphandocs 
              WHERE dranerel.mrorphandocs.itemnum > ? and dranerel.mrorphandocs.itemnum <= ?
              AND NOT EXISTS (SELECT dranerel.mrdocumentattachjobitem.itemnum FROM dranerel.mrdocumentattachjobitem WHERE dranerel.mrdocumentattachjobitem.itemnum = dranerel.mrorphandocs.itemnum)",
            new ParameterInfo(DataType.Int, 0),
            new ParameterInfo(DataType.Int, 0),
            new ParameterInfo(DataType.Int, 0));

        /// <summary>
        /// The chartlessdocs twin of the orphan insert, with the same placeholders and the same
        /// range rule.
        /// </summary>
        private static readonly CompiledOperation _insertMissingDocumentAttachmentItemsFromChartlessDocs =
            new CompiledOperation(
            @"INSERT INTO dranerel.mrdocumentattachjobitem(mrdocattachjobnum, itemnum) 
              SELECT DISTINCT ?, dranerel.chartlessdocs.itemnum FROM dranerel.chartlessdocs 
              WHERE dranerel.chartlessdocs.itemnum > ? and dranerel.chartlessdocs.itemnum <= ?
              AND NOT EXISTS (SELECT dranerel.mrdocumentattachjobitem.itemnum FROM dranerel.mrdocumentattachjobitem WHERE dranerel.mrdocumentattachjobitem.itemnum = dranerel.chartlessdocs.itemnum)",
            new ParameterInfo(DataType.Int, 0),
            new ParameterInfo(DataType.Int, 0),
            new ParameterInfo(DataType.Int, 0));

        /// <summary>
        /// Same as the document type insert, but filtered on batchnum. Placeholders: job number,
        /// batch number, exclusive lower bound, inclusive upper bound.
        /// </summary>
        private static readonly CompiledOperation _insertMissingDocumentAttachmentItemsForBatch =
            new CompiledOperation(
            @"INSERT INTO dranerel.mrdocumentattachjobitem(mrdocattachjobnum, itemnum) 
              SELECT DISTINCT ?, dranerel.itemdata.itemnum FROM 
              dranerel.itemdata WHERE dranerel.itemdata.batchnum = ? and dranerel.itemdata.itemnum > ? and dranerel.itemdata.itemnum <= ?
              AND NOT EXISTS (SELECT dranerel.mrdocumentattachjobitem.itemnum FROM dranerel.mrdocumentattachjobitem WHERE dranerel.mrdocumentattachjobitem.itemnum = dranerel.itemdata.itemnum)",
            new ParameterInfo(DataType.Int, 0),
            new ParameterInfo(DataType.Int, 0),
            new ParameterInfo(DataType.Int, 0),
            new ParameterInfo(DataType.Int, 0));

        /// <summary>
        /// Inserts the missing patient attach for document type.
        /// </summary>
        /// <param name="jobID">The job ID.</param>
        /// <param name="documentTypeID">The document type ID.</param>
        /// <param name="range">The range.</param>
        /// <returns></returns>
        public Int64 InsertMissingPatientAttachForDocumentType(long jobID, long documentTypeID, IDocumentIDRange range)
        {
            // Returns the affected row count from ExecuteNonQuery, which is how many new job items
            // this range added.
            Int64 insertedCount = this.NewDataOperation().ExecuteNonQuery(_insertMissingDocumentAttachmentItems,
                jobID,
                documentTypeID,
                range.MinID,
                range.MaxID);
            return insertedCount;
        }

        /// <summary>
        /// Inserts the missing patient attach for orphaned documents.
        /// </summary>
        /// <param name="jobID">The job ID.</param>
        /// <param name="range">The range.</param>
        /// <returns></returns>
        public Int64 InsertMissingPatientAttachForOrphanedDocuments(Int64 jobID, IDocumentIDRange range)
        {
            //Do relevant query from each table, will mostly not have any effect depending on which documents the admin chose
            Int64 mrorphanCount = this.NewDataOperation().ExecuteNonQuery(_insertMissingDocumentAttachmentItemsFromOrphanDocs,
                jobID,
                range.MinID,
                range.MaxID);
            // Runs with the same job and range as the orphan insert. Each statement only reads its
            // own source table, so one of them may add nothing.
            Int64 chartlessCount = this.NewDataOperation().ExecuteNonQuery(_insertMissingDocumentAttachmentItemsFromChartlessDocs,
                jobID,
                range.MinID,
                range.MaxID);

            // Rows added from both tables together. For example, 12 from mrorphandocs and 0 from
            // chartlessdocs returns 12.
            return mrorphanCount + chartlessCount;
        }

        /// <summary>
        /// Inserts the missing document attachment items for batch.
        /// </summary>
        /// <param name="jobID">The job ID.</param>
        /// <param name="batchID">The batch ID.</param>
        /// <param name="range">The range.</param>
        /// <returns></returns>
        public Int64 InsertMissingDocumentAttachmentItemsForBatch(long jobID, long batchID, IDocumentIDRange range)
        {
            // Argument order must match the placeholders: job, batch, then range minimum and
            // maximum.
            Int64 insertedCount =
                NewDataOperation().ExecuteNonQuery(_insertMissingDocumentAttachmentItemsForBatch,
                jobID,
                batchID,
                range.MinID,
                range.MaxID);

            // A count of 0 means every item of the batch in this range was already queued under
            // some job, or none exists there.
            return insertedCount;
        }

        /// <summary>
        /// Gets the next set of items
        /// </summary>
        /// <param name="jobID">The job id.</param>
        /// <param name="minDocID">The minimum value of ID from the previous run, or zero for the first go around.</param>
        /// <returns>A collection of <see cref="IDocumentAttachmentJobItem" /> matching, possibly empty</returns>
        public IEnumerable<IDocumentAttachmentJobItem> GetNextItemsToProcess(Int64 jobID,Int64 minDocID)
        {
            // Each row is turned into a DocumentAttachmentJobItem bound to this data source. The
            // page holds at most FetchRecordCount items, and it is empty once no queued ID of the
            // job is above minDocID.
            DocumentAttachmentJobItemList items = new DocumentAttachmentJobItemList();
            items.AddRange(
                this.NewDataOperation().ExecuteList(_getNextDocIDsToProcess, jobID,minDocID)
                .Convert(ado => new DocumentAttachmentJobItem(this.DataSourceName, ado.GetDataObject<mrdocumentattachjobitem>()))
            );
            // To get the next page, the caller passes the highest ITEMNUM of this page as
            // minDocID. An empty result means nothing of the job remains above that value.
            return items;
        }
    }
}

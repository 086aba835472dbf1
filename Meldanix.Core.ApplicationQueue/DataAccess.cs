/*
 * Reads and changes the queue tables for applications, processes, batches, batch items and their
 * lock rows. Processes are reached only through the current user's groups, by joining the
 * process-to-user-group table. A batch counts as locked when any blaqbatchlock row matches its
 * batch and process numbers. GetDocList checks lock, existence and content, then in one
 * transaction inserts that lock and loads the batch's documents, while UnlockBatch and DeleteBatch
 * remove lock rows and, as needed, the batch and its items.
 */
using MeldanixCoreApplicationQueue = Meldanix.Core.ApplicationQueue;
using System.Data.SqlTypes;
using global::Meldanix.Data;
using global::Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.ApplicationQueue
{
    public class DataAccess : DataAccessBase
    {
        /// <summary>
        /// Null when built from a data source name; GetProcessList, GetProcess, both LockBatch
        /// methods, GetDocuments and GetDocumentElement dereference it, so those need the Session
        /// constructor.
        /// </summary>
        private Session _session;
        /// <summary>
        /// Kept so the lock methods can ask the data source for its current time when stamping a
        /// lock.
        /// </summary>
        private string _dataSourceName;

        public DataAccess(string dataSourceName)
            : base(dataSourceName) 
        {
            _session = null;
            _dataSourceName = dataSourceName;
        }

        public DataAccess(Session session) : base(session.DataSourceName) 
        {
            _session = session;
            _dataSourceName = session.DataSourceName;
        }

        /// <summary>
        /// Get an BlaqApplicationList from the database
        /// </summary>
        /// <returns>A new BlaqApplicationList with a copy of the data from the database</returns>
        public BlaqApplicationList GetApplicationList() 
        {
            DataOperation dataOp = NewDataOperation();
            BlaqApplicationList result = dataOp.SelectList<BlaqApplicationList>();

            return result;
        }
        
        /// <summary>
        /// Get an BlaqProcessList from the database
        /// </summary>
        /// <param name="blaqAppID">The id of the blaq application</param>
        /// <returns>A new BlaqProcessList with a copy of the data from the database</returns>
        public BlaqProcessList GetProcessList(long? blaqAppID)
        {
            // Processes are joined to their user-group links on the process number, and only
            // process columns are selected, so rows load as plain BlaqProcess objects.
            JoinTable processGroupsTable = new JoinTable(typeof(BlaqProcXUserGrp));
            JoinTable processesTable = new JoinTable(typeof(BlaqProcess));
            
            Join processAndGroupsJoin = new Join(processesTable, processGroupsTable);
            processAndGroupsJoin.Condition.Add(processesTable[blaqprocess.Columns.BLAQPROCESSNUM], processGroupsTable[blaqprocxusergrp.Columns.BLAQPROCESSNUM]);
            processAndGroupsJoin.AddSelectColumns(processesTable.Columns);

            JoinWhereClause userSpecificProcessItems = new JoinWhereClause();
            UserGroupList userGroups = _session.User.GetUserGroups();


            // Each group of the current user adds an Equal condition on the link's group number,
            // chained with Or.
            foreach (UserGroup userGroup in userGroups)
            {
                userSpecificProcessItems.Add(processGroupsTable[blaqprocxusergrp.Columns.USERGROUPNUM], userGroup.ID, Operator.Equal, Connector.Or);
            }
            // With an application ID, the process's application number is filtered too; this
            // condition uses the clause's default operator and connector, not the explicit Or used
            // for groups.
            if (blaqAppID != null)
            {
                userSpecificProcessItems.Add(processesTable[blaqprocess.Columns.BLAQAPPNUM], blaqAppID.Value);
            }

            // Distinct is needed because a process linked to two of the user's groups would
            // otherwise come back once per matching link row.
            processAndGroupsJoin.UseDistinct = true;
            DataOperation dataOp = NewDataOperation();
            BlaqProcessList result = dataOp.SelectList<BlaqProcessList>(processAndGroupsJoin, userSpecificProcessItems);

            return result;
        }

        /// <summary>
        /// Get a BlaqProcess from the database
        /// </summary>
        /// <param name="processID">The id of the blaq process</param>
        /// <returns>A new BlaqProcess with a copy of the data from the database</returns>
        internal BlaqProcess GetProcess(long processID)
        {
            // Same group-filtered join as GetProcessList, narrowed to one process number, so the
            // lookup can only match a process linked to one of the user's groups.
            JoinTable processGroupsTable = new JoinTable(typeof(BlaqProcXUserGrp));
            JoinTable processesTable = new JoinTable(typeof(BlaqProcess));

            Join processAndGroupsJoin = new Join(processesTable, processGroupsTable);
            processAndGroupsJoin.Condition.Add(processesTable[blaqprocess.Columns.BLAQPROCESSNUM], processGroupsTable[blaqprocxusergrp.Columns.BLAQPROCESSNUM]);
            processAndGroupsJoin.AddSelectColumns(processesTable.Columns);

            JoinWhereClause userSpecificProcessItems = new JoinWhereClause();
            UserGroupList userGroups = _session.User.GetUserGroups();


            foreach (UserGroup userGroup in userGroups)
            {
                userSpecificProcessItems.Add(processGroupsTable[blaqprocxusergrp.Columns.USERGROUPNUM], userGroup.ID, Operator.Equal, Connector.Or);
            }

            userSpecificProcessItems.Add(processesTable[blaqprocess.Columns.BLAQPROCESSNUM], processID);

            processAndGroupsJoin.UseDistinct = true;
            DataOperation dataOp = NewDataOperation();
            BlaqProcess result = dataOp.Select<BlaqProcess>(processAndGroupsJoin, userSpecificProcessItems);

            return result;
        }

        /// <summary>
        /// Get an BlaqBatchList from the database
        /// </summary>
        /// <param name="processNum">The blaq process id</param>
        /// <returns>A new BlaqBatchList with a copy of the data from the database</returns>
        public BlaqBatchList GetBatchList(long processNum) 
        {
            // Every batch row of the process, with no lock or user filtering; locked batches are
            // included.
            WhereClause where = new WhereClause();
            where.Add(blaqbatches.Columns.BLAQPROCESSNUM, processNum);

            DataOperation dataOp = NewDataOperation();
            BlaqBatchList result = dataOp.SelectList<BlaqBatchList>(where);

            return result;
        }

        public DocumentList GetDocList(long processNum, long batchNum, out string errorMessage)
        {
            // Convenience overload that always locks the batch it reads.
            return GetDocList(processNum, batchNum, true, out errorMessage);
        }

        public DocumentList GetDocList(long processNum, long batchNum, bool lockBatch, out string errorMessage)
        {
            // On any failed check the result is null with a message; on success errorMessage stays
            // empty.
            DocumentList docList = null;

            errorMessage = "";

            // Checks run in this order and stop at the first failure: for process 3, batch 7 with
            // a lock row and no items, the message is "This batch has been locked.". Each check
            // uses its own data operation, outside the transaction below.
            if (CheckBatchLocked(batchNum, processNum))
            {
                errorMessage = "This batch has been locked.";
            }
            else if (!CheckBatchExists(batchNum, processNum))
            {
                errorMessage = "This batch does not exist.";
            }
            else if (!CheckBatchHasDocuments(batchNum, processNum))
            {
                errorMessage = string.Format("No documents in batch {0}.", batchNum);
            }
            else
            {
                // The lock insert and the document read share one data operation inside the
                // transaction scope, and Commit is reached only after both finish.
                using (TransactionScope txScope = ObtainTransactionScope())   
                {
                    DataOperation dop = NewDataOperation();
                    if (lockBatch)
                    {
                        LockBatch(dop, batchNum, processNum);
                    }
                    docList = GetDocuments(dop, batchNum, processNum);
                    txScope.Commit();
                }
            }
            return docList;
        }

        public bool GetDocList(long processNum, long batchNum, bool lockBatch, out DocumentList docList)
        {
            docList = null;
            bool ret = true;

            // Same checks and order as the message overload, but failure is reported only as
            // false, with docList left null.
            if (CheckBatchLocked(batchNum, processNum))
            {
                ret = false;
            }
            else if (!CheckBatchExists(batchNum, processNum))
            {
                ret = false;
            }
            else if (!CheckBatchHasDocuments(batchNum, processNum))
            {
                ret = false;
            }
            else
            {
                using (TransactionScope txScope = ObtainTransactionScope())
                {
                    DataOperation dop = NewDataOperation();
                    if (lockBatch)
                    {
                        LockBatch(dop, batchNum, processNum);
                    }
                    docList = GetDocuments(dop, batchNum, processNum);
                    txScope.Commit();
                } 
            }
            return ret;
        }

        public bool GetLockedBatchDocList(long processNum, long batchNum, out DocumentList docList)
        {
            docList = null;
            bool ret = true;

            // For a batch the caller already holds: the lock check is skipped and no lock row is
            // added, so a locked batch still succeeds if it exists and has items; reading runs
            // without a transaction scope.
            if (!CheckBatchExists(batchNum, processNum))
            {
                ret = false;
            }
            else if (!CheckBatchHasDocuments(batchNum, processNum))
            {
                ret = false;
            }
            else
            {
                DataOperation dop = NewDataOperation();
                docList = GetDocuments(dop, batchNum, processNum);
            }

            return ret;
        }

        public void TransferDocument(long itemNum, long batchNum, long processNum)
        {
            // Deletes only the blaqitems row linking the item to this batch and process, with all
            // three conditions joined by And; the document itself is not touched.
            WhereClause where = new WhereClause();
            
            where.Add(blaqitems.Columns.ITEMNUM, itemNum, Operator.Equal, Connector.And);
            where.Add(blaqitems.Columns.BATCHNUM, batchNum, Operator.Equal, Connector.And);
            where.Add(blaqitems.Columns.BLAQPROCESSNUM, processNum, Operator.Equal, Connector.And);
            
            NewDataOperation().Delete<BlaqItem>(where);
        }
        
        public void UnlockBatch(long batchNum, long processNum) 
        {
            DataOperation dop = NewDataOperation();

            // A batch with no items left is deleted here before its lock is released; one with
            // items stays queued. Example: once every item of batch 7 was transferred, unlocking
            // deletes batch 7 along with its lock rows.
            if (!CheckBatchHasDocuments(batchNum, processNum))
            {
                WhereClause delWhere = new WhereClause();
                delWhere.Add(blaqbatches.Columns.BATCHNUM, batchNum);
                delWhere.Add(blaqbatches.Columns.BLAQPROCESSNUM, processNum);
                dop.Delete<BlaqBatch>(delWhere);
            }

            // Removes every lock row for the batch, whoever created it.
            WhereClause where = new WhereClause();
            where.Add(blaqbatchlock.Columns.BATCHNUM, batchNum);
            where.Add(blaqbatchlock.Columns.BLAQPROCESSNUM, processNum);
            dop.Delete<BlaqBatchLock>(where);
        }

        public void LockBatch(long batchNum, long processNum)
        {                
            // Unlike GetDocList, no lock, existence or item check runs first, and the insert uses
            // its own data operation outside any transaction.
            BlaqBatchLock bbtl = new BlaqBatchLock();
            bbtl.BatchNum = batchNum;
            bbtl.BlaqProcessNum = processNum;
            bbtl.UserNum = _session.User.ID;
            // Lock time comes from the data source's clock, not the local machine's;
            // WorkstationNum is written as 0.
            bbtl.LockDate = DataSource.GetDataSourceTime(_dataSourceName);
            bbtl.WorkstationNum = 0;
            NewDataOperation().Insert(bbtl);
        }

        public bool CheckBatchLocked(long batchNum, long processNum)
        {
            WhereClause where = new WhereClause();
            where.Add(blaqbatchlock.Columns.BATCHNUM, batchNum);
            where.Add(blaqbatchlock.Columns.BLAQPROCESSNUM, processNum);

            // Any lock row counts, regardless of which user holds it.
            return NewDataOperation().SelectList<BlaqBatchLockList>(where).Count > 0;
        }

        public void RemoveDocumentFromBatch(long batchNum, long processNum, long documentId)
        {
            WhereClause where = new WhereClause();
            where.Add(blaqitems.Columns.BATCHNUM, batchNum);
            where.Add(blaqitems.Columns.BLAQPROCESSNUM, processNum);
            where.Add(blaqitems.Columns.ITEMNUM, documentId);
            NewDataOperation().Delete<blaqitems>(where);
        }

        public void DeleteBatch(long batchNum, long processNum)
        {
            // Order: batch lock rows, item locks, items, then the batch row; UnlockBatch may
            // already delete the batch row when it has no items. Each step runs its own data
            // operation, with no shared transaction.
            UnlockBatch(batchNum, processNum);
            DeleteItemLocks(batchNum, processNum);
            DeleteBatchItems(batchNum, processNum);
            DeleteBlaqBatch(batchNum, processNum);
        }

        private bool CheckBatchExists(long batchNum, long processNum)
        {
            WhereClause where = new WhereClause();
            where.Add(blaqbatches.Columns.BATCHNUM, batchNum);
            where.Add(blaqbatches.Columns.BLAQPROCESSNUM, processNum);

            return NewDataOperation().SelectList<BlaqBatchList>(where).Count > 0;
        }

        private void DeleteItemLocks(long batchNum, long processNum)
        {
            WhereClause where = new WhereClause();
            where.Add(blaqitemlock.Columns.BATCHNUM, batchNum);
            where.Add(blaqitemlock.Columns.BLAQPROCESSNUM, processNum);
            NewDataOperation().Delete<blaqitemlock>(where);
        }

        private void DeleteBatchItems(long batchNum, long processNum)
        {
            WhereClause where = new WhereClause();
            where.Add(blaqitems.Columns.BATCHNUM, batchNum);
            where.Add(blaqitems.Columns.BLAQPROCESSNUM, processNum);
            NewDataOperation().Delete<blaqitems>(where);
        }

        private void DeleteBlaqBatch(long batchNum, long processNum)
        {
            WhereClause where = new WhereClause();
            where.Add(blaqbatches.Columns.BATCHNUM, batchNum);
            where.Add(blaqbatches.Columns.BLAQPROCESSNUM, processNum);
            NewDataOperation().Delete<blaqbatches>(where);
        }

        private bool CheckBatchHasDocuments(long batchNum, long processNum)
        {
            WhereClause where = new WhereClause();
            where.Add(blaqitems.Columns.BATCHNUM, batchNum);
            where.Add(blaqitems.Columns.BLAQPROCESSNUM, processNum);

            // Counts rows instead of loading them, since only presence matters.
            return NewDataOperation().SelectCount<blaqitems>(where) > 0;
        }

        /// <summary>
        /// Builds the same lock row as the public LockBatch but inserts it through the caller's
        /// data operation, so in GetDocList it joins that transaction.
        /// </summary>
        private void LockBatch(DataOperation dop, long batchNum, long processNum)
        {
            BlaqBatchLock bbtl = new BlaqBatchLock();
            bbtl.BatchNum = batchNum;
            bbtl.BlaqProcessNum = processNum;
            bbtl.UserNum = _session.User.ID;
            bbtl.LockDate = DataSource.GetDataSourceTime(_dataSourceName);
            bbtl.WorkstationNum = 0;
            dop.Insert(bbtl);
        }

        private DocumentList GetDocuments(DataOperation dop, long batchNum, long processNum)
        {
            DocumentList docList = new DocumentList();
            // Keyword and document-query security checks are overridden only until these using
            // blocks end, so the batch's documents load regardless of those checks.
            using (_session.Security.OverrideKeywordSecurityChecks())
            using (_session.Security.OverrideDocumentQuerySecurityChecks())
            {
                // Item rows come from the shared static query, ordered by item number; arguments
                // follow its placeholders, batch number first, then process number, and reading
                // through dop keeps it in the caller's transaction when one is open.
                BlaqItemList items = _getblaqitemsQuery.ExecuteListAs<BlaqItemList>(dop, batchNum, processNum);
                DocumentQuery dq = new DocumentQuery(_session);
                dq.ConsumeQuery = false;

                foreach (BlaqItem item in items)
                {
                    // Each item number is used directly as a document ID.
                    dq.AddID(item.ItemNum);
                }

                // Each document is copied into docList before the results are disposed at the end
                // of this block.
                using (DocumentResults results = dq.Execute())
                {
                    foreach (Document doc in results)
                    {
                        docList.Add(doc);
                    }
                }
            }
            return docList;
        }

        public Meldanix.Types.Element GetDocumentElement(long docID, long processNum, long batchNum)
        {


            Document doc = Document.FromID(_session, docID);
            DocumentProperties docProps = DocumentProperties.GetDocumentProperties(_session, doc, DocumentProperties.QueryFlags.BaseInfo | DocumentProperties.QueryFlags.Rendition | DocumentProperties.QueryFlags.LimitedKeywording | DocumentProperties.QueryFlags.AutoDisplayKeywords);

            Meldanix.Types.PropertyBag propertyBag = new Meldanix.Types.PropertyBag();
            propertyBag["ID"] = docProps.GeneralInfo.ID;
            propertyBag["documentName"] = docProps.GeneralInfo.Name;
            propertyBag["pageCount"] = docProps.RenderingInfo.PageCount;
            propertyBag["displayTypeID"] = docProps.DisplayInfo.DisplayTypeId;
            propertyBag["revisionID"] = docProps.RevisionRenditionInfo.RevisionId;
            propertyBag["fileTypeID"] = docProps.GeneralInfo.FileTypeID;
            // batchNum is read from the document's own batch ID, while processNum comes from the
            // argument.
            propertyBag["batchNum"] = docProps.GeneralInfo.BatchId;
            propertyBag["processNum"] = processNum;
            // Holds the element list the provider returns for this document's AutoDisplayKeywords.
            propertyBag["autoKeywordXML"] = Meldanix.Core.Compatibility.ElementProvider.GetElements<Meldanix.Core.Compatibility.VerboseElement, Meldanix.Core.Compatibility.VerboseElementList>(_session, "AutoDisplayKeywords", docID, "Document");

            return new Meldanix.Types.Element("Document", propertyBag);
        }

        /// <summary>
        /// Built once and shared by all instances; its two Value placeholders are filled by
        /// position, batch number then process number, so callers must pass arguments in that
        /// order.
        /// </summary>
        private static IQuery _getblaqitemsQuery = Select.From<blaqitems>()
            .Where.Column(blaqitems.Columns.BATCHNUM).Equals.Value
            .And.Column(blaqitems.Columns.BLAQPROCESSNUM).Equals.Value
            .OrderAscendingBy.Column(blaqitems.Columns.ITEMNUM)
            .EndQuery;
	}
}

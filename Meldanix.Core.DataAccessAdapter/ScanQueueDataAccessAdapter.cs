#pragma warning disable CS0108, CS0114
namespace Meldanix.Core.DataAccessAdapter
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Meldanix;
    using Meldanix.Common;
    using Meldanix.Core;
    using Meldanix.Core.Batch;
    using Meldanix.Core.Batch.Routing;
    using Meldanix.Core.Data;
    using Meldanix.Core.Infrastructure;
    using Meldanix.Data;
    using Meldanix.Data.Legacy;
    using Meldanix.Data.Legacy.Extensions;
    using Meldanix.Data.StaticQuery;
    using Meldanix.Logging.Legacy;
    using FenteLor;
    using Meldanix.Types;
    using static Meldanix.Core.Batch.ScanUsergroupExclude;
    using common = Meldanix.Common;
    using core = Meldanix.Core;
    using data = Meldanix.Data;
    using dataLegacy = Meldanix.Data.Legacy;
    using schema = FenteLor;

    /// <summary>
    /// Adapter class that implements the operations for Data Access.
    /// </summary>
    public class ScanQueueDataAccessAdapter : IScanQueueDataAccess
    {
        private Session _session;
        private string _dataSourceName;
        private IScanQueueContext _context;
        private ScanQueueCache _scanQueueCache;
        private BatchDataUtilitiesWrapper _batchUtil;

        /// <summary>
        /// Initializes the instance for ScanQueueDataAccessAdapter.
        /// </summary>
        /// <param name="session">The session for this adapter.</param>
        /// <param name="context">The context that is passed in.</param>
        /// <param name="batchUtil">Util for connecting in connec strings and chunks.</param>
        public ScanQueueDataAccessAdapter(Session session, IScanQueueContext context, ScanQueueCache scanQueueCache, BatchDataUtilitiesWrapper batchUtil)
        {
            this._session = session;
            this._context = context;
            _scanQueueCache = scanQueueCache;
            _batchUtil = batchUtil;
        }

        /// <summary>
        /// Initializes the instance for ScanQueueDataAccessAdapter.
        /// </summary>
        /// <param name="dataSourceName">Name of the data source to for this adapter.</param>
        /// <param name="context">The context that is passed in.</param>
        /// <param name="batchUtil">Batch utility instance.</param>
        internal ScanQueueDataAccessAdapter(
            string dataSourceName,
            IScanQueueContext context,
            BatchDataUtilitiesWrapper batchUtil)
        {
            this._dataSourceName = dataSourceName;
            this._context = context;
            this._batchUtil = batchUtil;
        }

        /// <summary>
        /// Gets all sorting rules for a given source, target sq and sortingType
        /// </summary>
        public Meldanix.Core.Batch.Routing.ScanQueueSortingRuleList GetScanQueueSortingRules(long sourceScanQueueID, long targetScanQueueID, Meldanix.Common.Core.ScanQueueSortingFlags sortingType)
        {
            Meldanix.Core.Batch.Routing.ScanQueueSortingRuleList scanQueueSortingRuleList = new Meldanix.Core.Batch.Routing.ScanQueueSortingRuleList();
            // Each sorting type is queried both as given and with the 0x10 bit set, so rules
            // stored under either variant are returned. For example, a sorting type of 2 queries
            // the values 2 and 18.
            List<long> sortingTypes = new List<long>
            {
                (long)sortingType,
                (long)sortingType | 0x10
            };
            // SafeForEach is used because the context may return nothing. In that case the list
            // comes back empty rather than null.
            _context.GetScanQueueSortingRules(sourceScanQueueID, targetScanQueueID, sortingTypes)
                    .SafeForEach(ado =>
                    {
                        scanQueueSortingRuleList.Add(new ScanQueueSortingRule(ado.GetDataObject<sqredirectrule>()));
                    });
            return scanQueueSortingRuleList;
        }

        /// <summary>
        /// Gets all sorting jobs for a given source and sortingType.
        /// </summary>
        public Meldanix.Data.Legacy.DataObjectList<sqredirectjob> GetScanQueueSortingJobs(long sourceScanQueueID, Meldanix.Common.Core.ScanQueueSortingFlags sortingType)
        {
            // This uses the same pair of values as the sorting-rule lookup: the type itself and
            // the type with the 0x10 bit set.
            List<long> sortingTypes = new List<long>
            {
                (long)sortingType,
                (long)sortingType | 0x10
            };
            return _context.GetScanQueueSortingJobs(sourceScanQueueID, sortingTypes).ConvertTo<sqredirectjob, DataObjectList<sqredirectjob>>(_dataSourceName, _session);
        }

        /// <summary>
        /// Gets all the rows in the scanqueuexuser table.
        /// </summary>
        public Meldanix.Core.Batch.ScanQueueXUserList GetScanQueueXUsers() =>
            _context.GetScanQueueXUsers().ConvertTo<schema.scanqueuexuser, Meldanix.Core.Batch.ScanQueueXUserList>(_dataSourceName, _session);

        /// <summary>
        /// GetAll
        /// </summary>
        public Meldanix.Core.Batch.ScanQueueList GetAllScanQueues() =>
            _context.GetAllScanQueues().ConvertTo<schema.scanqueue, Meldanix.Core.Batch.ScanQueueList>(_dataSourceName, _session);

        /// <summary>
        /// Gets all the rows in the scanusergexclude table.
        /// </summary>
        public Meldanix.Core.Batch.ScanUsergroupExcludeList GetAllQueueForUserGroups(List<long> userGroupIDs)
        {
            // An empty input list skips the query and converts an empty list, so callers get an
            // empty result, not null.
            List<scanusergexclude> viewStatusList = new List<scanusergexclude>();
            if (userGroupIDs.Count > 0)
            {
                viewStatusList = null;
                // Lists longer than the IN-clause limit are split into chunks, and the results of
                // each chunk are appended in chunk order. The first chunk creates the list and
                // later chunks add to it.
                if (userGroupIDs.Count() > _batchUtil.InClauseLimit)
                {
                    foreach (IEnumerable<long> userGroupIDChunk in _batchUtil.Chunk(userGroupIDs))
                    {
                        if (viewStatusList == null)
                        {
                            viewStatusList = _context.GetStatusQueueIDsByUsergroup(new InClauseList(userGroupIDChunk)).ToList();
                        }
                        else
                        {
                            viewStatusList.AddRange(_context.GetStatusQueueIDsByUsergroup(new InClauseList(userGroupIDChunk)));
                        }
                    }
                }
                else
                {
                    viewStatusList = _context.GetStatusQueueIDsByUsergroup(new InClauseList(userGroupIDs)).ToList();
                }
            }

            return viewStatusList.ConvertTo<scanusergexclude, Meldanix.Core.Batch.ScanUsergroupExcludeList>(_dataSourceName, _session);
        }

        /// <summary>
        /// Gets the included rows from the scanusergexclude table.
        /// </summary>
        public Meldanix.Core.Batch.ScanUsergroupExcludeList GetIncludedStatusQueues(StatusIncludeExclude exclusion, List<long> userGroupIDs)
        {
            // This works like GetAllQueueForUserGroups: an empty userGroupIDs list yields an empty
            // result, and long lists are chunked.
            List<scanusergexclude> viewStatusList = new List<schema.scanusergexclude>();
            if (userGroupIDs.Count > 0)
            {
                viewStatusList = null;
                if (userGroupIDs.Count() > _batchUtil.InClauseLimit)
                {
                    foreach (IEnumerable<long> userGroupIDChunk in _batchUtil.Chunk(userGroupIDs))
                    {
                        if (viewStatusList == null)
                        {
                            viewStatusList = _context.GetVisibleStatusQueueIDs((long)exclusion, new InClauseList(userGroupIDChunk)).ToList();
                        }
                        else
                        {
                            viewStatusList.AddRange(_context.GetVisibleStatusQueueIDs((long)exclusion, new InClauseList(userGroupIDChunk)));
                        }
                    }
                }
                else
                {
                    viewStatusList = _context.GetVisibleStatusQueueIDs((long)exclusion, new InClauseList(userGroupIDs)).ToList();
                }
            }

            return viewStatusList.ConvertTo<scanusergexclude, Meldanix.Core.Batch.ScanUsergroupExcludeList>(_dataSourceName, _session);
        }

        /// <summary>
        /// Gets the Scan Queues for a user for a particular workstation.
        /// </summary>
        public Meldanix.Core.Batch.ScanQueueList GetScanQueuesForUserForWorkstation(Session session)
        {
            // These session overloads take the user and workstation from the session, so
            // session.User and session.Workstation must be set.
            return this.GetScanQueuesForUserForWorkstation(session, session.User.ID, session.Workstation.ID);
        }

        /// <summary>
        /// Remove the Scan Queues for a user for a particular workstation.
        /// </summary>
        public void RemoveScanQueueForWorkstationByUserID(Session session)
        {
            this.RemoveScanQueueForWorkstationByUserID(session.User.ID, session.Workstation.ID);
        }

        /// <summary>
        /// Save the Scan Queues for a user for a particular workstation.
        /// </summary>
        public void SaveScanQueuesForUserForWorkstation(
            Session session,
            Meldanix.Core.Batch.ScanQueueXUserWorkstationList sqUserList)
        {
            this.SaveScanQueuesForUserForWorkstation(session.User.ID, session.Workstation.ID, sqUserList);
        }

        /// <summary>
        /// Returns the full scan queue objects based on queue id's.
        /// </summary>
        /// <param name="workStationID">The workstation ID to filter by.</param>
        public System.Collections.Generic.IEnumerable<AggregateDataObject> GetScanQueuesWithScanFormats(long workStationID) =>
            this._context.GetScanQueuesByWorkStation(workStationID);

        /// <summary>
        /// Returns Document types related to a scan queue
        /// </summary>
        /// <param name="scanQueueID">The scanqueue id</param>
        public System.Collections.Generic.IEnumerable<AggregateDataObject> GetDocumentTypesByScanQueue(long scanQueueID) =>
            this._context.GetDocumentTypesByScanQueue(scanQueueID);

        /// <summary>
        /// Returns default scan format for Scan Queue as shown in user preferences
        /// </summary>
        /// <param name="workstationID">Registry of workstation</param>
        /// <param name="scanQueueID">The queuenum</param>
        public long GetDefaultScanFormatIDForScanQueue(long workstationID, long scanQueueID)
        {
            reguserxscanfmt defaultScanFormat = this._context.GetDefaultScanFormatIDForScanQueue(workstationID, scanQueueID);
            if (defaultScanFormat != null)
            {
                // A row was found for this workstation and queue, so return the scan format stored
                // in it.
                return defaultScanFormat.scanformatnum;
            }

            // 0 means no default scan format is stored for this workstation and queue.
            return 0;
        }

        /// <summary>
        /// Remove the document types for the given scan queue.
        /// </summary>
        /// <param name="scanQueueId">The queue id to filter by.</param>
        public bool RemoveDocumentTypesFromScanQueue(long scanQueueId)
        {
            // This always returns true. Any failure can only show up as an exception from the
            // context.
            this._context.RemoveDocumentTypesFromScanQueue(scanQueueId);
            return true;
        }

        /// <summary>
        /// Update the document types for the given scan queue.
        /// </summary>
        public bool UpdateDocumentTypesForScanQueue(long scanQueueId, IList<long> documentTypeIdList)
        {
            bool retVal = true;
            // seqnum follows the order of documentTypeIdList starting at 0. For example, three IDs
            // get seqnum 0, 1 and 2.
            long seqNum = 0;
            foreach (long documentTypeId in documentTypeIdList)
            {
                scanqueuexit sqeit = new scanqueuexit
                {
                    queuenum = scanQueueId,
                    itemtypenum = documentTypeId,
                    itrevnum = 1,
                    seqnum = seqNum
                };

                // A failed insert does not stop the loop. The remaining types are still inserted,
                // and the method reports false at the end.
                if (!this._context.InsertScanQueuexit(sqeit))
                {
                    retVal = false;
                }

                seqNum++;
            }

            return retVal;
        }

        /// <summary>
        /// Update scan format attached to queue in preferences table
        /// </summary>
        /// <param name="workstationID">registry to update</param>
        /// <param name="scanQueueID">scanqueue to update</param>
        /// <param name="scanFormatID">scanformat attached</param>
        public void UpdateScanFormatForScanQueue(long workstationID, long scanQueueID, long scanFormatID)
        {
            // Update in place when a preference row already exists. Otherwise insert one, so each
            // workstation and queue pair keeps a single row.
            if (this._context.GetDefaultScanFormatIDForScanQueue(workstationID, scanQueueID) != null)
            {
                this._context.UpdateScanFormat(workstationID, scanQueueID, scanFormatID);
                return;
            }

            reguserxscanfmt userxscanfmt = new reguserxscanfmt
            {
                registernum = workstationID,
                scanformatnum = scanFormatID,
                scanqueuenum = scanQueueID
            };

            this._context.InsertRegUserXScanFmt(userxscanfmt);
        }

        /// <summary>
        /// Gets the total status queue count.
        /// </summary>
        /// <param name="statusID">The ID for a particular status queue.</param>
        public long GetScanQueueStatusCount(long queueID, long statusID)
        {
            long rowCount = 0;
            // A queueID of zero or less is not sent to the context and gives a count of 0.
            if (queueID > 0)
            {
                rowCount = this._context.GetScanQueueStatusCount(queueID, statusID);
            }

            return rowCount;
        }

        /// <summary>
        /// Gets the batch count for a particular status queue.
        /// </summary>
        /// <param name="statusID">The ID for a particular status queue.</param>
        public long GetScanQueueBatchCount(long queueID)
        {
            long rowCount = 0;
            // A queueID of zero or less gives 0 without querying.
            if (queueID > 0)
            {
                rowCount = this._context.GetScanQueueBatchCount(queueID);
            }

            return rowCount;
        }

        /// <summary>
        /// Gets the batch count for a particular status.
        /// </summary>
        /// <param name="statusID">The ID for a particular status.</param>
        public long GetBatchStatusCount(long statusID) =>
            statusID == 8
                ? this._context.GetArchivedCommitQueueCount()
                : this._context.GetBatchCountByStatusId(statusID);

        /// <summary>
        /// Gets all unity Script IDs and script Types from scanqueue IDs
        /// </summary>
        /// <param name="queueIDs"> Scan Queue IDs</param>
        /// <param name="scriptType"> Script type(02, 04, 08, 12)</param>
        public ScriptHookList GetUnityScriptIDsFromScanQueueIDListAndScriptType(
            List<long> queueIDs,
            Meldanix.Common.Core.ScriptHooks scriptType)
        {
            // -1 is always added to the caller's list, so this method changes the list it is
            // given. Its hooks are returned together with the per-queue ones.
            if (!queueIDs.Contains((long)-1))
            {
                queueIDs.Add(-1);
            }

            List<vbscripthooks> scriptIDs = null;
            if (queueIDs.Count() > _batchUtil.InClauseLimit)
            {
                foreach (IEnumerable<long> sqIDChunk in _batchUtil.Chunk(queueIDs))
                {
                    if (scriptIDs == null)
                    {
                        // The lookup uses the scriptType argument.
                        scriptIDs = _context.GetScriptIDByScanQueueIDAndScriptType(new InClauseList(sqIDChunk), (long)scriptType).ToList();
                    }
                    else
                    {
                        scriptIDs.AddRange(_context.GetScriptIDByScanQueueIDAndScriptType(new InClauseList(sqIDChunk), (long)scriptType));
                    }
                }
            }
            else
            {
                scriptIDs = _context.GetScriptIDByScanQueueIDAndScriptType(new InClauseList(queueIDs), (long)scriptType).ToList();
            }

            return scriptIDs.ConvertTo<vbscripthooks, ScriptHookList>(this._dataSourceName, this._session);
        }

        /// <summary>
        /// Gets all unity Script IDs  from scanqueue IDs
        /// </summary>
        /// <param name="queueIDs"> Script type(01,02,04,08,10) </param>
        public ScriptHookList GetUnityScriptIDsFromScanQueueID(List<long> queueIDs)
        {
            // As in the method above, -1 is appended to the caller's list if it is not already
            // there.
            if (!queueIDs.Contains((long)-1))
            {
                queueIDs.Add(-1);
            }

            List<vbscripthooks> scriptIDs = null;
            if (queueIDs.Count() > _batchUtil.InClauseLimit)
            {
                foreach (IEnumerable<long> sqIDChunk in _batchUtil.Chunk(queueIDs))
                {
                    if (scriptIDs == null)
                    {
                        scriptIDs = _context.GetScriptIDsByScanQueueID(new InClauseList(sqIDChunk)).ToList();
                    }
                    else
                    {
                        scriptIDs.AddRange(_context.GetScriptIDsByScanQueueID(new InClauseList(sqIDChunk)));
                    }
                }
            }
            else
            {
                scriptIDs = _context.GetScriptIDsByScanQueueID(new InClauseList(queueIDs)).ToList();
            }

            var result = scriptIDs.ConvertTo<vbscripthooks, ScriptHookList>(this._dataSourceName, this._session);
            // An empty conversion result is replaced with a new list, so callers always get a list
            // they can use.
            return result.Count > 0 ? result : new ScriptHookList();
        }

        /// <summary>
        /// Get Scan Queue List from Scan Queue IDs
        /// </summary>
        /// <param name="sqIDs"></param>
        public Meldanix.Core.Batch.ScanQueueList GetScanQueueListFromIDs(List<long> sqIDs)
        {
            List<scanqueue> scanQueues = null;

            // Long ID lists are split by the IN-clause limit, and each chunk's results are
            // appended in order.
            if (sqIDs.Count() > _batchUtil.InClauseLimit)
            {
                foreach (IEnumerable<long> sqIDChunk in _batchUtil.Chunk(sqIDs))
                {
                    if (scanQueues == null)
                    {
                        scanQueues = _context.GetScanQueueByID(new InClauseList(sqIDChunk)).ToList();
                    }
                    else
                    {
                        scanQueues.AddRange(_context.GetScanQueueByID(new InClauseList(sqIDChunk)));
                    }
                }
            }
            else
            {
                scanQueues = _context.GetScanQueueByID(new InClauseList(sqIDs)).ToList();
            }

            return scanQueues.ConvertTo<scanqueue, Meldanix.Core.Batch.ScanQueueList>(this._dataSourceName, this._session);
        }

        /// <summary>
        /// Get user groups who do not have access to any scan queue.
        /// </summary>
        /// <param name="userID">User ID.</param>
        public List<long> GetUserGroupsWithNoScanQueue(long userID)
        {
            var userGroups = new List<long>();
            var userGroupAggregationList = _context.GetUserGroupsWithNoScanQueue(userID);

            foreach (var userGroup in userGroupAggregationList)
            {
                // Each aggregate row is read as a userxusergroup, and only its group number is
                // kept.
                userGroups.Add(userGroup.GetDataObject<schema.userxusergroup>().usergroupnum);
            }

            return userGroups;
        }

        /// <summary>
        /// Get user groups who have access to the given scan queue
        /// </summary>
        /// <param name="sqID">Scan Queue ID.</param>
        public List<long> GetUserGroupsWithScanQueueAccess(long sqID)
        {
            var userGroupScanQueues = _context.GetUserGroupsWithScanQueueAccess(sqID);
            var userGroups = new List<long>();
            foreach (usergscanqueue userGroupScanQueue in userGroupScanQueues)
            {
                userGroups.Add(userGroupScanQueue.usergroupnum);
            }

            return userGroups;
        }

        /// <summary>
        /// Updates a scan queue in the DB
        /// </summary>
        public void UpdateScanQueue(Meldanix.Core.Batch.ScanQueue scanQueue)
        {
            _context.UpdateScanQueue(scanQueue.As<schema.scanqueue>());
        }

        /// <summary>
        /// Gets the Scan Queues for a user for a particular workstation.
        /// </summary>
        public Meldanix.Core.Batch.ScanQueueList GetScanQueuesForUserForWorkstation(
          Session session,
          long userId,
          long workStationId)
        {
            // get unordered scanqueue list
            Meldanix.Core.Batch.ScanQueueList unorderedScanQueues = _scanQueueCache.GetScanQueues(session);

            // Get all the scanqueues for the current user & workstation from the DB
            List<scanqueuexusrxws> userWorkStationScanQueues = _context.GetUserScanForWorkStation(userId, workStationId);

            // filter to only the queuenum's that currently exist
            HashSet<long> SQ_IDs = new HashSet<long>(userWorkStationScanQueues.Select((scanqueuexusrxws squ) => squ.scanqueueid));

            // are there any new Scan Queues or changed User access on queues that need to be added
            bool hasChanges = false;
            // continue numbering off of highest num existing to prevent collisions
            long sortOrder = (userWorkStationScanQueues.HasItems() ? userWorkStationScanQueues.Max((s) => s.sortorder) + 1 : 1);
            // Each queue from the cache is matched against the stored per-user rows. Matches are
            // taken out of SQ_IDs, so the IDs left afterwards are stored rows whose queue is no
            // longer in the cached list.
            foreach (var sqItem in unorderedScanQueues)
            {
                if (SQ_IDs.Contains(sqItem.ID))
                {
                    SQ_IDs.Remove(sqItem.ID);
                }
                else
                {
                    hasChanges = true;
                    // A new queue gets the next sort number after the stored maximum. For example,
                    // if the stored orders are 1 to 5, two new queues get 6 and 7.
                    ScanQueueXUserWorkstation wrap = _scanQueueCache.GetScanQueueXUserWorkstation(sqItem.ID, session, sortOrder++);

                    // wrap the Data Object so that it can be saved into the Database
                    userWorkStationScanQueues.Add(wrap.As<scanqueuexusrxws>());
                }
            }

            bool isMissingData = false;
            // This conversion happens after the new rows are added, so the saved list includes
            // them.
            ScanQueueXUserWorkstationList sqUserWorkList = userWorkStationScanQueues.ConvertTo<scanqueuexusrxws, Meldanix.Core.Batch.ScanQueueXUserWorkstationList>(this._dataSourceName, this._session);

            // if we still have some queue numbers left, then they should be removed from the list
            if (SQ_IDs.Count > 0)
            {
                // ditch the ones that should no longer be displayed
                userWorkStationScanQueues.Sort((x, y) => (x.sortorder.CompareTo(y.sortorder)));
                foreach (long queueNumToRemove in SQ_IDs)
                {
                    // Stale rows are removed from the list that will be saved.
                    // userWorkStationScanQueues still holds them, but the final loop filters them
                    // out by the cached queue IDs.
                    sqUserWorkList.Remove(sqUserWorkList.Find(queueNumToRemove));
                }

                // Then re-apply the order number *after* the sort order
                // This is to avoid Sort Order Collisions with rows that had a previously negative sort order
                long fixed_sort_order = 1;
                foreach (var item in userWorkStationScanQueues)
                {
                    // Only positive sort orders are renumbered, into 1, 2, 3 and so on in their
                    // current order. Zero and negative orders are kept as they are.
                    if (item.sortorder > 0)
                    {
                        item.sortorder = fixed_sort_order++;
                    }
                }

                hasChanges = true;
                isMissingData = true;
            }

            // if changes are needed, insert them into the database
            if (hasChanges == true)
            {
                // The save deletes every row for this user and workstation and then inserts
                // sqUserWorkList, so that list must be complete.
                this.SaveScanQueuesForUserForWorkstation(userId, workStationId, sqUserWorkList);
            }

            // resorts only if not already performed, to reduce extra sorting
            if (isMissingData == false)
            {
                userWorkStationScanQueues.Sort((x, y) => (x.sortorder.CompareTo(y.sortorder)));
            }

            // Create a Sorted Dictionary of the scan queue order
            Dictionary<long, long> sortedScanQueuesOrder = new Dictionary<long, long>();
            foreach (scanqueuexusrxws uwsq in userWorkStationScanQueues)
            {
                // Add throws if the stored rows hold the same queue ID twice.
                sortedScanQueuesOrder.Add(uwsq.scanqueueid, uwsq.sortorder);
            }

            // Now assign the Sorted Order to the Queue object and build a list
            Meldanix.Core.Batch.ScanQueueList newQueues = new Meldanix.Core.Batch.ScanQueueList();
            foreach (var queue in unorderedScanQueues)
            {
                // A shallow copy is used so that setting SortOrder does not change the queue
                // object held by the cache.
                Meldanix.Core.Batch.ScanQueue sq = queue.ShallowCopy();
                // Queues with no sort entry are left out of the result.
                if (sortedScanQueuesOrder.ContainsKey(queue.ID))
                {
                    sq.SortOrder = sortedScanQueuesOrder[queue.ID];
                    newQueues.Add(sq);
                }
            }

            return newQueues;
        }

        /// <summary>
        /// Remove the Scan Queues for a user for a particular workstation.
        /// </summary>
        public void RemoveScanQueueForWorkstationByUserID(long userId, long workStationId)
        {
            _context.RemoveScanQueueForWorkstationByUserID(userId, workStationId);
        }

        /// <summary>
        /// Save the Scan Queues for a user for a particular workstation.
        /// </summary>
        public void SaveScanQueuesForUserForWorkstation(long userId, long workStationId, Meldanix.Core.Batch.ScanQueueXUserWorkstationList sqUserList)
        {
            // This replaces everything: the existing rows are deleted before the new list is
            // inserted. If the insert fails after the delete, the user has no rows.
            this.RemoveScanQueueForWorkstationByUserID(userId, workStationId);
            List<scanqueuexusrxws> sqUserWorkStationList = new List<schema.scanqueuexusrxws>();
            foreach (var sq in sqUserList)
            {
                sqUserWorkStationList.Add(sq.As<schema.scanqueuexusrxws>());
            }

            _context.SaveScanQueuesForUserForWorkstation(sqUserWorkStationList);
        }
    }
}

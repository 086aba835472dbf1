using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Core.Batch;
using Meldanix.Core.Batch.Routing;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.Data
{
	/// <summary>
    /// Handles database access against batch and reg tables, such as ScanQueues, ScanFormats, and DocumentTypes
    /// </summary>
    public class ScanQueueDataAccess : DataAccessBase, IScanQueueDataAccess
    {
        #region Fields
        private Session _session;
        private string _datasourceName;

        #endregion

        #region Construction

        /// <summary>
        /// Create Scan Queue data access database configurations
        /// </summary>
        /// <param name="datasourceName">specified Data source name</param>
        public ScanQueueDataAccess(string datasourceName)
            : base(datasourceName)
        {
            _datasourceName = datasourceName;
        }

        /// <summary>
        /// Create Scan Queue data access base session
        /// </summary>
        /// <param name="session">The session to create Scan Queue data access</param>
        public ScanQueueDataAccess(Session session)
            : base(session.DataSourceName)
        {
            _session = session;
            _datasourceName = session.DataSourceName;
        }
        #endregion
        #region -- Query Definitions --
        private static IQuery _getScanQueueByIDQuery = Select.
            From<scanqueue>(null).
            Where.Column(scanqueue.Columns.QUEUENUM).Equals.Value.EndQuery;

        private static IQuery _getAllScanQueuesQuery = Select.
            From<scanqueue>(null).
            Where.Column(scanqueue.Columns.QUEUENUM).GreaterThan.Value.
            OrderAscendingBy.Column(scanqueue.Columns.QUEUENAME).EndQuery;

        private static IQuery _getAllScanQueueXUsersQuery = Select.
            From<scanqueuexuser>(null).
            Where.Column(scanqueuexuser.Columns.USERNUM).GreaterThan.Value.EndQuery;

        private static IQuery _getCountofBatchesByStatusQuery = Select.
            Columns(archivedqueue.Columns.QUEUENUM.SQLCountOf()).
            From<archivedqueue>(null).
            Where.Column(archivedqueue.Columns.STATUS).Equals.Value.EndQuery;

        private static IQuery _getCountofCommittedBatches = Select.
			Columns(archivedcommitq.Columns.QUEUENUM.SQLCountOf()).
			From<archivedcommitq>(null).EndQuery;

        private static IQuery _getCountofBatchesByScanQueuesAndStatusQuery = Select.
            Columns(archivedqueue.Columns.QUEUENUM.SQLCountOf()).
            From<archivedqueue>(null).
            Where.Column(archivedqueue.Columns.QUEUENUM).Equals.Value.
            And.Column(archivedqueue.Columns.STATUS).Equals.Value.EndQuery;

        private static IQuery _getCountofBatchesByScanQueueQuery = Select.
            Columns(archivedqueue.Columns.QUEUENUM.SQLCountOf()).
            From<archivedqueue>(null).
            Where.Column(archivedqueue.Columns.QUEUENUM).Equals.Value.EndQuery;

        /// <summary>
        /// The join goes through reguserxscanfmt, and the WHERE clause filters on that table, so
        /// queues with no format row for the workstation drop out.
        /// </summary>
        private static IQuery _getScanQueueXScanFormatQuery = Select.
            Columns(scanformat.Columns.All, scanqueue.Columns.All).
            From<scanqueue>(null).
            LeftOuterJoin<reguserxscanfmt>(null).On.Column(scanqueue.Columns.QUEUENUM).
            Equals.Column(reguserxscanfmt.Columns.SCANQUEUENUM).
            LeftOuterJoin<scanformat>(null).On.Column(scanformat.Columns.FORMATNUM).Equals.
            Column(reguserxscanfmt.Columns.SCANFORMATNUM).
            Where.Column(reguserxscanfmt.Columns.REGISTERNUM).Equals.Value.EndQuery;

        private static IQuery _getRegUserXScanFormatQuery = Select.From<reguserxscanfmt>(null).
            Where.Column(reguserxscanfmt.Columns.REGISTERNUM).Equals.Value.
            And.Column(reguserxscanfmt.Columns.SCANQUEUENUM).Equals.Value.EndQuery;

        private static IQuery _getDocumentTypeByScanQueue = Select.
            From<doctype>(null).
            InnerJoin<scanqueuexit>(null).On.Column(doctype.Columns.ITEMTYPENUM).
            Equals.Column(scanqueuexit.Columns.ITEMTYPENUM).
            Where.Column(scanqueuexit.Columns.QUEUENUM).Equals.Value.EndQuery;

        private static IQuery _getVisibleStatusQueueIDs = Select.
            From<scanusergexclude>(null).
            Where.Column(scanusergexclude.Columns.FLAGS).Equals.Value.
            And.Column(scanusergexclude.Columns.USERGROUPNUM).In.Values.EndQuery;

        private static IQuery _getStatusQueueIDsByUsergroup = Select.
            From<scanusergexclude>(null).
            Where.Column(scanusergexclude.Columns.USERGROUPNUM).In.Values.EndQuery;

        private static IQuery _getScanQueueForUserForWorkstationQuery = Select.
            From<scanqueuexusrxws>(null).
            Where.Column(scanqueuexusrxws.Columns.USERNUM).Equals.Value.
            And.Column(scanqueuexusrxws.Columns.REGISTERNUM).Equals.Value.EndQuery;

        private static IQuery _getScanQueueForUserWorkstationQuery = Select.
            Columns(scanqueue.Columns.All, scanqueuexusrxws.Columns.All).
            From<scanqueuexusrxws>(null).
            InnerJoin<scanqueue>(null).On.Column(scanqueuexusrxws.Columns.SCANQUEUEID).Equals.
            Column(scanqueue.Columns.QUEUENUM).
            Where.Column(scanqueuexusrxws.Columns.USERNUM).Equals.Value.
            And.Column(scanqueuexusrxws.Columns.REGISTERNUM).Equals.Value.EndQuery;

        private static IModifierQuery<scanqueuexusrxws> _deleteScanQueuesForUserForWorkstationQuery = Meldanix.Data.Delete<scanqueuexusrxws>.Where.
            Column(scanqueuexusrxws.Columns.USERNUM).Equals.Value.And.
            Column(scanqueuexusrxws.Columns.REGISTERNUM).Equals.Value.EndQuery;

        private static IQuery _getScanQueueByIDListQuery = Select.
            From<scanqueue>(null).
            Where.Column(scanqueue.Columns.QUEUENUM).In.
            Values.EndQuery;

        private static IQuery _getScriptIDByScanQueueIDAndScriptType = Select.
            From<vbscripthooks>().
            Where.Column(vbscripthooks.Columns.KEYVALUE).In.Values.
            And.Column(vbscripthooks.Columns.KEYKEYTYPE).Equals.Value.
            And.Column(vbscripthooks.Columns.UNITYOPERNUM).GreaterThan.Value.EndQuery;

        private static IQuery _getScriptIDsByScanQueueID = Select.
            From<vbscripthooks>().
            Where.Column(vbscripthooks.Columns.KEYVALUE).In.Values.
            And.Column(vbscripthooks.Columns.UNITYOPERNUM).GreaterThan.Value.EndQuery;

        /// <summary>
        /// The left join with IS NULL keeps only the user's groups that have no usergscanqueue row
        /// at all.
        /// </summary>
        private static IQuery _getUserGroupsWithNoScanQueueAccessQuery = Select.
            Columns(usergscanqueue.Columns.All, userxusergroup.Columns.All).
            From<userxusergroup>(null).
            LeftOuterJoin<usergscanqueue>(null).On.Column(userxusergroup.Columns.USERGROUPNUM).
            Equals.Column(usergscanqueue.Columns.USERGROUPNUM).
            Where.Column(userxusergroup.Columns.USERNUM).Equals.Value.
            And.Column(usergscanqueue.Columns.QUEUENUM).Is.Null.EndQuery;

        private static IQuery _getUserGroupsScanQueueAccessQuery = Select.
            From<usergscanqueue>(null).
            Where.Column(usergscanqueue.Columns.QUEUENUM).Equals.Value.EndQuery;

        private static IQuery _getScanQueueSortingRulesQuery = Select.
            Columns(sqredirectrule.Columns.All, sqredirectjob.Columns.All).
            From<sqredirectjob>().InnerJoin<sqredirectrule>().On.Column(sqredirectjob.Columns.SQREDIRECTJOBNUM).Equals.
            Column(sqredirectrule.Columns.SQREDIRECTJOBNUM).
            Where.Column(sqredirectjob.Columns.QUEUENUM).Equals.Value.
            And.Column(sqredirectjob.Columns.TARGETQUEUENUM).Equals.Value.
            And.Column(sqredirectjob.Columns.FLAGS).In.Values.EndQuery;

        private IQuery _getScanQueueSortingJobsQuery = Select.
            From<sqredirectjob>().Where.Column(sqredirectjob.Columns.QUEUENUM).Equals.Value.
            And.Column(sqredirectjob.Columns.FLAGS).In.Values.OrderAscendingBy.
            Column(sqredirectjob.Columns.SEQNUM).EndQuery;
        #endregion
        #region -- Public Functions --
        /// <summary>
        /// Queries for the ScanQueue Sorting rules of the given sorting type into the ScanQueueSortingRule List
        /// </summary>
        /// <param name="sourceScanQueueID">source scan queue id to get sorting rule</param>
        /// <param name="targetScanQueueID">target scan queue id to get sorting rule</param>
        /// <param name="sortingType">type of scan queue routing rule to get</param>
        /// <returns>The ScanQueue Sorting rule list</returns>
        public ScanQueueSortingRuleList GetScanQueueSortingRules(long sourceScanQueueID, long targetScanQueueID, ScanQueueSortingFlags sortingType)
        {
            ScanQueueSortingRuleList sortingRuleList = new ScanQueueSortingRuleList();
            // Both the plain flag and the same flag with DisableRule set are matched, so disabled
            // rules and jobs are returned along with active ones.
            List<long> flagInClauseList = new List<long>()
            {
                (long) sortingType,
                (long) (sortingType | ScanQueueSortingFlags.DisableRule)
            };
            _getScanQueueSortingRulesQuery.ExecuteList(NewDataOperation(), sourceScanQueueID, targetScanQueueID, new InClauseList( flagInClauseList )).SafeForEach(
                ado =>
                {
                    sortingRuleList.Add( new ScanQueueSortingRule( ado.GetDataObject<sqredirectrule>() ) );
                });

            return sortingRuleList;
        }
        /// <summary>
        /// Queries for the ScanQueue Sorting Jobs into ScanQueueSortingJob List
        /// </summary>
        /// <param name="sourceScanQueueID">source scan queue id to get sorting job</param>
        /// <param name="sortingType">type of scan queue job to get</param>
        /// <returns>The ScanQueue Sorting Job list</returns>
        public DataObjectList<sqredirectjob> GetScanQueueSortingJobs(long sourceScanQueueID, ScanQueueSortingFlags sortingType)
        {
            // Disabled jobs are included as well, by matching the flag both with and without
            // DisableRule.
            List<long> flagList = new List<long>()
            {
                (long) sortingType,
                (long) (sortingType | ScanQueueSortingFlags.DisableRule)
            };
            return _getScanQueueSortingJobsQuery.ExecuteList<sqredirectjob>( NewDataOperation(), sourceScanQueueID, new InClauseList( flagList ));
        }

        /// <summary>
        /// Queries for All the ScanQueueXUser objects in the system
        /// </summary>
        /// <returns>List of ScanQueueXUser objects</returns>
        public ScanQueueXUserList GetScanQueueXUsers()
        {
            // Passing 0 keeps only rows whose USERNUM is greater than zero.
            return _getAllScanQueueXUsersQuery.ExecuteListAs<ScanQueueXUserList>(NewDataOperation(), 0);
        }

        /// <summary>
        /// Gets all scan queues
        /// </summary>
        /// <returns>The ScanQueueList containing all scan queues in the system</returns>
        public ScanQueueList GetAllScanQueues()
        {
            // Passing 0 keeps only queues whose QUEUENUM is greater than zero, sorted by name.
            return _getAllScanQueuesQuery.ExecuteListAs<ScanQueueList>(NewDataOperation(), 0);
        }

        /// <summary>
        /// Queries for the Scan Queues associated with specified User Groups
        /// </summary>
        /// <param name="userGroupIDs">specified user group ids</param>
        ///<returns>The Status Queue IDs with a destination of User Group</returns>
        public ScanUsergroupExcludeList GetAllQueueForUserGroups(List<long> userGroupIDs)
        {
            ScanUsergroupExcludeList statusExclusionList = new ScanUsergroupExcludeList();

            // An empty ID list returns an empty list, not null, and no query is run.
            if(userGroupIDs.Count > 0)
            {
                statusExclusionList = null;

                // Lists longer than the IN clause limit are split into chunks and run one query
                // per chunk. The results are appended to the list from the first chunk.
                if( userGroupIDs.Count() > BatchDataUtilities.InClauseLimit )
				{
					foreach( List<long> ugIDs in BatchDataUtilities.Chunk( userGroupIDs ) )
					{
 						if( statusExclusionList == null )
						{
							statusExclusionList = _getStatusQueueIDsByUsergroup.ExecuteListAs<ScanUsergroupExcludeList>( NewDataOperation(),
								new InClauseList( ugIDs ) );
						}
						else
						{
							statusExclusionList.AddRange( _getStatusQueueIDsByUsergroup.ExecuteListAs<ScanUsergroupExcludeList>( NewDataOperation(),
								new InClauseList( ugIDs ) ) );
						}
					}
				}
				else
				{
					statusExclusionList = _getStatusQueueIDsByUsergroup.ExecuteListAs<ScanUsergroupExcludeList>( NewDataOperation(),
						new InClauseList( userGroupIDs ) );
				}
			}
            return statusExclusionList;
        }

        /// <summary>
        /// Queries for the visible Status Queues with a destination of User Group for specified exclusion type and User Group IDs
        /// </summary>
        /// <param name="exclusion">The specified exclusion type</param>
        /// <param name="userGroupIDs">The specified user group IDs</param>
        /// <returns>The Status Queue IDs taking into account exclusions</returns>
        public ScanUsergroupExcludeList GetIncludedStatusQueues(ScanUsergroupExclude.StatusIncludeExclude exclusion, List<long> userGroupIDs)
        {
            var statusExclusionList = new ScanUsergroupExcludeList();

            if (userGroupIDs.Count > 0)
            {
                statusExclusionList = null;

                // Lists longer than the IN clause limit are split into chunks and run one query
                // per chunk. The results are appended to the list from the first chunk.
                if (userGroupIDs.Count() > BatchDataUtilities.InClauseLimit)
                {
                    foreach (var subList in userGroupIDs.Chunk())
                    {
                        if (statusExclusionList == null)
                        {
                            statusExclusionList = _getVisibleStatusQueueIDs.ExecuteListAs<ScanUsergroupExcludeList>(NewDataOperation(),
                                (long) exclusion, new InClauseList(subList));
                        }
                        else
                        {
							statusExclusionList.AddRange(_getVisibleStatusQueueIDs.ExecuteListAs<ScanUsergroupExcludeList>(NewDataOperation(),
                                (long) exclusion, new InClauseList(subList)));
                        }
                    }
                }
                else
                {
                    statusExclusionList = _getVisibleStatusQueueIDs.ExecuteListAs<ScanUsergroupExcludeList>(NewDataOperation(),
                        (long) exclusion, new InClauseList(userGroupIDs));
                }
            }

            return statusExclusionList;
        }

        /// <summary>
        /// Gets the scan queues for specified user and workstation.
        /// </summary>
        /// <param name="session">The session containing the user and workstation</param>
        /// <returns>A ScanQueueList consisting of all Scan Queues with properly specified SortOrder number</returns>
        public ScanQueueList GetScanQueuesForUserForWorkstation(Session session)
        {
            //Get all SQ's the User has access to.
            var sqList = ScanQueue.GetScanQueues(session);

            //Get the list of SQ user workstation records for this User and Workstation
            var sqUserWorkstationList = _getScanQueueForUserForWorkstationQuery.ExecuteListAs<ScanQueueXUserWorkstationList>(
                NewDataOperation(), session.User.ID, session.Workstation.ID);

            //Get a list of all ScanQueue IDs in the SQUserWorkstationList
            var workstationSQIDs = new HashSet<long>(sqUserWorkstationList.Select(squ => squ.ID));

            var isDirty = false;

            //Set a default for the sort order if one is not set to get the next one.
            var nextWorkstationSortOrder =  sqUserWorkstationList.HasItems() ? sqUserWorkstationList.Max(s => s.SortOrder) + 1 : 1;

            //Loop through list of SQ's
            foreach (ScanQueue sq in sqList)
            {
                if (workstationSQIDs.Contains(sq.ID))
                {
                    //This SQ is in this user/workstation combo, remove the ScanQueueID from List
                    workstationSQIDs.Remove(sq.ID);
                }
                else
                {
                    //We need to add a new ScanQueueUserWorkstation for this user/workstation/queue combo.
                    isDirty = true;

                    // Put this at the end of the list by default - the code below will merge the previous SortOrder with the 
                    // other values in the presented list.
                    var sqXUserWorkstation = new ScanQueueXUserWorkstation(sq.ID, session, nextWorkstationSortOrder++);

                    sqUserWorkstationList.Add(sqXUserWorkstation);
                }
            }

            bool sortRequired = false;

            if (workstationSQIDs.Count > 0)
            {
                //We have SQ User Workstation records that don't exist in the list of security allowed SQ's.  Delete these.
                sqUserWorkstationList.Sort((x, y) => x.SortOrder.CompareTo(y.SortOrder));
                foreach (var sqID in workstationSQIDs)
                {
                    // Deleting these records is needed because they are queues the user can no
                    // longer reach, and the saved list must only hold queues the security check
                    // allowed.
                    sqUserWorkstationList.Remove(sqUserWorkstationList.Find(sqID));
                }

                // Remaining orders are compacted to 1, 2, 3 and so on. For example, orders 1, 3
                // and 6 left after a delete become 1, 2 and 3. Records with an order of zero or
                // less keep their value.
                long sequence = 1L;
                foreach (var sqXUserGroup in sqUserWorkstationList)
                {
                    // Renumber the remaining queues, preserving their order
                    if(sqXUserGroup.SortOrder > 0)
                    {
                        sqXUserGroup.SortOrder = sequence++;
                    }
                }

                // The list was renumbered and sorted above, so it has to be saved and need not be
                // sorted again.
                isDirty = true;
                sortRequired = true;
            }

            // The saved records for this user and workstation are replaced only when a queue was
            // added or one was removed, so an unchanged order costs no write.
            if(isDirty)
            {
                //We need to save the user/workstation SQ out.
                SaveScanQueuesForUserForWorkstation(session, sqUserWorkstationList);
            }

            // When nothing was deleted, the list is still in the order the query returned it, so
            // it is sorted here before it is read.
            if(!sortRequired)
            {
                sqUserWorkstationList.Sort((x, y) => x.SortOrder.CompareTo(y.SortOrder));
            }

            //Get the sorted dictionary
            var sortedSQList = new Dictionary<long, long>();
            foreach(var sqXUserGroup in sqUserWorkstationList)
            {
                sortedSQList.Add(sqXUserGroup.ID, sqXUserGroup.SortOrder);
            }

            ScanQueueList scanQueuesSorted = new ScanQueueList();
            // Queues are returned in the order of the access list, not in sort order. Each one
            // carries its SortOrder on a copy, so the cached ScanQueue objects keep their own
            // value.
            foreach (ScanQueue sq in sqList)
            {
                // This is a shallow copy, so only SortOrder is set apart from the shared queue.
                var sqClone = sq.ShallowCopy();

                if (sortedSQList.ContainsKey(sq.ID))
                {
                    sqClone.SortOrder = sortedSQList[sq.ID];
                    scanQueuesSorted.Add(sqClone);
                }
            }

            //Return the list
            return scanQueuesSorted;
        }


        /// <summary>
        /// Removes all Scan Queues for User on Workstation
        /// </summary>
        /// <param name="session"></param>
        public void RemoveScanQueueForWorkstationByUserID(Session session)
        {
            _deleteScanQueuesForUserForWorkstationQuery.Execute(NewDataOperation(), session.User.ID, session.Workstation.ID);
        }

        /// <summary>
        /// Saves out the list of Scan Queues for this user and workstation
        /// </summary>
        /// <param name="session">The user and workstration</param>
        /// <param name="sqUserList">The list of SQs to save out</param>
        public void SaveScanQueuesForUserForWorkstation(Session session, ScanQueueXUserWorkstationList sqUserList)
        {
            //Delete any existing records out first
            this.RemoveScanQueueForWorkstationByUserID(session);
            //Save out the data.
            this.NewDataOperation().Insert<ScanQueueXUserWorkstation>(sqUserList, false);
        }

        /// <summary>
        /// Gets a list of scan queues associated with a scan format
        /// </summary>
        /// <param name="workstationID">The workstation id to find</param>
        /// <returns>List of scan queues with their scan formats for the workstation</returns>
        public IEnumerable<AggregateDataObject> GetScanQueuesWithScanFormats(long workstationID)
        {
            return _getScanQueueXScanFormatQuery.ExecuteList(NewDataOperation(), workstationID);
        }

        /// <summary>
        /// Returns the document types for the specified scan queue id
        /// </summary>
        /// <param name="scanQueueID">The specified scan queue id to find the document type by</param>
        /// <returns>The document types</returns>
        public IEnumerable<AggregateDataObject> GetDocumentTypesByScanQueue(long scanQueueID)
        {
            return _getDocumentTypeByScanQueue.ExecuteList(NewDataOperation(), scanQueueID);
        }

        /// <summary>
        /// Returns the default scan format id for the specified scan queue id and workstation id for the user
        /// </summary>
        /// <param name="workstationID">the specified workstation id</param>
        /// <param name="scanQueueID">the specified scan queue id</param>
        /// <returns>The scan format id</returns>
        public long GetDefaultScanFormatIDForScanQueue(long workstationID, long scanQueueID)
        {
            reguserxscanfmt scanfmt = _getRegUserXScanFormatQuery.Execute<reguserxscanfmt>(NewDataOperation(), workstationID, scanQueueID);

            if (scanfmt != null)
                return scanfmt.scanformatnum;
            // When the workstation and queue have no scan format record, this returns 0.
            return 0;
        }

        /// <summary>
        /// Removes all the document types for the specified scan queue id
        /// </summary>
        /// <param name="scanQueueId">The specified scan queue id to remove the document type</param>
        /// <returns>true if resulting query executes okay</returns>
        public bool RemoveDocumentTypesFromScanQueue(long scanQueueId)
        {
            var whereClause = new WhereClause();
            whereClause.Add(scanqueuexit.Columns.QUEUENUM, scanQueueId);
            NewDataOperation().Delete<scanqueuexit>(whereClause);
            return true;
        }

        /// <summary>
        /// Attempts to update the selected document types for the specified scan queue id
        /// </summary>
        /// <param name="scanQueueId">The specified scan queue id to update</param>
        /// <param name="documentTypeIdList">IList containing the selected document type ids to update</param>
        /// <returns>True if all documents types are inserted sucecssfully</returns>
        public bool UpdateDocumentTypesForScanQueue(long scanQueueId, IList<long> documentTypeIdList)
        {
            var successfullyInserted = true;
            // Sequence numbers start at 0 and follow the order of the given list. Existing rows
            // are not removed here, so callers remove them first.
            var seqNum = 0L;
            foreach (var docType in documentTypeIdList)
            {
                scanqueuexit dataToInsert = new scanqueuexit
                {
                    queuenum = scanQueueId,
                    itemtypenum = docType,
                    itrevnum = 1,
                    seqnum = seqNum
                };

                // A failed insert does not stop the loop. The remaining types are still inserted
                // and the method returns false.
                if (!NewDataOperation().Insert(dataToInsert))
                {
                    successfullyInserted = false;
                }

                seqNum += 1;
            }
            return successfullyInserted;
        }

        /// <summary>
        /// Updates the selected scan format for the selected scan queue id and workstation
        /// </summary>
        /// <param name="workstationID">Specified workstation id</param>
        /// <param name="scanQueueID">Specified scan queue id</param>
        /// <param name="scanFormatID">Specified scan format id</param>
        public void UpdateScanFormatForScanQueue(long workstationID, long scanQueueID, long scanFormatID)
        {
            // An existing record is updated in place, and a new record is inserted when none
            // exists, so there is at most one format per workstation and queue through this path.
            reguserxscanfmt scanfmt = _getRegUserXScanFormatQuery.Execute<reguserxscanfmt>(NewDataOperation(), workstationID, scanQueueID);
            if (scanfmt != null)
            {
                var whereClause = new WhereClause();
                whereClause.Add(reguserxscanfmt.Columns.REGISTERNUM, workstationID);
                whereClause.Add(reguserxscanfmt.Columns.SCANQUEUENUM, scanQueueID);

                scanfmt.scanformatnum = scanFormatID;
                NewDataOperation().Update<reguserxscanfmt>(scanfmt, whereClause);
            }
            else
            {
                reguserxscanfmt newScanFormat = new reguserxscanfmt();
                newScanFormat.registernum = workstationID;
                newScanFormat.scanformatnum = scanFormatID;
                newScanFormat.scanqueuenum = scanQueueID;

                NewDataOperation().Insert<reguserxscanfmt>(newScanFormat);
            }
        }

        /// <summary>
        /// Given queueID and StatusID,  return count of batches with specific queue and status
        /// </summary>
        /// <param name="queueID">Queue ID</param>
        /// <param name="statusID">Status ID</param>
        /// <returns>Count of batches with specific queue and status</returns>
        public long GetScanQueueStatusCount(long queueID, long statusID)
        {
            // A queue ID of zero or less returns 0 without querying.
            if (queueID > 0)
            {
                return (long)_getCountofBatchesByScanQueuesAndStatusQuery.Execute(NewDataOperation(), queueID, statusID).GetSqlCount(archivedqueue.Columns.QUEUENUM);
            }

            return 0;
        }

        /// <summary>
        /// Given QueueID, return count of batches with specific queue.
        /// </summary>
        /// <param name="queueID">Queue ID</param>
        /// <returns>Count of Batches</returns>
        public long GetScanQueueBatchCount(long queueID)
        {
            // A queue ID of zero or less returns 0 without querying.
            if (queueID > 0)
            {
                return (long)_getCountofBatchesByScanQueueQuery.Execute(NewDataOperation(), queueID).GetSqlCount(archivedqueue.Columns.QUEUENUM);
            }
            return 0;
        }

        /// <summary>
        /// Given statusID, return count of batches for that status
        /// </summary>
        /// <param name="statusID">Status ID</param>
        /// <returns>Count of batches</returns>
        public long GetBatchStatusCount(long statusID)
        {
            // A status of 8 is counted from the archivedcommitq table, with no status filter.
            // Every other status is counted from archivedqueue.
            if (statusID == 8)
            {
                return (long)_getCountofCommittedBatches.Execute(NewDataOperation()).GetSqlCount(archivedcommitq.Columns.QUEUENUM);
            }
            else
            {
                return (long)_getCountofBatchesByStatusQuery.Execute(NewDataOperation(), statusID).GetSqlCount(archivedqueue.Columns.QUEUENUM);
            }
        }

        /// <summary>
        /// Queries for any Unity Script IDs that are associated with the provided ScanQueue IDs and the provided ScriptType
        /// </summary>
        /// <param name="queueIDs">The provided ScanQueue IDs</param>
        /// <param name="scriptType">The provided ScriptType</param>
        /// <returns>Any Unity Script IDs that are associated with the provided ScanQueue IDs and the provided ScriptType</returns>
        public ScriptHookList GetUnityScriptIDsFromScanQueueIDListAndScriptType(List<long> queueIDs, ScriptHooks scriptType)
        {
            // include the 'ALL' queues id, by adding value -1
            if (!queueIDs.Contains(-1))
            {
                // This adds -1 to the caller's own list, so the caller sees the extra entry after
                // the call returns.
                queueIDs.Add(-1);
            }
            ScriptHookList result = null;
            // The list always holds at least -1, so there is always something to query. Longer
            // lists run one query per chunk of the IN clause limit.
            if (queueIDs.Count() > BatchDataUtilities.InClauseLimit)
            {
                foreach (var subList in queueIDs.Chunk())
                {
                    if (result == null)
                    {
                        // The trailing 0 restricts the result to hooks whose UNITYOPERNUM is
                        // greater than zero.
                        result = _getScriptIDByScanQueueIDAndScriptType.ExecuteListAs<ScriptHookList>(NewDataOperation(), new InClauseList(subList), scriptType, 0);
                    }
                    else
                    {
                        result.AddRange(_getScriptIDByScanQueueIDAndScriptType.ExecuteListAs<ScriptHookList>(NewDataOperation(), new InClauseList(subList), scriptType, 0));
                    }
                }
            }
            else
            {
                result = _getScriptIDByScanQueueIDAndScriptType.ExecuteListAs<ScriptHookList>(NewDataOperation(), new InClauseList(queueIDs), scriptType, 0);
            }

            return result;
        }

        /// <summary>
        /// Queries for all of the script hooks participating with the provided ScanQueueIDs
        /// </summary>
        /// <param name="queueIDs">The provided ScanQueueIDs</param>
        /// <returns>All of the script hooks participating with the provided ScanQueueIDs</returns>
        public ScriptHookList GetUnityScriptIDsFromScanQueueID(List<long> queueIDs)
        {
            // include the 'ALL' queues id, by adding value -1
            if (!queueIDs.Contains(-1))
            {
                // This adds -1 to the caller's own list, so the caller sees the extra entry after
                // the call returns.
                queueIDs.Add(-1);
            }
            ScriptHookList result = null;
            if (queueIDs.Count() > BatchDataUtilities.InClauseLimit)
            {
                foreach (var subList in queueIDs.Chunk())
                {
                    if (result == null)
                    {
                        result = _getScriptIDsByScanQueueID.ExecuteListAs<ScriptHookList>(NewDataOperation(), new InClauseList(subList), 0);
                    }
                    else
                    {
                        result.AddRange(_getScriptIDsByScanQueueID.ExecuteListAs<ScriptHookList>(NewDataOperation(), new InClauseList(subList), 0));
                    }
                }
            }
            else
            {
                result = _getScriptIDsByScanQueueID.ExecuteListAs<ScriptHookList>(NewDataOperation(), new InClauseList(queueIDs), 0);
            }
            // An empty result is swapped for a new empty list before it is returned.
            if (result.Count <= 0)
	            return new ScriptHookList();

            return result;
        }

        /// <summary>
        /// Query for a list of ScanQueues with IDs that match values in a list
        /// </summary>
        /// <param name="sqIDs">The list of scanqueue IDs</param>
        /// <returns>The Scan Queue List</returns>
        public ScanQueueList GetScanQueueListFromIDs(List<long> sqIDs)
        {
            ScanQueueList sqList = null;
            // The list is split into chunks of the IN clause limit when it is longer than that
            // limit.
            if (sqIDs.Count() > BatchDataUtilities.InClauseLimit)
            {
                foreach (var subList in sqIDs.Chunk())
                {
                    if (sqList == null)
                    {
                        sqList = _getScanQueueByIDListQuery.ExecuteListAs<ScanQueueList>(NewDataOperation(), new InClauseList(subList));
                    }
                    else
                    {
                        sqList.AddRange(_getScanQueueByIDListQuery.ExecuteListAs<ScanQueueList>(NewDataOperation(), new InClauseList(subList)));
                    }
                }
            }
            else
            {
                sqList = _getScanQueueByIDListQuery.ExecuteListAs<ScanQueueList>(NewDataOperation(), new InClauseList(sqIDs));
            }

            return sqList;
        }


        /// <summary>
        /// Query for a list of usergroups that have no access to any scan queues
        /// </summary>
        /// <param name="userID">The id of the current user</param>
        /// <returns>List of usergroup ids that have no access</returns>
        public List<long> GetUserGroupsWithNoScanQueue(long userID)
        {
            List<long> noAccessUsergroupIDList = new List<long>();

            foreach (AggregateDataObject ado in _getUserGroupsWithNoScanQueueAccessQuery.ExecuteList(NewDataOperation(), userID))
            {
                noAccessUsergroupIDList.Add(ado.GetDataObject<userxusergroup>().usergroupnum);
            }

            return noAccessUsergroupIDList;
        }

        /// <summary>
        /// Query for usergroups that have access to scanqueue ID
        /// </summary>
        /// <param name="sqID">scan queue ID</param>
        /// <returns>List of usergroup IDs that have access to sqID</returns>
        public List<long> GetUserGroupsWithScanQueueAccess(long sqID)
        {
            DataObjectList<usergscanqueue> ugSQListData = _getUserGroupsScanQueueAccessQuery.ExecuteList<usergscanqueue>(NewDataOperation(), sqID);
            List<long> ugSQList = new List<long>();

            foreach (usergscanqueue ugSQ in ugSQListData)
            {
                ugSQList.Add(ugSQ.usergroupnum);
            }

            return ugSQList;
        }

        /// <summary>
        /// Update a scan queue
        /// </summary>
        /// <param name="scanQueue">Scan queue to update</param>
        public void UpdateScanQueue(ScanQueue scanQueue)
        {
            NewDataOperation().Update(scanQueue);
        }
        #endregion
        #region -- DataAccessBase --
        /// <summary>
        /// When we attach a session to the data access and retrieve the associated session state
        /// for the concrete data access class, attach an additional object for Session ourselves.
        /// </summary>
        /// <param name="obj">The ISessionState to operate on</param>
        protected internal override void OnSessionAttach(ISessionState obj)
        {
            // The session constructor must have been used. A data access built from only a data
            // source name has no session to attach.
            Guard.VerifyArgumentNotNull(_session, "Session");
            obj.SessionObject = _session;
        }
        #endregion
    }
}

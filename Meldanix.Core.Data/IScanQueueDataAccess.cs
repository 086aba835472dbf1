/*
 * Declares the data operations behind scan queues: sorting rules and redirect jobs between queues,
 * which queues users, user groups and workstations may use, document types and scan formats per
 * queue, batch counts by queue and status, and script hooks for sets of queues. Members named for
 * a user and workstation take only a Session, so that pair comes from the session. The factory
 * builds an accessor from a session or from a data source name.
 */
using System.Collections.Generic;

namespace Meldanix.Core.Data
{
    public interface IScanQueueDataAccess
    {
        /// <summary>
        /// Sorting rules are looked up for a source and target queue pair under a sorting flag
        /// value, while the redirect jobs below need only the source queue and the flag.
        /// </summary>
        Meldanix.Core.Batch.Routing.ScanQueueSortingRuleList GetScanQueueSortingRules(long sourceScanQueueID, long targetScanQueueID, Meldanix.Common.Core.ScanQueueSortingFlags sortingType);
        Meldanix.Data.Legacy.DataObjectList<FenteLor.sqredirectjob> GetScanQueueSortingJobs(long sourceScanQueueID, Meldanix.Common.Core.ScanQueueSortingFlags sortingType);
        Meldanix.Core.Batch.ScanQueueXUserList GetScanQueueXUsers();
        Meldanix.Core.Batch.ScanQueueList GetAllScanQueues();
        Meldanix.Core.Batch.ScanUsergroupExcludeList GetAllQueueForUserGroups(List<long> userGroupIDs);
        Meldanix.Core.Batch.ScanUsergroupExcludeList GetIncludedStatusQueues(Meldanix.Core.Batch.ScanUsergroupExclude.StatusIncludeExclude exclusion, List<long> userGroupIDs);
        Meldanix.Core.Batch.ScanQueueList GetScanQueuesForUserForWorkstation(Session session);
        void RemoveScanQueueForWorkstationByUserID(Session session);
        void SaveScanQueuesForUserForWorkstation(Session session, Meldanix.Core.Batch.ScanQueueXUserWorkstationList sqUserList);
        IEnumerable<Meldanix.Data.StaticQuery.AggregateDataObject> GetScanQueuesWithScanFormats(long workStationID);
        IEnumerable<Meldanix.Data.StaticQuery.AggregateDataObject> GetDocumentTypesByScanQueue(long scanQueueID);
        long GetDefaultScanFormatIDForScanQueue(long workstationID, long scanQueueID);
        /// <summary>
        /// Both document type changes report success as a bool, and the update takes the whole list
        /// of document type IDs for the queue.
        /// </summary>
        bool RemoveDocumentTypesFromScanQueue(long scanQueueId);
        bool UpdateDocumentTypesForScanQueue(long scanQueueId, IList<long> documentTypeIdList);
        void UpdateScanFormatForScanQueue(long workstationID, long scanQueueID, long scanFormatID);
        /// <summary>
        /// The three counts narrow differently: by queue and status, by queue alone, and by status
        /// with no queue argument.
        /// </summary>
        long GetScanQueueStatusCount(long queueID, long statusID);
        long GetScanQueueBatchCount(long queueID);
        long GetBatchStatusCount(long statusID);
        ScriptHookList GetUnityScriptIDsFromScanQueueIDListAndScriptType(List<long> queueIDs, Meldanix.Common.Core.ScriptHooks scriptType);
        ScriptHookList GetUnityScriptIDsFromScanQueueID(List<long> queueIDs);
        Meldanix.Core.Batch.ScanQueueList GetScanQueueListFromIDs(List<long> sqIDs);
        List<long> GetUserGroupsWithNoScanQueue(long userID);
        List<long> GetUserGroupsWithScanQueueAccess(long sqID);
        void UpdateScanQueue(Meldanix.Core.Batch.ScanQueue scanQueue);
    }

    public interface IScanQueueDataAccessFactory
    {
        IScanQueueDataAccess Create(Session session);
        IScanQueueDataAccess Create(string dataSourceName);
    }
}

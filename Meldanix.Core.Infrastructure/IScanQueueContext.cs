/*
 * Declares data access for scan queues and the records tied to them: user and workstation
 * assignments, document types, scan formats, sorting jobs, script hooks and batch counts. Lookups
 * return typed records or AggregateDataObject rows. The inserts and the save method report a bool,
 * while updates, removals and counts return a long.
 */
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System.Collections.Generic;

namespace Meldanix.Core.Infrastructure
{
    public interface IScanQueueContext
    {
        /// <summary>
        /// flagValues is a sequence, so several flag values are passed in one call.
        /// </summary>
        IEnumerable<AggregateDataObject> GetScanQueueSortingRules(long sourceScanQueueID, long targetScanQueueID, IEnumerable<long> flagValues);

        IEnumerable<sqredirectjob> GetScanQueueSortingJobs(long sourceScanQueueID, IEnumerable<long> sortingType);

        IEnumerable<scanqueuexuser> GetScanQueueXUsers();

        IEnumerable<scanqueue> GetAllScanQueues();

        IEnumerable<scanusergexclude> GetStatusQueueIDsByUsergroup(InClauseList chunks);

        IEnumerable<scanusergexclude> GetVisibleStatusQueueIDs(long exclusion, InClauseList chunks);

        /// <summary>
        /// Returns a List rather than a sequence, matching the List that
        /// SaveScanQueuesForUserForWorkstation takes, so a fetched list can be edited and passed
        /// back.
        /// </summary>
        List<scanqueuexusrxws> GetUserScanForWorkStation(long userId, long workStationId);

        long RemoveScanQueueForWorkstationByUserID(long userId, long workStationId);

        bool SaveScanQueuesForUserForWorkstation(List<scanqueuexusrxws> sqUserList);

        IEnumerable<AggregateDataObject> GetScanQueuesByWorkStation(long workStationID);

        IEnumerable<AggregateDataObject> GetDocumentTypesByScanQueue(long scanQueueID);

        reguserxscanfmt GetDefaultScanFormatIDForScanQueue(long workstationID, long scanQueueID);

        long RemoveDocumentTypesFromScanQueue(long scanQueueId);

        bool InsertScanQueuexit(scanqueuexit scanQueuexit);

        /// <summary>
        /// Takes the workstation ID, then the queue ID, then the format ID, all long, so positional
        /// callers must keep this order because a swap still compiles.
        /// </summary>
        long UpdateScanFormat(long workstationID, long scanQueueID, long scanFormatID);

        bool InsertRegUserXScanFmt(reguserxscanfmt regUserxScanfmt);

        long GetScanQueueStatusCount(long queueID, long statusID);

        long GetScanQueueBatchCount(long queueID);

        long GetArchivedCommitQueueCount();

        long GetBatchCountByStatusId(long statusID);

        IEnumerable<vbscripthooks> GetScriptIDByScanQueueIDAndScriptType(InClauseList chunks, long scriptType);

        IEnumerable<vbscripthooks> GetScriptIDsByScanQueueID(InClauseList chunks);

        IEnumerable<scanqueue> GetScanQueueByID(InClauseList chunks);

        IEnumerable<AggregateDataObject> GetUserGroupsWithNoScanQueue(long userID);

        IEnumerable<usergscanqueue> GetUserGroupsWithScanQueueAccess(long sqID);

        long UpdateScanQueue(scanqueue scanQueue);
    }
}

/*
 * Declares data access for status steps: lookups by scan process, queue, user, action or step ID,
 * per-user step lists with or without counts, and inserts and updates of steps and of user group
 * step links. It also covers deleting evaluators by source or target step and deleting a step
 * itself. Counts, updates and deletes return long, while inserts return bool.
 */
using Meldanix.Data;
using FenteLor;
using System.Collections.Generic;

namespace Meldanix.Core.Infrastructure
{
    public interface IStatusStepContext
    {
        IEnumerable<statusstep> GetStepsByScanProcessID(long scanProcessID);

        IEnumerable<statusstep> GetStepsByScanQueueID(long scanQueueID);

        IEnumerable<statusstep> GetStepsByScanQueueIDAndUser(long scanQueueID, long userID);

        IEnumerable<statusstep> GetStepsByProcessAndUserID(long processID, long userID);

        statusstep GetStepByID(long statusStepID);

        statusstep GetStepByScanProcessIDAndStatusID(long scanProcessID, long statusID);

        /// <summary>
        /// Despite the plural name, returns one statusstep, not a sequence.
        /// </summary>
        statusstep GetStepsByStepIDAndUser(long statusStepID, long userID);

        scanqueue GetScanQueueByStatusStepID(long statusStepID);

        IEnumerable<statusstep> GetStepsByActionID(long action);

        IEnumerable<statusstep> GetStatusStepsByActionID(long action);

        IEnumerable<statusstep> GetStepsByScanProcessList(InClauseList scanProcessIDs);

        /// <summary>
        /// The WithCounts variants return StatusStepCount rows, while the WithoutCounts variant
        /// returns AggregateDataObject rows. All three take a user ID and an InClauseList of queue
        /// IDs.
        /// </summary>
        IEnumerable<StatusStepCount> GetAllDocStepsForUserWithCounts(long ID, InClauseList scanQueueIDs);

        IEnumerable<StatusStepCount> GetAllDocStepsAndSubStepsForUserWithCounts(long ID, InClauseList scanQueueIDs);

        IEnumerable<Meldanix.Data.StaticQuery.AggregateDataObject> GetAllDocStepsAndSubStepsForUserWithoutCounts(long ID, InClauseList scanQueueIDs);

        long GetStatusStepCount(long ID);

        long UpdateStatusStep(statusstep step);

        bool InsertStatusStep(statusstep step);

        long GetUsergStatusStepCount(long statusQueueID, long groupID);

        long UpdateUsergStatusStep(usergstatusstep step);

        bool InsertUsergStatusStep(usergstatusstep step);

        IEnumerable<statusstep> GetOrphanedSteps();

        long DeleteStatusEvaluatorWithSource(long statusstepnum);

        long DeleteStatusEvaluatorWithTarget(long statusstepnum);

        long DeleteStatusStep(long statusstepnum);

        IEnumerable<scanprocessxsq> GetScanQueueIDsContainingImportStepByUserID(long ID);

        long GetScanprocessxssCount(long statusStepID, long scanProcessID);

        bool InsertScanprocessxss(scanprocessxss spss);
    }
}

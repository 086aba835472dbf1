/*
 * Manages database job locks keyed by JobLockKey and owned by a workstation, user and session:
 * insert, read, claim when orphaned, heartbeat and delete.
 */
using Meldanix.PlatterManagement.DataObjects;

namespace Meldanix.PlatterManagement.DataAccess.Interfaces
{
    public interface IPMJobLockDataAccess
    {
        bool InsertJobLock(long workstationID, long userID, long sessionID, JobLockKey lockKey);
        PMJobLock GetJobLock(JobLockKey lockKey);
        /// <summary>
        /// Takes a previously read PMJobLock row, such as one from GetJobLock, together with the
        /// identity of the new owner.
        /// </summary>
        bool ClaimOrphanedJobLock(long workstationID, long userID, long sessionID, PMJobLock lockRow);
        bool DeleteJobLock(JobLockKey lockKey);
        bool HeartbeatUpdateJobLock(JobLockKey lockKey);
    }
}

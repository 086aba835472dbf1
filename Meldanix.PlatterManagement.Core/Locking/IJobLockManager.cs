/*
 * Declares trying to acquire a JobLock for a key, releasing one lock, and releasing all locks.
 */
namespace Meldanix.PlatterManagement.Core.Locking
{
    internal interface IJobLockManager
    {
        void ReleaseLock(JobLock jobLock);

        void ShutdownAndReleaseAll();

        JobLock TryAcquireLock(IPMSessionContext context, JobLockKey lockKey);
    }
}

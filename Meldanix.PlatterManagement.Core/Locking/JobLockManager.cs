/*
 * Grants exclusive job locks backed by database rows that record workstation, user and session,
 * and tracks the keys held by this process in an in-memory set. Acquiring inserts a row for the
 * key; if a row already exists but its heartbeat is older than the orphan threshold, that row is
 * claimed instead. A timer refreshes the heartbeat of every held key, which keeps live rows from
 * looking orphaned. Each granted lock is a JobLock, and disposing it removes the key from the set
 * and deletes the row. Shutdown stops the timer and releases anything still held.
 */
using Meldanix.PlatterManagement.DataObjects;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.PlatterManagement.Core.Locking
{
    internal class JobLockManager : IJobLockManager
    {
        /// <summary>
        /// With a 30 s heartbeat and a 10 min threshold, a holder must miss about 20 heartbeats in
        /// a row before its row is treated as orphaned.
        /// </summary>
        private const int HeartbeatIntervalMs = 30 * 1000; // 30 sec heartbeat
        private const int OrphanThresholdMs = 10 * 60 * 1000; // 10 min

        private IJobLockManagerDataAccessFactory _dataAccessFactory;
        /// <summary>
        /// Keys held by this process; guarded by locking on the set itself, and read by the
        /// heartbeat timer.
        /// </summary>
        private HashSet<JobLockKey> _currentLocks;
        /// <summary>
        /// Set to null on shutdown; TryAcquireLock uses this to refuse new locks.
        /// </summary>
        private IDisposable _heartbeatTimer;
        private Logging.IErrorViewerWriter _errorViewerWriter;

        internal JobLockManager(IJobLockManagerDataAccessFactory dataAccessFactory,
                                ITimerFactory timerFactory,
                                Logging.IErrorViewerWriter errorViewerWriter)
        {
            _dataAccessFactory = dataAccessFactory;
            _errorViewerWriter = errorViewerWriter;
            _currentLocks = new HashSet<JobLockKey>();
            // The first heartbeat fires 30 s after construction and then every 30 s.
            _heartbeatTimer = timerFactory.CreateTimer(HeartbeatTimerCallback, null, HeartbeatIntervalMs, HeartbeatIntervalMs);
        }

        public void ShutdownAndReleaseAll()
        {
            // The timer is disposed and nulled first, so TryAcquireLock calls from here on return
            // null.
            _heartbeatTimer.Dispose();
            _heartbeatTimer = null;
            lock (_currentLocks)
            {
                // Any key still in the set here was never disposed; each one is logged as an error
                // and its row deleted.
                foreach (var l in _currentLocks)
                {
                    LogError($"Error: Found unreleased pmjoblock {l} during shutdown");
                    DatabaseUnlock(l);
                }

                _currentLocks.Clear();
            }
        }

        public JobLock TryAcquireLock(IPMSessionContext context, JobLockKey lockKey)
        {
            // Null is returned, not an exception, after shutdown, when this process already holds
            // the key, or when the database refuses the lock.
            if (_heartbeatTimer == null)
            {
                return null;
            }
            
            lock (_currentLocks)
            {
                if (_currentLocks.Contains(lockKey))
                {
                    return null;
                }
            }

            // The database row decides ownership; the key is added to the set only after the row
            // is held.
            if (TryDatabaseLock(context, lockKey, out PMJobLock orphanedLock))
            {
                lock (_currentLocks)
                {
                    _currentLocks.Add(lockKey);
                }

                // OrphanedLock on the result is non-null only when the row was claimed from an
                // orphan.
                return new JobLock(this, lockKey, orphanedLock);
            }

            return null;
        }

        public void ReleaseLock(JobLock jobLock)
        {
            lock (_currentLocks)
            {
                _currentLocks.Remove(jobLock.LockID);
            }

            DatabaseUnlock(jobLock.LockID);
        }

        /// <summary>
        /// Tries a plain insert first. If that fails and no row is found, one more insert is tried.
        /// If a row exists whose heartbeat is older than OrphanThresholdMs, measured by data-source
        /// UTC time, the row is claimed. For example, a heartbeat 601 s old exceeds 600000 ms and
        /// is claimed, while one 599 s old is not. existingLock holds whatever row was read, even
        /// when false is returned.
        /// </summary>
        private bool TryDatabaseLock(IPMSessionContext context, JobLockKey lockKey, out PMJobLock existingLock)
        {
            existingLock = null;
            var da = _dataAccessFactory.CreateDataAccess();

            if (da.InsertJobLock(context.WorkstationID, context.User.ID, context.SessionID, lockKey))
            {
                // Success
                return true;
            }

            existingLock = da.GetJobLock(lockKey);
            if (existingLock == null)
            {
                // Maybe the job just released it, but looks like we were unable to acquire it
                return da.InsertJobLock(context.WorkstationID, context.User.ID, context.SessionID, lockKey);
            }

            // Look for orphaned rows.
            if ((context.GetUTCDataSourceTime() - existingLock.LastHeartbeat).TotalMilliseconds > OrphanThresholdMs)
            {
                if (da.ClaimOrphanedJobLock(context.WorkstationID, context.User.ID, context.SessionID, existingLock))
                {
                    // Success - orphaned lock was claimed!
                    return true;
                }
            }

            return false;
        }

        private void DatabaseUnlock(JobLockKey lockKey)
        {
            // A false result means no row was deleted; it is logged, not thrown.
            if (!_dataAccessFactory.CreateDataAccess().DeleteJobLock(lockKey))
            {
                LogError($"Error: pmjoblock row already released for {lockKey}");
            }
        }

        // This is timer callback, NO EXCEPTIONS!
        private void HeartbeatTimerCallback(object state)
        {
            // Keys are copied under the lock and the database updates run outside it, so acquiring
            // and releasing locks are not held up by database calls.
            JobLockKey[] currentLocks = null;
            lock (_currentLocks)
            {
                currentLocks = _currentLocks.ToArray();
            }

            var da = _dataAccessFactory.CreateDataAccess();

            foreach (JobLockKey lockId in currentLocks)
            {
                da.HeartbeatUpdateJobLock(lockId);
            }
        }

        private void LogError(string message)
        {
            // No context in the dll upper, just use the simplest logging method.
            _errorViewerWriter.Write(0, message, 0);
        }
    }

    /// <summary>
    /// Handle returned to callers; disposing it releases the key through the manager that issued
    /// it.
    /// </summary>
    internal class JobLock : IDisposable
    {
        public JobLockKey LockID { get; private set; }
        public PMJobLock OrphanedLock { get; private set; }
        private IJobLockManager _lockMgr;

        public JobLock(IJobLockManager lockMgr, JobLockKey lockID, PMJobLock orphanedLock = null)
        {
            this._lockMgr = lockMgr;
            this.LockID = lockID;
            this.OrphanedLock = orphanedLock;
        }

        public void Dispose()
        {
            if (LockID != null)
            {
                _lockMgr.ReleaseLock(this);
                // Cleared after releasing, so a second Dispose does nothing.
                LockID = null;
            }
        }
    }
}

/*
 * Wraps the lock manager to check life cycles out and in for a session, and records each
 * successful check-out and each check-in as an audit entry. Every call builds a new LockManager
 * over the caller's session and a LifeCycleLock keyed by the life cycle id, so this singleton
 * holds no lock state of its own. The only field is the data source cache, which is used to look
 * up the names of deleted life cycles.
 */
using System;

using Meldanix.Common.Core;
using Meldanix.Core;
using Meldanix.Unity;
using Meldanix.Workflow;
using Meldanix.Workflow.Core.Audit;
using Meldanix.Workflow.Internal;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;
using Microsoft.Extensions.DependencyInjection;
using ServiceProvider = Meldanix.Common.Core.ServiceProvider;

namespace Meldanix.Workflow.Core.Services
{
    [Shared.DependencyInjected(ServiceLifetime.Singleton, typeof(ILifeCycleService))]
    class LifeCycleService : ILifeCycleService
    {
        /// <summary>
        /// Lock key handed to the lock manager: the life cycle id becomes LockKeyID and the lock
        /// type is fixed to LifeCycle.
        /// </summary>
        public class LifeCycleLock : ILockable
        {
            public LifeCycleLock(long id)
            {
                Guard.DoNotVerify(id);
                LockKeyID = id;
            }
            public long LockKeyID { get; set; } = default;

            public LockType LockType => LockType.LifeCycle;

            /// <summary>
            /// Evaluated on each read, so it gives the local time of that read, not the time the
            /// lock was taken.
            /// </summary>
            public System.DateTime LockTime => System.DateTime.Now;
        }

        private readonly IDataSourceCache _dataSourceCache;
        public LifeCycleService()
        {
            // Resolved once from the static service provider when the singleton is built.
            _dataSourceCache = ServiceProvider.GetRequiredService<IDataSourceCache>();
        }

        public bool TryLock(ISession session, Int64 lifeCycleID, out LifeCycleLockStatus lockStatus)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentGreaterThanZero(lifeCycleID, nameof(lifeCycleID));

            UserInfo userInfo;
            LockManager lockManager = new LockManager((Meldanix.Core.Session)session);
            LockableItem lockItem;
            bool result = false;
            // A true result alone is not enough; the lock status checked below decides whether
            // this session now holds the lock.
            result = lockManager.TryLock(new LockableItem((Meldanix.Core.Session)session, new LifeCycleLock(lifeCycleID)), out lockItem);
            if (result)
            {
                // A fresh lock and one this session already held both count as success, and each
                // writes a check-out audit entry, so re-locking an owned life cycle logs again.
                if (lockItem.LockStatus == LockStatus.AlreadyOwnLock ||
                    lockItem.LockStatus == LockStatus.LockAcquired)
                {
                    userInfo = CachedUserInfoProvider.GetCachedUserInfo(session.DataSourceName).Find(lockItem.UserID);
                    lockStatus = new LifeCycleLockStatus(userInfo, lockItem.LockTime);
                    var entry = Meldanix.Core.Audit.AuditEntry.NewEntry<CheckedOutLifeCycleLogEntry>((Meldanix.Core.Session)session);
                    entry.LifeCycleID = lifeCycleID;
                    entry.Save();
                    return true;
                }
            }
            // When the lock is not acquired, lockStatus names the user recorded on the lock item
            // and gives its lock time, so the caller can report who holds it.
            userInfo = CachedUserInfoProvider.GetCachedUserInfo(session.DataSourceName).Find(lockItem.UserID);
            lockStatus = new LifeCycleLockStatus(userInfo, lockItem.LockTime);
            return false;
        }

        public void Unlock(ISession session, Int64 lifeCycleID)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentGreaterThanZero(lifeCycleID, nameof(lifeCycleID));

            LockManager lockManager = new LockManager((Meldanix.Core.Session)session);
            // The check-in audit entry is written after the unlock call returns, whatever lock
            // state the life cycle was in.
            lockManager.Unlock(new LockableItem((Meldanix.Core.Session)session, new LifeCycleLock(lifeCycleID)));
            var entry = Meldanix.Core.Audit.AuditEntry.NewEntry<CheckedInLifeCycleLogEntry>((Meldanix.Core.Session)session);
            entry.LifeCycleID = lifeCycleID;
            entry.Save();
        }

        public bool IsLockedByUser(ISession session, Int64 lifeCycleID)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentGreaterThanZero(lifeCycleID, nameof(lifeCycleID));

            LockManager lockManager = new LockManager((Meldanix.Core.Session)session);
            LockableItem lockItem;
            var result = lockManager.IsLocked(new LockableItem((Meldanix.Core.Session)session, new LifeCycleLock(lifeCycleID)), out lockItem);
            // True only when this same session's owner already holds the lock; a lock held by
            // someone else gives false.
            if (result && lockItem.LockStatus == LockStatus.AlreadyOwnLock) return true;
            else return false;
        }

        public bool IsLocked(ISession session, Int64 lifeCycleID)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentGreaterThanZero(lifeCycleID, nameof(lifeCycleID));

            LockManager lockManager = new LockManager((Meldanix.Core.Session)session);
            LockableItem lockItem;
            // The lock manager's answer is returned as is, so a lock held by any user counts.
            var result = lockManager.IsLocked(new LockableItem((Meldanix.Core.Session)session, new LifeCycleLock(lifeCycleID)), out lockItem);
            if (result)
            {
                return result;
            }
            return false;
        }

        public String GetNameForDeletedLifeCycle(String dataSourceName, Int64 lifeCycleID)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentGreaterThanZero(lifeCycleID, nameof(lifeCycleID));

            var deletedLifeCycles = _dataSourceCache.GetDeletedLifeCycles(dataSourceName);
            // A life cycle that is not in the deleted list gives an empty string rather than null.
            var deletedLifeCycle = deletedLifeCycles.Find(lifeCycleID);

            return deletedLifeCycle?.Name ?? String.Empty;
        }

    }
}

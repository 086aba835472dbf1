/*
 * Lets an entity item be locked through LockManager, building a new LockManager and LockableItem
 * from the session and the GetLockable object on every call, so no lock state is kept on the item
 * itself. TryLock tries to take the lock and fills LockInformation with the holder and lock time.
 * Unlock releases the lock, and the IsLocked overloads check the item's current lock status
 * against one or more LockStatus values.
 */
using Meldanix.Common.Core;
using Meldanix.Core;
using System;

namespace Meldanix.Entity
{
    /// <summary>
    /// Derived types must override GetLockable, because the base version throws.
    /// </summary>
    public class LockableEntityItem : EntityItem
    {
        protected virtual ILockable GetLockable()
        {
            throw new ApplicationException("The derived LockableEntityItem must specify an ILockable.");
        }

        internal bool TryLock(
          Meldanix.Core.Session session,
          out LockableEntityItem.LockInformation lockInfo)
        {
            LockableItem itemToCheck;
            // Succeeds only when this session holds an upgradable or exclusive lock. Either way
            // lockInfo reports the current holder and lock time.
            if (new LockManager(session).TryLock(new LockableItem(session, this.GetLockable()), out itemToCheck) && (itemToCheck.LockStatus == LockStatus.ThisSessionUpgradable || itemToCheck.LockStatus == LockStatus.ThisSessionExclusive))
            {
                lockInfo = new LockableEntityItem.LockInformation();
                lockInfo.UserWithLock = CachedUserInfoProvider.GetCachedUserInfo(session.DataSourceName).Find(itemToCheck.UserID);
                lockInfo.LockTime = itemToCheck.LockTime;
                return true;
            }
            lockInfo = new LockableEntityItem.LockInformation();
            lockInfo.UserWithLock = CachedUserInfoProvider.GetCachedUserInfo(session.DataSourceName).Find(itemToCheck.UserID);
            lockInfo.LockTime = itemToCheck.LockTime;
            return false;
        }

        internal void Unlock(Meldanix.Core.Session session)
        {
            // Unlock passes a new LockableItem built from GetLockable rather than anything kept
            // from TryLock, since this class stores nothing between calls.
            new LockManager(session).Unlock(new LockableItem(session, this.GetLockable()));
        }

        internal bool IsLocked(Meldanix.Core.Session session)
        {
            // Only an upgradable lock held by this session counts here, so an exclusive lock held
            // by this session gives false.
            return this.IsLocked(session, LockStatus.ThisSessionUpgradable);
        }

        internal bool IsLocked(Meldanix.Core.Session session, LockStatus status)
        {
            return this.IsLocked(session, new LockStatus[1]
            {
        status
            });
        }

        /// <summary>
        /// True if any of the given statuses matches. An empty array always gives false.
        /// </summary>
        internal bool IsLocked(Meldanix.Core.Session session, params LockStatus[] statuses)
        {
            LockableItem itemToCheck;
            // The statuses are compared only when LockManager reports the item locked; otherwise
            // the result is false whatever statuses were passed.
            if (new LockManager(session).IsLocked(new LockableItem(session, this.GetLockable()), out itemToCheck))
            {
                foreach (LockStatus statuse in statuses)
                {
                    if (itemToCheck.LockStatus == statuse)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Holds the user and time that TryLock reads from the checked item.
        /// </summary>
        internal class LockInformation
        {
            public UserInfo UserWithLock { get; set; }

            public DateTime LockTime { get; set; }
        }
    }
}

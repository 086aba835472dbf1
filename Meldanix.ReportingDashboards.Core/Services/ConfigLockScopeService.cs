/*
 * Acquires, checks and releases locks on configuration objects through the lock manager that
 * ReportingDashboardsProvider resolves for the session. TryLock first calls IsLockedByUser, and
 * returns at once if that reports the item's status as ItemLocked or ItemLockedByMe. Otherwise it
 * runs GuardVerifyCanLock, which throws on an unsupported lock type or missing rights, and then
 * asks the lock manager for the lock. Both paths fill a ConfigLockStatus with the lock holder, the
 * lock time and whether the lock counts as held. Every call builds a fresh lockable item from the
 * session ID, lock type and object ID, so the same triple always describes the same lock.
 */
using System;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.ReportServices;
using Meldanix.ReportingDashboards.Configuration;
using Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Common.Core.Enumerations;
using Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core;
using Meldanix.ReportingDashboards.Core.ServiceErrors;
using Meldanix.ReportingDashboards.Services;
using Meldanix.ReportingDashboards.Shared.CoreAbstractions;
using Meldanix.ReportingDashboards.Shared.Enumerations;

namespace Meldanix.ReportingDashboards.Core.Services;

public class ConfigLockScopeService : IConfigLockScopeService
{
    /// <summary>
    /// Bit tested in the per-item permission of users who lack the Admin product privilege.
    /// </summary>
    private const long WritePrivilegeMask = 256;

    public bool TryLock(ConfigLockScope configLockScope, ICoreAbsSession session, out ConfigLockStatus lockStatus)
    {
        // The status found here is passed back unchanged, and the privilege check and the new lock
        // attempt are skipped.
        if (IsLockedByUser(session, configLockScope.LockType, configLockScope.ID, out lockStatus))
        {
            return true;
        }

        // Throws InsufficientPrivilegeError before the lock manager is touched.
        GuardVerifyCanLock(session, configLockScope);

        var lockManager = ReportingDashboardsProvider.GetRequiredService<ICoreAbsLockManagerProvider>()
            .GetLockManager(session);
        var userInfoProvider = ReportingDashboardsProvider.GetRequiredService<ICoreAbsUserInfoProvider>();

        bool hasLock = false;
        if (lockManager.TryLock(
                GetCoreLockableItem(session, configLockScope.LockType, configLockScope.ID),
                out var coreLockableItem))
        {
            // hasLock stays false when the lock manager's TryLock returns false, or when the
            // returned status is neither of these two values.
            hasLock = coreLockableItem.LockStatus is CoreAbsLockStatus.ItemLocked or CoreAbsLockStatus.ItemLockedByMe;
        }

        // If the lock manager gave back no item, the status names the session's own user and uses
        // BelviZaEmptyTime as the lock time.
        lockStatus = new ConfigLockStatus
        {
            UserWithLock = userInfoProvider.FromID(session, coreLockableItem?.UserID ?? session.User.ID),
            LockTime = coreLockableItem?.LockTime ?? BelviZaEmptyTime.Value,
            LockObtained = hasLock
        };

        return hasLock;
    }

    public void UnlockObject(ConfigLockScope configLockScope, ICoreAbsSession session)
    {
        // No privilege or ownership check is made here; the rebuilt item carries the same session,
        // type and ID key that TryLock used.
        var lockableItem = GetCoreLockableItem(session, configLockScope.LockType, configLockScope.ID);

        ReportingDashboardsProvider.GetRequiredService<ICoreAbsLockManagerProvider>()
            .GetLockManager(session)
            .Unlock(lockableItem);
    }

    public bool IsLockedByUser(ICoreAbsSession session, LockType lockType, long objectID, out ConfigLockStatus lockStatus)
    {
        var lockManager = ReportingDashboardsProvider.GetRequiredService<ICoreAbsLockManagerProvider>()
            .GetLockManager(session);
        ICoreAbsLockableItem? lockable;
        var isUserLocked = false;

        var coreLockableItem = GetCoreLockableItem(session, lockType, objectID);
        if (lockManager.IsLocked(coreLockableItem, out lockable))
        {
            isUserLocked = lockable.LockStatus is CoreAbsLockStatus.ItemLocked or CoreAbsLockStatus.ItemLockedByMe;
        }

        // The holder and time are reported whenever the lock manager supplies an item, even when
        // IsLocked returned false; LockObtained then stays false.
        if (lockable is not null)
        {
            lockStatus = new ConfigLockStatus { UserWithLock = GetUserInfo(session, lockable.UserID), LockTime = lockable.LockTime, LockObtained = isUserLocked };
        }
        else
        {
            lockStatus = new ConfigLockStatus { UserWithLock = GetUserInfo(session, session.User.ID), LockTime = BelviZaEmptyTime.Value, LockObtained = false };
        }

        return isUserLocked;
    }

    /// <summary>
    /// Permission comes from the type-specific access guard. With the 256 mask, permission 0x1FF
    /// gives 0x1FF &amp; 256 = 256 and passes, while 255 gives 0 and throws; a null permission also
    /// throws.
    /// </summary>
    private static void GuardVerifyCanLock(ICoreAbsSession session,  ConfigLockScope configLockScope)
    {
        var productAccessService = ReportingDashboardsProvider.GetRequiredService<IProductAccessService>();
        var coreAbsStrings = ReportingDashboardsProvider.GetRequiredService<ICoreAbsStrings>();

        long licensingMask;
        ConfigLockType configLockType;
        long? permission;

        switch (configLockScope.LockType)
        {
            case LockType.Category:
                var categoryService = ReportingDashboardsProvider.GetRequiredService<ICategoryService>();
                categoryService.GuardVerifyUserCanAccess(session, configLockScope.ID, out permission);
                licensingMask = WritePrivilegeMask;
                configLockType = ConfigLockType.Category;
                break;
            case LockType.Layout:
                var layoutPropertyService = ReportingDashboardsProvider.GetRequiredService<IDataProviderService>();
                layoutPropertyService.GuardVerifyUserCanAccess(session, configLockScope.ID, out permission);
                licensingMask = WritePrivilegeMask;
                configLockType = ConfigLockType.Layout;
                break;
            // This runs before the Admin check, so no user can lock any other lock type.
            default:
                throw new InsufficientPrivilegeError(coreAbsStrings, ConfigLockType.None, configLockScope.ID);
        }

        // The access guard above has already run, so admins still go through it before this
        // bypass.
        if (FlagUtility.IsFlagSet(productAccessService.GetProductPrivilege(session), ProductPrivilegeFlags.Admin))
        {
            return;
        }

        // Make sure the user has admin privileges or correct categorized privileges per item in a category.
        if (!(permission.HasValue && (permission.Value & licensingMask) == licensingMask))
        {
            throw new InsufficientPrivilegeError(coreAbsStrings, configLockType, configLockScope.ID);
        }
    }

    private static ICoreAbsLockableItem GetCoreLockableItem(ICoreAbsSession session, LockType lockType, long objectID)
    {
        return new CoreAbsLockableItem(sessionID: session.SessionID, lockType, id: objectID);
    }

    private static ICoreAbsUserInfo GetUserInfo(ICoreAbsSession session, long userID)
    {
        var coreAbsUserInfoProvider = ReportingDashboardsProvider.GetRequiredService<ICoreAbsUserInfoProvider>();
        return coreAbsUserInfoProvider.FromID(session, userID);
    }

    /// <summary>
    ///  Lockable item handed to the lock manager for a configuration object.
    /// </summary>
    private class CoreAbsLockableItem : ICoreAbsLockableItem
    {
        /// <summary>
        /// KeyID mirrors ID and LockTime is set when the item is built; UserID, LockStatus,
        /// ProductType and WorkstationID keep their defaults.
        /// </summary>
        public CoreAbsLockableItem(long sessionID, LockType lockType, long id)
        {
            SessionID = sessionID;
            LockType = lockType;
            ID = id;
            KeyID = id;
            LockTime = DateTime.Now;
        }

        public long ProductType { get; private set; }
        public long SessionID { get; set; }
        public long WorkstationID { get; private set; }
        public long KeyID { get; private set; }
        public LockType LockType { get; set; }
        public CoreAbsLockStatus LockStatus { get; set; }
        public long UserID { get; private set; }
        public DateTime LockTime { get; set; }
        public long ID { get; private set; }
    }
}

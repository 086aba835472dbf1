namespace Meldanix.ReportingDashboards.Services
{
    using Configuration;
    using Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core;

    /// <summary>
    /// Controls changeing the lock on the configuration of a data provider to prevent other users
    /// from modifying the config while the current client is modyfing it.
    /// </summary>
    public interface IConfigLockScopeService
    {
        /// <summary>
        /// Tries to the lock the current configuration.
        /// </summary>
        /// <param name="configLockScope">The lock to be locked for the data provider and client IP.</param>
        /// <param name="session">The session.</param>
        /// <param name="lockStatus">Information about the current lock status to be displayed in the user interface..</param>
        /// <returns>True if the configuration is not locked or if is locked then the user holding the lock belongs to a different
        /// client IP.</returns>
        bool TryLock(ConfigLockScope configLockScope, ICoreAbsSession session, out ConfigLockStatus lockStatus);

        /// <summary>
        /// Unlocks the the configuration.
        /// </summary>
        /// <param name="configLockScope">The lock that is to be unlocked.</param>
        /// <param name="session">The session.</param>
        void UnlockObject(ConfigLockScope configLockScope, ICoreAbsSession session);

        /// <summary>
        /// Determines whether the specified lock type is locked by the given IP and user.
        /// </summary>
        /// <param name="session">The current session.</param>
        /// <param name="lockType">The lock type.</param>
        /// <param name="objectID">The object ID.</param>
        /// <param name="lockStatus">The lock status.</param>
        /// <returns><c>True</c> if the specified lock type is locked; otherwise, <c>False.</c></returns>
        bool IsLockedByUser(ICoreAbsSession session, Common.Core.LockType lockType, long objectID, out ConfigLockStatus lockStatus);
    }
}

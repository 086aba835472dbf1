using System;



namespace Meldanix.PlatterManagement.Dependencies
{
    /// <summary>
    /// Handles a Diskgroup's lock (preventing it from being used while "Locked")
    /// </summary>
    public interface IDiskGroupLock
    {
        /// <summary>
        /// Locks the Diskgroup, Locks the DiskGroup until the returned IDisposable is disposed
        /// </summary>
        /// <param name="diskGroupNum">diskGroup to lock</param>
        /// <returns></returns>
        IDisposable LockDiskGroup(long diskGroupNum);

        /// <summary>
        /// Returns if this session has a lock on the diskgroup
        /// </summary>
        /// <param name="diskGroupNum">The ID of the DiskGroup to check</param>
        /// <returns></returns>
        bool HasLockInSession(long diskGroupNum);
    }
}

using Meldanix.Configuration.Repository.Items.Interfaces;
using System;

namespace Meldanix.Configuration.Repository
{
    /// <summary>
    /// The status of an item lock.
    /// </summary>
    public class LockStatus
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public LockStatus(ILockable lockItem)
        {
            LockItem = lockItem;
            // Only code inside this assembly can set these values, so callers see a status they
            // cannot change.
            LockAcquired = false;
            LockedByUser = String.Empty;
            LockedTime = DateTime.MinValue;
        }

        /// <summary>
        /// The lock item this status refers to.
        /// </summary>
        public ILockable LockItem
        { get; private set; }

        /// <summary>
        /// Whether or not the lock was acquired.
        /// </summary>
        public Boolean LockAcquired
        { get; internal set; }

        /// <summary>
        /// The user that locked the item.
        /// </summary>
        public String LockedByUser
        { get; internal set; }

        /// <summary>
        /// When the item was locked.
        /// </summary>
        public DateTime LockedTime
        { get; internal set; }
    }
}

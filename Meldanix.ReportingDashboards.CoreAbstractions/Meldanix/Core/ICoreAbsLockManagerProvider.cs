using Meldanix.Common.Core;

namespace Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core
{
    /// <summary>
    /// Interface used to grab the lock manager object
    /// </summary>
    public interface ICoreAbsLockManagerProvider
    {
        /// <summary>
        /// Gets an <see cref="ICoreAbsLockManager" /> object used to handle different lock types and methods.
        /// </summary>
        /// <param name="session">The current session.</param>
        /// <returns>A lock manager object for locking lockable items</returns>
        ICoreAbsLockManager GetLockManager(ISession session);

        /// <summary>
        /// A factory method for creating an <see cref="ICoreAbsGenericLockKey"/> object.
        /// </summary>
        /// <param name="keyValue">Value of new <see cref="ICoreAbsGenericLockKey"/>.</param>
        /// <param name="keyType">The type of key.</param>
        /// <returns>An <see cref="ICoreAbsGenericLockKey"/> object.</returns>
        ICoreAbsGenericLockKey GetGenericLockKey(long keyValue, LockType keyType);
    }
}

using System;

namespace Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core
{
    /// <summary>Represents a lockable object</summary>
    public interface ICoreAbsLockable
    {
        /// <summary>Gets a long reference of the the lockable's key ID</summary>
        long LockKeyID { get; }

        /// <summary>
        /// Gets the type of lock that this lockable key represents
        /// </summary>
        global::Meldanix.Common.Core.LockType LockType { get; }

        /// <summary>
        /// Gets the time associated with the lockable key property
        /// </summary>
        /// <remarks>
        /// DateTimes are NOT stored with their kind set so all datetimes
        /// will be interpreted as Unspecified even when set to UTC.
        /// </remarks>
        DateTime LockTime { get; }
    }
}

using System;

namespace Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core
{
    /// <summary>Represents a key against which lock information can be stored</summary>
    public interface ICoreAbsGenericLockKey : ICoreAbsLockable
    {
        /// <summary>Gets the key ID of the lock key</summary>
        new long LockKeyID { get; }

        /// <summary>Gets the type of lock that this key represents</summary>
        new global::Meldanix.Common.Core.LockType LockType { get; }

        /// <summary>Gets the time associated with the lock key</summary>
        new DateTime LockTime { get; }
    }
}

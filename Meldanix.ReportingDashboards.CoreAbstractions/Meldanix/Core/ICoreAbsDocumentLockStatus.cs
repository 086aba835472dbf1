/*
 * Result of a document lock attempt: the lock status plus the user who holds the lock.
 */
using Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Common.Core.Enumerations;


namespace Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core
{
    internal interface ICoreAbsDocumentLockStatus
    {
        CoreAbsDocumentLock Status { get; }
        ICoreAbsUserInfo UserWithLock { get; }
    }
}

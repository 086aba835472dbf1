namespace Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Common.Core.Enumerations
{
    /// <summary>
    /// Specifies the status of a document lock that is being obtained by a user's session.
    /// This is separate from CoreAbsLockStatus so that unknown CoreAbsLockTypes
    /// can be represented separately from CoreAbsLockStatus.LockFailed.
    /// </summary>
    internal enum CoreAbsDocumentLock : long
    {
        /// <summary>
        /// Zero means the lock was obtained; every later value names the kind of lock that blocked
        /// it.
        /// </summary>
        DocumentLockObtained,
        DocLockLock,
        DocCheckoutLock,
        /// <summary>
        /// Kept separate from DocCheckoutLock so a checkout held by the caller's own session can be
        /// told apart.
        /// </summary>
        DocCheckoutLockSameSession,
        PersistentLock,
        ProcessLock,
    }
}

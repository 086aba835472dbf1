namespace Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Common.Core.Enumerations
{
    /// <summary>
    /// Specifies the status of a lock and who has it.
    /// </summary>
    public enum CoreAbsLockStatus : long
    {
      /// <summary>
      /// Values are implicit and ordered, so appending keeps stored values stable and reordering
      /// does not.
      /// </summary>
      NoLockInPlace,
      LockedBySameUserDifferentSession,
      LockedBySameUserSameSession,
      LockedByDifferentUser,
      LockObtained,
      /// <summary>
      /// LockFailed is a separate result from the LockedBy values that name who holds the lock.
      /// </summary>
      LockFailed,
      LockReleased,
      LockReacquired,
      /// <summary>
      /// The names the lock callers give the two outcomes of a lock attempt that leave the item
      /// locked for them: obtained now, or already held by this session.
      /// </summary>
      ItemLocked = LockObtained,
      ItemLockedByMe = LockedBySameUserSameSession,
      Locked = LockObtained,
      LockedByCurrentSession = LockedBySameUserSameSession,
      Ok = LockObtained,
      SelfLocked = LockedBySameUserSameSession,
    }
}

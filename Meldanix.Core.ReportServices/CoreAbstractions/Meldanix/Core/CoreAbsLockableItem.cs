/*
 * Carries a snapshot of a core LockableItem's fields for reporting code and converts its lock
 * status to the reporting enum. It can be built from an existing core item, or from a session and
 * a lockable; in the second case a new core LockableItem is created first and then copied.
 * SessionID, LockType, LockStatus and LockTime can be changed afterwards, while the other fields
 * keep the values copied at construction.
 */
using System;
using Meldanix.Common.Core;
using Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Common.Core.Enumerations;
using Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core;
using CoreLockStatus = Meldanix.Common.Core.LockStatus;

namespace Meldanix.Core.ReportServices.CoreAbstractions.Meldanix.Core
{
	public class CoreAbsLockableItem : ICoreAbsLockableItem
	{
		public long ProductType { get; private set; }
		public long SessionID { get; set; }
		public long WorkstationID { get; private set; }
		public long KeyID { get; private set; }
		public LockType LockType { get; set; }
		public CoreAbsLockStatus LockStatus { get; set; }
		public long UserID { get; private set; }
		public DateTime LockTime { set; get; }
		public long ID { get; private set; }

		/// <summary>
		/// The session is converted to a core Session, and the lockable's key ID, type and time go
		/// through LockableAdapter before the core item is built and copied.
		/// </summary>
		public CoreAbsLockableItem(ISession session, ICoreAbsLockable lockable) : this (new LockableItem(CoreAbsSession.SafelyCastToSession(session), new LockableAdapter(lockable))) { }

		public CoreAbsLockableItem(LockableItem item)
		{
			ProductType = item.ProductType;
			SessionID = item.SessionID;
			WorkstationID = item.WorkstationID;
			KeyID = item.KeyID;
			LockType = item.LockType;
			LockStatus = ToCoreAbsLockStatus(item.LockStatus);
			UserID = item.UserID;
			LockTime = item.LockTime;
			ID = item.ID;
		}

		/// <summary>
		/// The reporting side's status for the core lock manager's: obtained (or re-acquired), held by
		/// this session, held by this user in another session, held by someone else, released, or
		/// failed.
		/// </summary>
		private static CoreAbsLockStatus ToCoreAbsLockStatus(CoreLockStatus status)
		{
			switch (status)
			{
				case CoreLockStatus.LockSuccess:
				case CoreLockStatus.ReAcquireSuccess:
					return CoreAbsLockStatus.LockObtained;
				case CoreLockStatus.LockedBySameUserSameSession:
					return CoreAbsLockStatus.LockedBySameUserSameSession;
				case CoreLockStatus.LockedBySameUserOtherSession:
					return CoreAbsLockStatus.LockedBySameUserDifferentSession;
				case CoreLockStatus.LockedByOther:
				case CoreLockStatus.Locked:
					return CoreAbsLockStatus.LockedByDifferentUser;
				case CoreLockStatus.Unlocked:
					return CoreAbsLockStatus.LockReleased;
				// All three core statuses that mean no lock is held (NoLock, NotLocked and Empty)
				// become NoLockInPlace, so the difference between them is lost.
				case CoreLockStatus.NoLock:
				case CoreLockStatus.NotLocked:
				case CoreLockStatus.Empty:
					return CoreAbsLockStatus.NoLockInPlace;
				// Any core status not listed above maps to LockFailed.
				default:
					return CoreAbsLockStatus.LockFailed;
			}
		}
	}
}

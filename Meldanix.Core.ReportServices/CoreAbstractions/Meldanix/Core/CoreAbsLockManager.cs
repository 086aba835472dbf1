/*
 * Lets reporting code lock items through the core LockManager for a single session. The
 * constructor converts the abstract session to a core Session and creates one LockManager that
 * every call shares. Each call rebuilds a core LockableItem from the caller's item through
 * LockableAdapter, which carries over only the key ID, lock type and lock time. Where the core
 * manager reports the current lock holder, it is turned back into a CoreAbsLockableItem, or left
 * null when there is none.
 */
using System;
using Meldanix.Common.Core;
using Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core;

namespace Meldanix.Core.ReportServices.CoreAbstractions.Meldanix.Core
{
	public class CoreAbsLockManager : ICoreAbsLockManager
	{
		private readonly Session _session;
		private readonly LockManager _lm;

		public CoreAbsLockManager(ISession session)
		{
			// Every LockableItem built below uses this same session and lock manager.
			_session = CoreAbsSession.SafelyCastToSession(session);
			_lm = new LockManager(_session);
		}

		public bool TryObtainLock(ICoreAbsLockableItem requestedLock, out IDisposable disposable)
		{
			var lockable = new LockableItem(_session, new LockableAdapter(requestedLock));
			return _lm.TryObtainLock(lockable, out disposable);
		}

		public bool IsLocked(ICoreAbsLockableItem item, out ICoreAbsLockableItem currentLock)
		{
			LockableItem lockable = new LockableItem(_session, new LockableAdapter(item));
			var isLocked = _lm.IsLocked(lockable, out LockableItem current);

			// A null holder from the core manager stays null instead of being wrapped.
			currentLock = current is null ? null : new CoreAbsLockableItem(current);
			return isLocked;
		}

		public void Lock(ICoreAbsLockableItem requestedLock)
		{
			var lockable = new LockableItem(_session, new LockableAdapter(requestedLock));
			_lm.Lock(lockable);
		}

		public bool TryForceUnlock(ICoreAbsLockableItem lockItem, long itemID)
		{
			var lockable = new LockableItem(_session, new LockableAdapter(lockItem));
			return _lm.TryForceUnlock(lockable, itemID);
		}

		public bool TryLock(ICoreAbsLockableItem lockItem, out ICoreAbsLockableItem currentLock)
		{
			var lockable = new LockableItem(_session, new LockableAdapter(lockItem));
			var isLocked = _lm.TryLock(lockable, out LockableItem current);

			currentLock = current is null ? null : new CoreAbsLockableItem(current);
			return isLocked;

		}

		/// <summary>
		/// Works like the two-argument TryLock, but also passes reacquireLock through to the core
		/// manager.
		/// </summary>
		public bool TryLock(ICoreAbsLockableItem requestedLock, bool reacquireLock, out ICoreAbsLockableItem currentLock)
		{
			var lockable = new LockableItem(_session, new LockableAdapter(requestedLock));
			var isLocked = _lm.TryLock(lockable, reacquireLock, out LockableItem current);

			currentLock = current is null ? null : new CoreAbsLockableItem(current);
			return isLocked;
		}

		public bool TryUnlock(ICoreAbsLockableItem lockItem)
		{
			var lockable = new LockableItem(_session, new LockableAdapter(lockItem));
			return _lm.TryUnlock(lockable);
		}

		public void Unlock(ICoreAbsLockableItem lockItem)
		{
			var lockable = new LockableItem(_session, new LockableAdapter(lockItem));
			_lm.Unlock(lockable);
		}
	}

	/// <summary>
	/// Presents a reporting lock item or lock key as the core ILockable. It copies the key ID, lock
	/// type and lock time when constructed, so later changes to the source object are not seen.
	/// </summary>
	class LockableAdapter : ILockable
	{
		public LockableAdapter(ICoreAbsLockableItem item)
		{
			LockKeyID = item.KeyID;
			LockType = item.LockType;
			LockTime = item.LockTime;
		}

		public LockableAdapter(ICoreAbsLockable item)
		{
			LockKeyID = item.LockKeyID;
			LockType = item.LockType;
			LockTime = item.LockTime;
		}

		public long LockKeyID { get; private set; }
		public LockType LockType { get; private set; }
		public DateTime LockTime { get; private set; }
	}
}

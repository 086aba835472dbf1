using static Meldanix.WorkView.Core.Mobile.MobileApp;
using CommonLockStatus = Meldanix.Common.Core.LockStatus;

namespace Meldanix.Core.Configuration.Repository.WorkView
{
	/// <summary>
	/// Helper class for locking operations for Mobile Apps.
	/// </summary>
	public static class MobileAppLockingHelper
	{
		/// <summary>
		/// Determines whether the mobile app is locked by user with the given id.
		/// Currently used to check if mobile app is locked by user from another system.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="mobileAppID">The mobile app identifier.</param>
		/// <returns>
		///   <c>true</c> if mobile app is locked; otherwise, <c>false</c>.
		/// </returns>
		public static bool IsLockedByUser(Session session, long mobileAppID)
		{
			if (new LockManager(session).IsLocked(
				    new LockableItem(session, new MobileAppLock(mobileAppID)),
				    out LockableItem lockable))
			{
				return lockable.LockStatus == CommonLockStatus.Lock;
			}

			return false;
		}

		/// <summary>
		/// Attempts to lock the specified mobile app.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="mobileAppID">The mobile app identifier.</param>
		/// <param name="lockStatus">The LockStatus object.</param>
		/// <returns><c>true</c> upon a successful lock of the mobile app, otherwise <c>false</c>.</returns>
		public static bool TryLock(Session session, long mobileAppID, out LockStatus lockStatus)
		{
			if (new LockManager(session).TryLock(new LockableItem(session, new MobileAppLock(mobileAppID)), out LockableItem lockable))
			{
				if (lockable.LockStatus == CommonLockStatus.WeakLock || lockable.LockStatus == CommonLockStatus.Lock)
				{
					lockStatus = new LockStatus
					{
						UserWithLock = CachedUserInfoProvider.GetCachedUserInfo(session.DataSourceName).Find(lockable.UserID),
						LockTime = lockable.LockTime
					};

					return true;
				}
			}

			lockStatus = new LockStatus
			{
				UserWithLock = CachedUserInfoProvider.GetCachedUserInfo(session.DataSourceName).Find(lockable.UserID),
				LockTime = lockable.LockTime
			};

			return false;
		}

		/// <summary>
		/// Unlocks the mobile app.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="mobileAppID">The mobile app identifier.</param>
		public static void Unlock(Session session, long mobileAppID)
		{
			new LockManager(session).Unlock(new LockableItem(session, new MobileAppLock(mobileAppID)));
		}
	}
}

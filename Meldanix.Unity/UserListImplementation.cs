/*
 * Exposes all users as a list that is refetched from the administration service on every read.
 * Count, the indexer, CopyTo, Contains and enumeration each call getUsers, which also stores the
 * result in the per-user cache. The LASTUPDATETIME timestamp, shared with GlobalUserListMap,
 * triggers ResetCache once it is more than 15 minutes old. Find always queries the service and
 * caches the user it gets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Meldanix.Unity.Extensions;
using Meldanix.Unity.Services;

namespace Meldanix.Unity
{
	internal class UserListImplementation : UserList, IEnumerable
	{
		internal override bool Remove(User user)
		{
			// When the timestamp is stale, the whole user cache is reset and true is returned
			// without removing this user individually.
			if (ClearCache)
			{
				ResetCache();
				return true;
			}
			else
			{
				return this.Application.RemoveItem(user);
			}
		}

		public UserListImplementation(Application application) : base(application)
		{
			// DateTime.MinValue makes the first ClearCache check true.
			if (!this.Application.PrivateSessionCache.TryGetItem(LASTUPDATETIME, out var updateTime))
			{
				this.Application.PrivateSessionCache[LASTUPDATETIME] = DateTime.MinValue;
			}
		}

		internal const string LASTUPDATETIME = "lastupdatetime";
		internal bool ClearCache
		{
			get
			{
				if (this.Application.PrivateSessionCache.TryGetItem(LASTUPDATETIME, out var updateTime))
				{
					var lastUpdateTime = Convert.ToDateTime(updateTime);
					return (DateTime.UtcNow.Subtract(lastUpdateTime).TotalMinutes > 15);
				}
				return false;
			}
		}

		internal void ResetCache()
		{
			this.Application.ClearCachedList<User>();
			this.Application.RemoveListFromStaticCache<User>();
			// Stamping the current time keeps ClearCache false for the next 15 minutes.
			this.Application.PrivateSessionCache[LASTUPDATETIME] = DateTime.UtcNow;
		}
		#region IndexedList Overrides

		public override int Count
		{
			get
			{
				// Each read fetches the whole list, so every Count or indexer access costs one
				// service call.
				User[] tmpUsers = getUsers().ToArray();
				return tmpUsers.Length;
			}
		}

		public override void CopyTo(User[] array, int arrayIndex)
		{
			if (array == null)
			{
				throw new ArgumentNullException("array");
			}
			if (arrayIndex < 0)
			{
				throw new ArgumentOutOfRangeException("arrayIndex");
			}
			if (arrayIndex > array.Length)
			{
				throw new ArgumentException("arrayIndex");
			}
			User[] tmpUsers = getUsers().ToArray();
			tmpUsers.CopyTo(array, arrayIndex);
		}

		public override bool Contains(User item)
		{
			if (item == null)
			{
				return false;
			}
			User foundUser = default;
			// The cache is trusted only while it is fresh; a stale timestamp forces the full fetch
			// below.
			if (!ClearCache && this.Application.TryGetUserItem(item.ID, out foundUser))
			{
				return EqualityComparer<User>.Default.Equals(item, foundUser);
			}
			User[] tmpUsers = getUsers().ToArray();
			return tmpUsers.Contains(item);
		}

		public override User this[int index]
		{
			get
			{
				User[] tmpUsers = getUsers().ToArray();
				return tmpUsers[index];
			}
		}

		public override User Find(long id)
		{
			if (id <= 0)
			{
				return null;
			}
			if (ClearCache)
			{
				ResetCache();
			}
			// No cache lookup precedes this call; the reset above only clears stale entries before
			// the new user is cached.
			User foundUser = Application.CoreContext.AdministrationServiceAccess.GetUser(id, null);
			this.Application.AddItemToCache(foundUser);
			return foundUser;
		}

		public override User Find(string name)
		{
			if (string.IsNullOrEmpty(name))
			{
				return null;
			}
			if (ClearCache)
			{
				ResetCache();
			}
			User foundUser = Application.CoreContext.AdministrationServiceAccess.GetUser(-1, name);
			this.Application.AddItemToCache(foundUser);
			return foundUser;
		}

		public override IEnumerator<User> GetEnumerator()
		{
			return getUsers().GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
		#endregion

		#region Helper Methods
		private IList<User> getUsers()
		{
			IList<User> userArray = Application.CoreContext.AdministrationServiceAccess.GetUsers();

			// An empty result skips the reset and leaves the timestamp unchanged. The reset runs
			// before AddUserListToCache, so the fresh list is stored after the clear.
			if (userArray.Count > 0 && ClearCache)
			{
				ResetCache();
			}

			this.Application.AddUserListToCache(userArray);

			return userArray;
		}
		#endregion
	}
}

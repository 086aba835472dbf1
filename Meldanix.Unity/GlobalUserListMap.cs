/*
 * Resolves users by ID or name from the application's global item cache and falls back to the core
 * service, caching the service result with its deleted flag. A timestamp under LASTUPDATETIME in
 * the private session cache marks the last reset. Once that timestamp is more than 15 minutes old,
 * the next Find clears the cached user lists and queries the service.
 */
using System;

using Meldanix.Unity.Extensions;
using Meldanix.Unity.Services;

namespace Meldanix.Unity
{
	internal class GlobalUserListMap
	{
		public GlobalUserListMap(Application application)
		{
			this.Application = application;
			// Seeding DateTime.MinValue makes ClearCache true on the first check, so the first
			// Find resets the cache.
			if (!this.Application.PrivateSessionCache.TryGetItem(LASTUPDATETIME, out var updateTime))
			{
				this.Application.PrivateSessionCache[LASTUPDATETIME] = DateTime.MinValue;
			}
		}
		
		internal bool ClearCache
		{
			get
			{
				if (this.Application.PrivateSessionCache.TryGetItem(LASTUPDATETIME, out var updateTime))
				{
					var lastUpdateTime = Convert.ToDateTime(updateTime);
					// Strictly greater: with a stamp of 10:00, this is false at 10:15 and true at
					// 10:16.
					return (DateTime.UtcNow.Subtract(lastUpdateTime).TotalMinutes > 15);
				}
				return false;
			}
		}

		public User Find(long id)
		{
			return Find(id, false);
		}

		internal User Find(long id, bool allowDeleted)
		{
			if (id <= 0)
			{
				return null;
			}

			User foundUser;
			if (ClearCache)
			{
				ResetCache();
			}
			else if (this.Application.TryGetGlobalItem(id, out foundUser))
			{
				// Cached deleted users are hidden unless allowDeleted is set.
				return !allowDeleted && foundUser._isDeleted ? null : foundUser;
			}

			foundUser = Application.CoreContext.CoreServiceAccess.GetUser(id, null, allowDeleted, out bool isDeleted);
			this.Application.AddItemToCache(foundUser, isDeleted);
			return foundUser;
		}

		public User Find(string name)
		{
			if (string.IsNullOrEmpty(name))
			{
				return null;
			}

			User foundUser;
			if (ClearCache)
			{
				ResetCache();
			}
			else if (this.Application.TryGetGlobalItem(name, out foundUser))
			{
				return foundUser._isDeleted ? null : foundUser;
			}

			foundUser = Application.CoreContext.CoreServiceAccess.GetUser(-1, name, false, out bool isDeleted);
			this.Application.AddItemToCache(foundUser, isDeleted);

			return foundUser;
		}

		internal void ResetCache()
		{
			this.Application.ClearCachedList<User>();
			this.Application.RemoveListFromStaticCache<User>();
			this.Application.PrivateSessionCache[LASTUPDATETIME] = DateTime.UtcNow;
		}

		/// <summary>
		/// This is the same key string UserListImplementation uses, so both classes read and write
		/// one shared timestamp.
		/// </summary>
		internal const string LASTUPDATETIME = "lastupdatetime";
		private readonly Application Application;
	}
}

/*
 * Presents the user groups held in the application's global cache as a list. On a cache miss,
 * GetUserGroupList loads the full set from the core service and stores it with
 * AddGlobalListToCache; Count, the indexer, CopyTo, Contains and enumeration all read through it.
 * Find checks the global item cache first, then asks the service for that one ID or name and
 * caches active and deleted matches separately. Unlike the user lists, nothing here expires on a
 * timer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Meldanix.Unity.Extensions;

namespace Meldanix.Unity
{
	internal class UserGroupListGlobalImplementation : UserGroupList, IEnumerable
	{
		public UserGroupListGlobalImplementation(Application application) : base(application)
		{
		}

		public override int Count
		{
			get
			{
				return GetUserGroupList().Count;
			}
		}

		public override void CopyTo(UserGroup[] array, int arrayIndex)
		{
			if (array == null)
			{
				throw new ArgumentNullException(nameof(array));
			}
			if (arrayIndex < 0)
			{
				throw new ArgumentOutOfRangeException(nameof(arrayIndex));
			}
			// An index equal to the array length passes this check (for example length 5 and index
			// 5), which leaves room checks to the loaded list's CopyTo.
			if (arrayIndex > array.Length)
			{
				throw new ArgumentException(nameof(arrayIndex));
			}
			var userGroups = GetUserGroupList();
			userGroups.CopyTo(array, arrayIndex);
		}

		public override bool Contains(UserGroup item)
		{
			if (item == null)
			{
				return false;
			}
			// When the ID is cached, comparing against that entry decides the answer and the full
			// list is not loaded.
			if (this.Application.TryGetGlobalItem(item.ID, out UserGroup foundUserGroup))
			{
				return EqualityComparer<UserGroup>.Default.Equals(item, foundUserGroup);
			}

			var userGroups = GetUserGroupList();
			return userGroups.Contains(item);
		}

		public override UserGroup this[int index]
		{
			get
			{
				var userGroups = GetUserGroupList();
				return userGroups[index];
			}
		}

		public override UserGroup Find(long id)
		{
			if (id <= 0)
			{
				return null;
			}

			if (this.Application.TryGetGlobalItem(id, out UserGroup foundUserGroup))
			{
				return foundUserGroup;
			}

			var nonCachedUserGroups = this.Application.CoreContext.CoreServiceAccess.GetUserGroupsByIdsOrNames(new List<long> { id }, null, out var deletedUserGroups);
			// A deleted match wins over an active one, so this Find can return a deleted group.
			foundUserGroup = deletedUserGroups?.Find(id) ?? nonCachedUserGroups?.Find(id);
			this.Application.AddItemToCache(nonCachedUserGroups?.Find(id));
			// Deleted matches are cached with the deleted flag set.
			this.Application.AddItemToCache(deletedUserGroups?.Find(id), true);

			return foundUserGroup;
		}

		public override UserGroup Find(string name)
		{
			if (string.IsNullOrEmpty(name))
			{
				return null;
			}
			if (this.Application.TryGetGlobalItem(name, out UserGroup foundUserGroup))
			{
				return foundUserGroup;
			}
			var nonCachedUserGroups = this.Application.CoreContext.CoreServiceAccess.GetUserGroupsByIdsOrNames(null, new List<string>() { name }, out var deletedUserGroups);
			foundUserGroup = deletedUserGroups?.Find(name) ?? nonCachedUserGroups?.Find(name);
			this.Application.AddItemToCache(nonCachedUserGroups?.Find(name));
			this.Application.AddItemToCache(deletedUserGroups?.Find(name), true);
			return foundUserGroup;
		}

		public override IEnumerator<UserGroup> GetEnumerator()
		{
			var groupArray = GetUserGroupList();
			return groupArray.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		private IList<UserGroup> GetUserGroupList()
		{
			if (!this.Application.TryGetGlobalList(out IList<UserGroup> userGroupArray))
			{
				userGroupArray = this.Application.CoreContext.CoreServiceAccess.GetUserGroups();
				this.Application.AddGlobalListToCache(userGroupArray);
			}
			return userGroupArray;
		}
	}
}

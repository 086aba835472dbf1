/*
 * Has the same list shape as the global user-group list but is backed by the per-user cache.
 * TryGetUserItem and TryGetUserList serve lookups; on a miss, the full set is loaded from the
 * administration service and stored with AddUserListToCache. Find checks the user item cache, then
 * queries the core service for the single ID or name. Only active matches are returned, while
 * deleted ones are cached with their flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Meldanix.Unity.Extensions;

namespace Meldanix.Unity
{
	internal class UserGroupListImplementation : UserGroupList, IEnumerable
	{
		public UserGroupListImplementation(Application application) : base(application)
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
			// An index equal to array.Length is accepted; space checks are left to the loaded
			// list's CopyTo.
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
			// A cached hit settles the answer by comparing against that entry; otherwise the whole
			// list is searched.
			if (this.Application.TryGetUserItem(item.ID, out UserGroup foundUserGroup))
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
			// Zero and negative IDs return null without a service call.
			if (id <= 0)
			{
				return null;
			}

			if (this.Application.TryGetUserItem(id, out UserGroup foundUserGroup))
			{
				return foundUserGroup;
			}

			var foundUserGroupList = this.Application.CoreContext.CoreServiceAccess.GetUserGroupsByIdsOrNames(new List<long> { id }, null, out var userDefinedDeleted);
			// Only the active result is returned, so a deleted group with this ID yields null here
			// even though it is cached below.
			foundUserGroup = foundUserGroupList?.Find(id);
			this.Application.AddItemToCache(foundUserGroup);
			this.Application.AddItemToCache(userDefinedDeleted?.Find(id), true);
			return foundUserGroup;
		}

		public override UserGroup Find(string name)
		{
			if (string.IsNullOrEmpty(name))
			{
				return null;
			}
			if (this.Application.TryGetUserItem(name, out UserGroup foundUserGroup))
			{
				return foundUserGroup;
			}

			var foundUserGroupList = this.Application.CoreContext.CoreServiceAccess.GetUserGroupsByIdsOrNames(null, new List<string>() { name }, out var userDefinedDeleted);
			foundUserGroup = foundUserGroupList?.Find(name);
			this.Application.AddItemToCache(foundUserGroup);
			this.Application.AddItemToCache(userDefinedDeleted?.Find(name), true);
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
			if (!this.Application.TryGetUserList(out IList<UserGroup> userGroupArray))
			{
				// Unlike the global variant, the full list comes from the administration service
				// rather than the core service.
				userGroupArray = this.Application.CoreContext.AdministrationServiceAccess.GetUserGroups();
				this.Application.AddUserListToCache(userGroupArray);
			}
			return userGroupArray;
		}
	}
}

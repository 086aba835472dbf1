/*
 * Exposes an application's roles as a list that is loaded only when needed. RoleList only holds
 * the Application given to its second constructor, and RoleListImplementation reads that field in
 * every member. Count, the indexer, enumeration and CopyTo all go through GetRoleList, which takes
 * the full role list from the application cache or fetches it from the core service and caches it.
 * Find by ID or name tries the application's item cache first and otherwise queries the service
 * for that one role, so a lookup can succeed without the full list ever being loaded.
 */
using System;
using System.Collections.Generic;
using Meldanix.Unity.Extensions;
using Meldanix.Unity.Services;

namespace Meldanix.Unity
{
    /// <summary>
    /// Represents a list of <see cref="Meldanix.Unity.Role" />.
    /// </summary>
    /// <seealso cref="Meldanix.Unity.SearchableIndexedList&lt;Meldanix.Unity.Role&gt;" />
    public class RoleList : SearchableIndexedList<Role>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RoleList" /> class.
        /// This constructor is intended for <see cref="Unity"/> framework code only.
        /// </summary>
        internal RoleList() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="RoleList"/> class.
        /// This constructor is intended for <see cref="Unity"/> framework code only.
        /// </summary>
        /// <param name="application">The application</param>
        internal RoleList(Application application) => _application = application;

        /// <summary>
        /// Set only by the application constructor; every member of RoleListImplementation reads
        /// it, and that class always passes its application in.
        /// </summary>
        internal Application _application;
    }

    internal class RoleListImplementation : RoleList
    {
        public override int Count => GetRoleList().Count;

        public override Role this[int index] => GetRoleList()[index];

        internal RoleListImplementation(Application application) : base(application)
        {
        }

        public override bool Contains(Role item)
        {
            if (item == null) { return false; }
            // When a role with the same ID is cached, the result is whether the item equals that
            // cached instance under the default comparer, and the full list is not searched, so a
            // different object with a matching ID may give false.
            if (_application.TryGetUserItem(item.ID, out Role cachedItem))
            {
                return System.Collections.Generic.EqualityComparer<Role>.Default.Equals(item, cachedItem);
            }
            else
            {
                return GetRoleList().Contains(item);
            }
        }

        public override void CopyTo(Role[] array, int arrayIndex)
        {
            if (array == null)
            {
                throw new ArgumentNullException("array");
            }
            if (arrayIndex < 0)
            {
                throw new ArgumentOutOfRangeException("arrayIndex");
            }
            // An index equal to the array length passes this check, so for a length-5 array, 5 is
            // passed on to the list's own CopyTo while 6 throws here.
            if (arrayIndex > array.Length)
            {
                throw new ArgumentException("arrayIndex");
            }
            GetRoleList().CopyTo(array, arrayIndex);
        }

        public override Role Find(long id)
        {
            // IDs of zero or below return null without touching the cache or the service.
            if (id <= 0) { return null; }
            if (!_application.TryGetUserItem(id, out Role role))
            {
                // If the service returns null, role stays null; the result, found or not, is then
                // handed to the item cache.
                role = _application.CoreContext.CoreServiceAccess.GetRolesByIdsOrNames(new List<long> { id }, null)?.Find(id);
                _application.AddItemToCache(role);
            }
            return role;
        }

        public override Role Find(string name)
        {
            if (string.IsNullOrEmpty(name)) { return null; }
            if (!_application.TryGetUserItem(name, out Role role))
            {
                role = _application.CoreContext.CoreServiceAccess.GetRolesByIdsOrNames(null, new List<string> { name })?.Find(name);
                _application.AddItemToCache(role);
            }
            return role;
        }

        public override IEnumerator<Role> GetEnumerator()
        {
            return GetRoleList().GetEnumerator();
        }

        private IList<Role> GetRoleList()
        {
            if (!_application.TryGetUserList(out IList<Role> roleList))
            {
                roleList = _application.CoreContext.CoreServiceAccess.GetRoles();
                _application.AddUserListToCache(roleList);
            }
            return roleList;
        }

    }
}

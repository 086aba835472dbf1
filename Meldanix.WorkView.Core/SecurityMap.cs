using System.Collections.Generic;
using Meldanix.WorkView.Providers;

namespace Meldanix.WorkView.Core
{
    /// <summary>
    /// Represents a mapping between users and groups for every object type.
    /// </summary>
    public class SecurityMap : Dictionary<ObjectType, Internal.IUserGroupMap>, Internal.ISecurityMap
    {
        /// <summary>
        /// The provider is handed to every UserGroupMap this map creates, so all per-type maps
        /// share it.
        /// </summary>
        private readonly IClassProvider _classProvider;

        internal SecurityMap(IClassProvider classProvider)
        {
            _classProvider = classProvider;
        }

        /// <summary>
        /// Gets the user group map by the given object type, or creates a new one if none exists.
        /// </summary>
        /// <param name="objType"> The <see cref="ObjectType" /> to use to get the user group map.</param>
        /// <returns>The <see cref="Internal.IUserGroupMap" /> for the given <see cref="ObjectType" />.</returns>
        public Internal.IUserGroupMap GetUserGroupMapByObjectType(ObjectType objType)
        {
            // Each object type gets at most one map; later calls return the same instance, not a
            // fresh one.
            Internal.IUserGroupMap map;

            //Check if the value already exists, otherwise create it
            if (!TryGetValue(objType, out map))
            {
                // The map is created lazily on first request; there is no locking, so concurrent
                // first calls for the same type can race and Add would then throw on the duplicate
                // key.
                map = new UserGroupMap(_classProvider, objType);
                Add(objType, map);
            }

            return map;
        }
    }
}

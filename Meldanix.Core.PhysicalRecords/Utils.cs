/*
 * Answers whether the session user holds a given privilege level on a repository, reading that
 * user's privilege list through the session cache under the user privilege key. HasPrivilege scans
 * the list for any entry on the repository that grants the requested level.
 */
using System;

namespace Meldanix.Core.PhysicalRecords
{
    public sealed class Utils
    {
        /// <summary>
        /// The private constructor stops instances from being made; every member is static.
        /// </summary>
        private Utils()
        { }

        public static bool HasPrivilege(Session session, PrivilegeType privilege, long repositoryID)
        {
            UserPrivilegeList privileges = GetUserPrivileges(session);
            foreach (UserPrivilege priv in privileges)
            {
                // Each level is checked by its own flag, so an entry with only the Admin flag set
                // does not grant User.
                if (priv.RepositoryID == repositoryID && Grants(priv, privilege))
                    return true;
            }
            return false;
        }

        private static bool Grants(UserPrivilege priv, PrivilegeType privilege)
        {
            switch (privilege)
            {
                case PrivilegeType.Admin:
                    return priv.HasAdminPrivilege;
                case PrivilegeType.Manager:
                    return priv.HasManagerPrivilege;
                case PrivilegeType.Agent:
                    return priv.HasAgentPrivilege;
                case PrivilegeType.User:
                    return priv.HasUserPrivilege;
                default:
                    // A PrivilegeType value outside the four handled cases throws rather than
                    // returning false.
                    throw new ArgumentException("Unknown privilege type.");
            }
        }

        internal static UserPrivilegeList GetUserPrivileges(Session session)
        {
            object privCache;
            // The lambda puts off the data access query for the session user's ID until the cache
            // calls it.
            session.Cache.TryAddItem<object>(PrValueListCachedItem.UserPrivilegeList, () => { return new DataAccess(session).GetUserPrivileges(session.User.ID); }, out privCache);

            // If the cached object is of another type, `as` yields null instead of throwing.
            return privCache as UserPrivilegeList;
        }
    }
}

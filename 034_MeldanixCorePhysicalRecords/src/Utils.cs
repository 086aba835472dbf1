using System;

namespace Meldanix.Core.PhysicalRecords
{
    public sealed class Utils
    {
        private Utils()
        { }

        public static bool HasPrivilege(Session session, PrivilegeType privilege, long repositoryID)
        {
            bool bPrivilege = false;

            UserPrivilegeList privileges = GetUserPrivileges(session);
            UserPrivilege thisPriv = null;
            foreach (UserPrivilege priv in privileges)
            {
                if (priv.RepositoryID == repositoryID)
                {
                    thisPriv = priv;
                    if (Grants(priv, privilege))
                        break;
                }
            }

            if (thisPriv != null)
            {
                switch (privilege)
                {
                    case PrivilegeType.Admin:
                        bPrivilege = thisPriv.HasAdminPrivilege;
                        break;
                    case PrivilegeType.Manager:
                        bPrivilege = thisPriv.HasManagerPrivilege;
                        break;
                    case PrivilegeType.Agent:
                        bPrivilege = thisPriv.HasAgentPrivilege;
                        break;
                    case PrivilegeType.User:
                        bPrivilege = thisPriv.HasUserPrivilege;
                        break;
                    default:
                        throw new ArgumentException("Unknown privilege type.");
                }
            }
            return bPrivilege;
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
                    throw new ArgumentException("Unknown privilege type.");
            }
        }

        internal static UserPrivilegeList GetUserPrivileges(Session session)
        {
            object privCache;
            session.Cache.TryAddItem<object>(PrValueListCachedItem.UserPrivilegeList, () => { return new DataAccess(session).GetUserPrivileges(session.User.ID); }, out privCache);

            return privCache as UserPrivilegeList;
        }
    }
}

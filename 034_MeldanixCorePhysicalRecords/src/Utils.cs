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

        internal static UserPrivilegeList GetUserPrivileges(Session session)
        {
            object privCache;
            session.Cache.TryAddItem<object>(PrValueListCachedItem.UserPrivilegeList, () => { return new DataAccess(session).GetUserPrivileges(session.User.ID); }, out privCache);

            return privCache as UserPrivilegeList;
        }
    }
}

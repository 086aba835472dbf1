/*
 * Decides which user groups and users the current session may manage for signatures. Both methods
 * check the CanRetrieveUser permission. Managers and administrators get every group, or every
 * active allowed user, of the data source, while other users get only their own groups and the
 * members of those groups.
 */
using System;
using System.Linq;
using System.Web;
using Meldanix.Data.Legacy;
using Meldanix;

namespace Meldanix.Core.Signatures
{
    public class SignaturePadAdminUsers
    {
        private readonly Session _session;

        public SignaturePadAdminUsers(Session session)
        {
            _session = session;
        }

        public UserGroupList GetUserGroupsForSignatureAdmin()
        {
            var allowedGroups = new UserGroupList();
            if (_session.HasPermission(ClientPrivilege.CanRetrieveUser))
            {
                if (_session.User.IsManagerOrAdministrator)
                {
                    allowedGroups = UserGroup.GetUserGroups(_session.DataSourceName);
                }
                else
                {
                    allowedGroups = _session.User.GetUserGroups();
                }
            }
            else
            {
                // Lacking the permission makes this method throw, whereas
                // GetUsersForSignatureAdmin returns an empty list in the same case.
                throw new System.InvalidOperationException(string.Format("User: {0} (ID: {1}), does not have proper rights to administer signatures for user and user groups", _session.User.Name, _session.User.ID));
            }
            return allowedGroups;
        }

        public UserInfoList GetUsersForSignatureAdmin()
        {
            var allowedUsers = new UserInfoList();
            if (_session.HasPermission(ClientPrivilege.CanRetrieveUser))
            {
                if (_session.User.IsManagerOrAdministrator)
                {
                    allowedUsers = CachedUserInfoProvider.GetCachedUserInfo(_session.DataSourceName).GetAllowedUsers(_session).ActiveUsers;
                }
                else
                {
                    // Gathers the members of each of the user's own groups; the ID check keeps a
                    // user who belongs to several of those groups from being added twice.
                    foreach (UserGroup group in GetUserGroupsForSignatureAdmin())
                    {
                        foreach (UserInfo user in CachedUserInfoProvider.GetUserInfoByUserGroup(_session, group.ID))
                        {
                            if (!allowedUsers.Any(x => x.ID == user.ID))
                            {
                                allowedUsers.Add(user);
                            }
                        }
                    }
                }
            }

            return allowedUsers;
        }
    }
}

/*
 * Gets a user's groups, with a flag that allows cached information to be used.
 */
namespace Meldanix.Unity.Services
{
    internal interface IUserGroupServiceAccess
    {
        UserGroupList GetUserGroups(long userID, bool useCachedInformation);
    }
}

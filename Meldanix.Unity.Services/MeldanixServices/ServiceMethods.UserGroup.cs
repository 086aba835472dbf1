/*
 * One string; its value uses "GetUsersGroups", with Users plural, unlike Core.GetUserGroups.
 */
namespace Meldanix.Unity.Services.MeldanixServices
{
    internal static partial class ServiceMethods
    {
        internal static class UserGroup
        {
            public const string GetUsersGroups = "UserGroup\\GetUsersGroups";
        }
    }
}

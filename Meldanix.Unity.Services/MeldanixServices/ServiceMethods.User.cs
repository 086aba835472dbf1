/*
 * Five strings, each "User\" plus the field name. GetPrimaryUserGroup sits here, while
 * UserGroup.GetUsersGroups and Core.GetUserGroups hold other group-related values under their own
 * prefixes.
 */
namespace Meldanix.Unity.Services.MeldanixServices
{
    internal static partial class ServiceMethods
    {
        internal static class User
        {
            public const string ChangeUserPassword = "User\\ChangeUserPassword";
            public const string GetLastLoginTime = "User\\GetLastLoginTime";
            public const string GetPrimaryUserGroup = "User\\GetPrimaryUserGroup";
            public const string GetUserSecurityKeywords = "User\\GetUserSecurityKeywords";
            public const string IsUserAccountLocked = "User\\IsUserAccountLocked";
        }
    }
}

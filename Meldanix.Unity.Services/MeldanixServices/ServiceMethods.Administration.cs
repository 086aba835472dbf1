/*
 * Each file of this kind adds one nested static class to the partial ServiceMethods, and members
 * are reached as ServiceMethods.Group.Name. Here every value is "AdministrationService\" followed
 * by the field name. The doubled backslash in each literal is a C# escape, so the stored string
 * holds a single backslash.
 */
namespace Meldanix.Unity.Services.MeldanixServices
{
    internal static partial class ServiceMethods
    {
        internal static class Administration
        {
            public const string AddSecurityKeyword = "AdministrationService\\AddSecurityKeyword";
            public const string AddUserToGroups = "AdministrationService\\AddUserToGroups";
            public const string ChangeUserProperty = "AdministrationService\\ChangeUserProperty";
            public const string CopyUserGroup = "AdministrationService\\CopyUserGroup";
            public const string CreateUser = "AdministrationService\\CreateUser";
            public const string DeleteUser = "AdministrationService\\DeleteUser";
            public const string GetSecurityKeywords = "AdministrationService\\GetSecurityKeywords";
            /// <summary>
            /// Core.GetUser, Core.GetUserGroups and Core.GetUsers reuse these member names but
            /// resolve to "Core\..." strings, so the enclosing class, not the member name, decides
            /// which string a caller gets.
            /// </summary>
            public const string GetUser = "AdministrationService\\GetUser";
            public const string GetNamedLicensesForUser = "AdministrationService\\GetNamedLicensesForUser";
            public const string GetUserGroups = "AdministrationService\\GetUserGroups";
            public const string GetUsers = "AdministrationService\\GetUsers";
            public const string GetUsersInGroup = "AdministrationService\\GetUsersInGroup";
            public const string LockUserAccount = "AdministrationService\\LockUserAccount";
            public const string RemoveSecurityKeyword = "AdministrationService\\RemoveSecurityKeyword";
            public const string RemoveUserFromGroups = "AdministrationService\\RemoveUserFromGroups";
            public const string UnlockUserAccount = "AdministrationService\\UnlockUserAccount";
        }
    }
}

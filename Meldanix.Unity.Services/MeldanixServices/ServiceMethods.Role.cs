/*
 * Five strings, each "Role\" plus the field name. Core.GetRoles and Core.GetRolesByIdsOrNames live
 * under "Core\" and are values unrelated to GetRolesForUser here.
 */
namespace Meldanix.Unity.Services.MeldanixServices
{
    internal static partial class ServiceMethods
    {
        internal static class Role
        {
            public const string AddUsersToRoles = "Role\\AddUsersToRoles";
            public const string GetRolesForUser = "Role\\GetRolesForUser";
            public const string GetUsersInRole = "Role\\GetUsersInRole";
            public const string IsUserInRole = "Role\\IsUserInRole";
            public const string RemoveUsersFromRoles = "Role\\RemoveUsersFromRoles";
        }
    }
}

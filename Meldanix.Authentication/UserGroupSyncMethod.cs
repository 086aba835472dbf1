/*
 * A short-backed enum of six sync choices numbered 0 to 5, with None as zero and therefore the
 * default.
 */
namespace Meldanix.Authentication
{
    public enum UserGroupSyncMethod : short
    {
        None = 0,
        ConfiguredDirectoryService = 1,
        ForeignRoleMapping = 2,
        DirectoryService = 3,
        AutoSync = 4,
        ForeignRolesWithNoMatchingEntitlementToRemove = 5,
    }
}

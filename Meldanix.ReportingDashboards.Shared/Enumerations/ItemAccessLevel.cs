/*
 * Sixteen distinct levels, 0 to 15, with no aliases; Full is 0, so an unset field reads as Full,
 * not None.
 */
namespace Meldanix.ReportingDashboards.Shared.Enumerations {
    public enum ItemAccessLevel {
        Full = 0,
        None = 1,
        Administrator = 2,
        ReadOnlyWrite = 3,
        ReadOnly = 4,
        View = 5,
        Administer = 6,
        Read = 7,
        BasicAccess = 8,
        CanDelete = 9,
        CanEdit = 10,
        Edit = 11,
        Modify = 12,
        Owner = 13,
        Predefined = 14,
        Write = 15,
    }
}

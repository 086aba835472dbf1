/*
 * Data provider log actions, numbered explicitly 0 to 16. Upper-case and mixed-case names with
 * similar meanings carry different numbers, for example DELETED is 11 and DataProviderDeleted is
 * 13, so a stored value matches only the name that was written.
 */
namespace Meldanix.Common.Core.ReportServices.Enumerations.Logging {
    public enum DataProviderLogActions {
        DATAPROVIDER_REMOVED_FROM_DASHBOARD = 0,
        DATAPROVIDER_REMOVED_FROM_REPORT = 1,
        DATAPROVIDER_IMPORTED = 2,
        DataProviderCreated = 3,
        CONFIGURATION_UPDATED = 4,
        ACCESS_GRANTED = 5,
        ACCESS_MODIFIED = 6,
        ACCESS_REVOKED = 7,
        DATAPROVIDER_ADDED_TO_DASHBOARD = 8,
        DATAPROVIDER_ADDED_TO_REPORT = 9,
        CREATED = 10,
        DELETED = 11,
        UPDATED = 12,
        DataProviderDeleted = 13,
        DataProviderUpdated = 14,
        DataProviderSharedWithUser = 15,
        DataProviderUnsharedFromUser = 16,
    }
}

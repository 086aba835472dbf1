/*
 * Item kinds numbered 0 to 10, with None last at 10. The upper-case and variant spellings are
 * aliases that share a value, so ToString on an aliased value may return any of its names.
 */
namespace Meldanix.ReportingDashboards.Shared.Enumerations {
    public enum ConfigLockType {
        Report = 0,
        REPORT = Report,
        Dashboard = 1,
        Category = 2,
        DataProvider = 3,
        Dataprovider = DataProvider,
        CATEGORY = Category,
        DASHBOARD = Dashboard,
        DATA_PROVIDER = DataProvider,
        QueryView = 4,
        Tab = 5,
        Group = 6,
        ImportFile = 7,
        DepthAnalyseConfiguration = 8,
        Layout = 9,
        None = 10,
    }
}

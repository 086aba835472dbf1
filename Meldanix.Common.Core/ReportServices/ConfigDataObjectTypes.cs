/*
 * The kind of configuration object: Dashboard 0 and Report 1, the same numbers as
 * ObjectTypeConstants.
 */
namespace Meldanix.Common.Core.ReportServices {
    public enum ConfigDataObjectTypes {
        Dashboard = 0,
        Report = 1,
    }
}

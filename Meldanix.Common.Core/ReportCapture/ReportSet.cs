/*
 * An enum with a single named value, ItemTypeNum, which is 0.
 */
namespace Meldanix.Common.Core.ReportCapture {
    public enum ReportSet {
        ItemTypeNum = 0,
    }
}

/*
 * Lists logging kinds for analysis. Only AnalysisLogType, which is zero, is named.
 */
namespace Meldanix.Common.Core.Model.PlatterManagement {
    public enum AnalysisLogger {
        AnalysisLogType = 0,
    }
}

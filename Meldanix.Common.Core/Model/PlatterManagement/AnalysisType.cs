/*
 * Lists the depths of a platter analysis. Zero is NONE, and ExistenceOnly is 4.
 */
namespace Meldanix.Common.Core.Model.PlatterManagement {
    public enum AnalysisType {
        NONE = 0,
        FILESIZE = 1,
        ENHANCED = 2,
        EXTENDED = 3,
        ExistenceOnly = 4
    }
}

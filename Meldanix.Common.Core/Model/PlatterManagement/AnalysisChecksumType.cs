/*
 * Lists checksum kinds for a platter analysis. Only NONE, which is zero, is named.
 */
namespace Meldanix.Common.Core.Model.PlatterManagement {
    public enum AnalysisChecksumType {
        NONE = 0,
    }
}

/*
 * Result kinds of a data set, with explicit values 0 to 2.
 */
namespace Meldanix.Common.Core.OnDemandDiagnostics {
    public enum DataSetResultType {
        RESULTS = 0,
        NONE = 1,
        TOO_MANY_RESULTS = 2,
    }
}

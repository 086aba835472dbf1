/*
 * Lists the kinds of finding an analysis records. Zero is InformationOnly.
 */
namespace Meldanix.Common.Core.Model.PlatterManagement {
    public enum AnalysisErrorType {
        InformationOnly = 0,
        DatabaseMissingFile = 1,
        NoMatch = 2,
        ReadError = 3
    }
}

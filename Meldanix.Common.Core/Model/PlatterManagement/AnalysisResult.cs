/*
 * Lists the outcomes of an analysis run. Success, Passed, Warning and Error alias earlier members,
 * and Undetermined is 5.
 */
namespace Meldanix.Common.Core.Model.PlatterManagement {
    public enum AnalysisResult {
        PMProbFound = 0,
        PMFailed = 1,
        PMProbFoundOverallSuccess = 2,
        PMProbFoundOverallFailure = 3,
        PMAllOK = 4,
        Success = PMAllOK,
        Passed = PMAllOK,
        Warning = PMProbFoundOverallSuccess,
        Error = PMFailed,
        Undetermined = 5
    }
}

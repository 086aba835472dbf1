namespace Meldanix.Common.Core.Model.PlatterManagement {
    public enum AnalysisResult {
        PMProbFound = 0,
        PMFailed = 1,
        PMProbFoundOverallSuccess = 2,
        PMProbFoundOverallFailure = 3,
        PMAllOK = 4,
    }
}

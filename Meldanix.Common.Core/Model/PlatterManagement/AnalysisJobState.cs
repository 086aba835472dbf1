/*
 * Lists the states of an analysis job. Only InProcess, which is zero, is named.
 */
namespace Meldanix.Common.Core.Model.PlatterManagement {
    public enum AnalysisJobState {
        InProcess = 0,
    }
}

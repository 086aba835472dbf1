/*
 * Names twelve analysis states for chart item data. The default 0 is Initial, while Unset is 6.
 */
namespace Meldanix.Common.MedicalRecords
{
    public enum ChartXItemDataAnalysisStatus
    {
        Initial,
        ViewedByPhysician,
        ReanalysisInProgress,
        Analysis,
        Unnecessary,
        Incomplete,
        Unset,
        Unanalyzed,
        Reanalysis,
        Completed,
        NotStarted,
        Active
    }
}

/*
 * Maps each chart hold queue to two privileges through two switch-based extension methods that
 * share no state and can be called in any order. The user mapping splits the queues finely and
 * gives WorkflowCoding its own privilege apart from the other coding queues. The admin mapping
 * folds the queues into fewer administrator privileges. Both switches match every one of the
 * thirteen declared queue values, so only an undeclared value, such as a cast integer, reaches a
 * default and gets None.
 */
using Meldanix.Common.Core;

namespace Meldanix.Common.MedicalRecords
{
    /// <summary>
    /// The privilege that lets a user work the holds of a chart hold queue (the user's own holds
    /// list) and the one that lets an administrator manage every user's holds in it: each queue
    /// answers to the privileges of the work it holds charts back from.
    /// </summary>
    public static class ChartHoldQueueTypeExtensions
    {
        /// <summary>
        /// For example, Deficiencies and CompletionAnalysis both give Completion, and the three
        /// queues Coding, CodingUnity and CodingQueue all give Coding.
        /// </summary>
        public static MedicalRecordsPrivilegeType AsUserMedicalRecordsPrivilegeType(this ChartHoldQueueType queueType)
        {
            switch (queueType)
            {
                case ChartHoldQueueType.PendingTranscriptionIntegrityErrors:
                    return MedicalRecordsPrivilegeType.TranscriptionEditor;
                case ChartHoldQueueType.Deficiencies:
                case ChartHoldQueueType.CompletionAnalysis:
                    return MedicalRecordsPrivilegeType.Completion;
                case ChartHoldQueueType.Documents:
                    return MedicalRecordsPrivilegeType.RecordViewing;
                case ChartHoldQueueType.Coding:
                case ChartHoldQueueType.CodingUnity:
                case ChartHoldQueueType.CodingQueue:
                    return MedicalRecordsPrivilegeType.Coding;
                case ChartHoldQueueType.WorkflowCoding:
                    return MedicalRecordsPrivilegeType.WorkflowCoding;
                case ChartHoldQueueType.RecentlyCompleted:
                    return MedicalRecordsPrivilegeType.CompleteCharts;
                case ChartHoldQueueType.Analysis:
                    return MedicalRecordsPrivilegeType.Analysis;
                case ChartHoldQueueType.Reanalysis:
                    return MedicalRecordsPrivilegeType.Reanalysis;
                case ChartHoldQueueType.Chart:
                    return MedicalRecordsPrivilegeType.ChartView;
                case ChartHoldQueueType.AllQueues:
                    return MedicalRecordsPrivilegeType.All;
                // Only undeclared values reach this branch, for example (ChartHoldQueueType)99. A
                // new queue member must be added to both switches, or it lands here and gets None.
                default:
                    return MedicalRecordsPrivilegeType.None;
            }
        }

        /// <summary>
        /// RecentlyCompleted falls under CompletionAdministrator here even though its user
        /// privilege is CompleteCharts. WorkflowCoding joins the other coding queues under
        /// CodingAdministration.
        /// </summary>
        public static MedicalRecordsPrivilegeType AsAdminMedicalRecordsPrivilegeType(this ChartHoldQueueType queueType)
        {
            switch (queueType)
            {
                case ChartHoldQueueType.PendingTranscriptionIntegrityErrors:
                    return MedicalRecordsPrivilegeType.MedicalRecordsAdministrator;
                case ChartHoldQueueType.Deficiencies:
                case ChartHoldQueueType.CompletionAnalysis:
                case ChartHoldQueueType.RecentlyCompleted:
                    return MedicalRecordsPrivilegeType.CompletionAdministrator;
                case ChartHoldQueueType.Coding:
                case ChartHoldQueueType.CodingUnity:
                case ChartHoldQueueType.CodingQueue:
                case ChartHoldQueueType.WorkflowCoding:
                    return MedicalRecordsPrivilegeType.CodingAdministration;
                case ChartHoldQueueType.Analysis:
                case ChartHoldQueueType.Reanalysis:
                    return MedicalRecordsPrivilegeType.AnalysisAdministrator;
                // Documents, Chart and AllQueues share the general Administration privilege.
                case ChartHoldQueueType.Documents:
                case ChartHoldQueueType.Chart:
                case ChartHoldQueueType.AllQueues:
                    return MedicalRecordsPrivilegeType.Administration;
                default:
                    return MedicalRecordsPrivilegeType.None;
            }
        }
    }
}

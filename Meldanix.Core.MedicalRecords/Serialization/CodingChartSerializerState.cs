/*
 * Loads, once at construction, the coding queue for the session's user plus the analyst review
 * notes, pending physician-query deficiencies, correction tasks and code flows for a given set of
 * chart IDs, and holds them for serializers to read. Per-chart code-flow queries then filter the
 * stored list in memory instead of going back to the session.
 */
using System;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.MedicalRecords.Serialization
{
    public class CodingChartSerializerState
    {
        public CodingChartSerializerState(Session session, List<long> chartIDs)
        {
            // Unlike the other lists, this one is loaded from the session alone and is not limited
            // to chartIDs.
            ChartCodeFlowList = ChartCodeFlow.GetInitialQueueChartsForUser(session);
            ActiveAnalystReviewNotes = ChartNote.GetActiveAnalystReviewNotesForChartIDs(session, Common.Core.MedicalRecordsPrivilegeType.Analysis, chartIDs);
            PhysicianQueryDeficiencies = Deficiency.GetPendingPhysicianQueryDeficienciesForCharts(session, chartIDs);
            CorrectionTasks = CorrectionTask.GetActiveTasks(session, chartIDs);
            // The result is not reassigned, so any confidentiality filtering acts on the
            // CorrectionTasks list object itself.
            MRMConfidentialityHelper.FilterCorrectionTasks(session, CorrectionTasks, ConfidentialityFilterType.Documents);

            _ownerStatusChartCodeFlowList = ChartCodeFlow.GetChartCodeFlows(session, chartIDs);
        }

        public ChartCodeFlowList ChartCodeFlowList { get; private set; }
        public DocumentDeficiencyList PhysicianQueryDeficiencies { get; private set; }
        public ChartNoteList ActiveAnalystReviewNotes { get; private set; }
        public CorrectionTaskList CorrectionTasks { get; private set; }
        private ChartCodeFlowList _ownerStatusChartCodeFlowList;

        /// <summary>
        /// Builds a new list from the stored flows on each call. Together with
        /// GetCompletedChartCodeFlows, it splits one chart's flows by IsCodingComplete. A chart ID
        /// outside the constructor's chartIDs yields an empty list.
        /// </summary>
        internal List<ChartCodeFlow> GetChartCodeFlows(long chartID)
        {
            return _ownerStatusChartCodeFlowList.Where(c => (c.ChartID == chartID) && !c.IsCodingComplete).ToList();
        }

        internal List<ChartCodeFlow> GetCompletedChartCodeFlows(long chartID)
        {
            return _ownerStatusChartCodeFlowList.Where(c => (c.ChartID == chartID) && c.IsCodingComplete).ToList();
        }
    }
}

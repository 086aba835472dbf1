/*
 * Builds and runs chart searches for analysis work. There are two kinds: charts whose analysis is
 * already under way, and charts whose analysis row still has analyst number 0. Each search grows a
 * join outward from the chart table and builds a where clause from the caller's search fields plus
 * fixed status, facility, control-system and VIP rules. It then hands both to the base class to
 * list, count or page the results. When the session runs workflow analysis, queue IDs are sorted
 * by queue kind into chart-type and document-type lists. Those lists decide which workflow item
 * tables are joined and which state numbers are matched.
 */
using Meldanix;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using OrderType = Meldanix.Data.Legacy.OrderType;
using FenteLor;
using Meldanix.Workflow;
using Meldanix.Workflow.MedicalRecords;
using Meldanix.Workflow.Providers;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace Meldanix.Core.MedicalRecords.Data
{
    /// <summary>
    /// unassigned and assigned searches for analysis.
    /// </summary>
    internal class AnalysisChartSearchDataAccess : SearchDataAccessBase
    {
        /// <summary>
        /// Passes the data source name straight to the base class; nothing else is set up here.
        /// </summary>
        public AnalysisChartSearchDataAccess(string datasourceName) : base(datasourceName)
        {
        }

        /// <summary>
        /// Passes the session to the base class, which exposes it through Session for the workflow
        /// checks and queue lookups below.
        /// </summary>
        public AnalysisChartSearchDataAccess(Session session) : base(session)
        {
        }

        /// <summary>
        /// Always reports that searching is allowed for this data access class.
        /// </summary>
        protected override bool CanSearch =>
            true;

        #region Search on Assigned Charts

        /// <summary>
        /// Gets chart list based on search criteria
        /// </summary>
        /// <param name="fields">Search Criteria</param>
        /// <returns>List of charts</returns>
        public ChartList GetAssignedCharts(IEnumerable<SearchField> fields, IEnumerable<IQueue> analysisQueues, IEnumerable<MedicalFacility> authorizedFacilities, bool isChartType)
        {
            // The queue chosen in the search fields, if any. When present, workflow matching
            // narrows to that single queue instead of every queue in analysisQueues.
            OptionField queueField = fields.GetSubsetHasValue<OptionField>(ChartMetaDataType.AnalysisQueue).FirstOrDefault();

            // Queue IDs are kept by kind. A chart-type search fills only chartQueueIDs, from
            // IUnityQueue instances. A document-type search fills only documentQueueIDs, from
            // ILegacyQueue instances.
            List<long> chartQueueIDs = new List<long>();
            List<long> documentQueueIDs = new List<long>();
            if (WorkflowUtility.IsWorkflowAnalysisSystem(this.Session))
            {
                if (queueField != null && queueField.Value.HasValue)
                {
                    var queueId = queueField.Value.Value;
                    var queueProvider = ServiceProvider.GetRequiredService<IMRMQueueProvider>();
                    // A queue ID of zero or below is never looked up, so queue stays null and
                    // neither type test matches. For example, queueId 0 with isChartType true
                    // leaves chartQueueIDs empty, and the early return below gives an empty list
                    // without querying.
                    var queue = queueId > 0 ? queueProvider.GetMRMQueue(Session.DataSourceName, queueId) : null;
                    if (isChartType && queue is IUnityQueue) chartQueueIDs.Add(queueId);
                    else if (!isChartType && queue is ILegacyQueue) documentQueueIDs.Add(queueId);
                }
                else
                {
                    // With no queue selected, every analysis queue of the matching kind is taken,
                    // so the search spans all of them.
                    if (isChartType)chartQueueIDs.AddRange(analysisQueues.Where(q => q is IUnityQueue).Convert(a => a.ID));
                    else documentQueueIDs.AddRange(analysisQueues.Where(q => q is ILegacyQueue).Convert(a => a.ID));
                }

                // Stops before any query runs when the requested kind has no queue to match. An
                // example is a chart-type search whose selected queue turns out to be an
                // ILegacyQueue. The caller then gets an empty ChartList, not charts from every
                // queue.
                if ((isChartType && !chartQueueIDs.Any()) || (!isChartType && !documentQueueIDs.Any()))
                {
                    return new ChartList();
                }
            }

            // Handed to GetChartList at the end to ask for distinct chart rows.
            bool useDistinct = true;

            // Every table that might take part gets its JoinTable up front. The where-clause
            // builder receives all of them, including tables whose join is only added
            // conditionally below.
            JoinTable jChart = new JoinTable(typeof(chart));
            JoinTable jChartAccess = new JoinTable(typeof(chartaccess));
            JoinTable jChartAnalysis = new JoinTable(typeof(chartanalysis));
            JoinTable jChartExtension = new JoinTable(typeof(chtextension));
            JoinTable jChartxItemData = new JoinTable(typeof(chartxitemdata));
            JoinTable jConsultPhysicianAccess = new JoinTable(typeof(consltphysacc));
            JoinTable jDiagnosis = new JoinTable(typeof(diagnosis));
            JoinTable jProcedure = new JoinTable(typeof(medprocedure));
            JoinTable jDocumentWorkflowItem = new JoinTable(typeof(itemlc));
            JoinTable jChartWorkflowItem = new JoinTable(typeof(workitemlc));

            // The join always starts with the chart and its extension. It then adds the analysis
            // row, which the status filter needs, and the VIP access tables, which
            // AddVIPChartAccessConstraint needs. Each helper returns the widened join, and that
            // result must be fed into the next call.
            Meldanix.Data.Legacy.Join join = getAdHocJoin(jChart, jChartExtension);
            join = getChartAnalysisJoin(join, jChart, jChartAnalysis);
            join = GetVIPChartAccessJoin(join, jChart, jChartAccess, jConsultPhysicianAccess);

            //if search fields doesn't have diagnosis field, this join isn't needed.
            if (fields.HasFieldValue(ChartMetaDataType.DiagnoseTotal))
            {
                // Diagnosis rows are joined only when the diagnosis field carries a value.
                join = getDiagnosisJoin(join, jChart, jDiagnosis);
            }

            //if search fields doesn't have surgery field, this join isn't needed.
            if (fields.HasFieldValue(ChartMetaDataType.MedicalProcedureTotal))
            {
                join = getProcedureJoin(join, jChart, jProcedure);
            }

            //if chart's item data is searchable, then this join is needed.
            BooleanField searchFieldChartItemDataSearchable = fields.GetSubsetHasValue<BooleanField>(ChartMetaDataType.ChartItemDataSearchable).FirstOrDefault();
            // Item data is joined only when the flag field exists and is true; a missing field or
            // a false value leaves the table out.
            if (searchFieldChartItemDataSearchable != null && searchFieldChartItemDataSearchable.Value)
            {
                join = getChartxItemDataJoin(join, jChart, jChartxItemData);
                useDistinct = true;
            }

            #region  workflow
            if (WorkflowUtility.IsWorkflowAnalysisSystem(this.Session))
            {
                // Joins the chart or document workflow item table, depending on which queue ID
                // list holds IDs once AddWorkFlowJoin returns.
                join = AddWorkFlowJoin(queueField, isChartType, chartQueueIDs, documentQueueIDs, analysisQueues, join, jChart, jChartWorkflowItem, jDocumentWorkflowItem);
            }
            #endregion

            // Combines the common search-field constraints with the analyst filter and the
            // workflow state filters. The lists go in document-then-chart order to match the
            // builder's parameters.
            JoinWhereClause wc = GetSearchFieldConstraintsForAnalysis(fields, jChart, jChartExtension,
                jDiagnosis, jProcedure, jConsultPhysicianAccess, jChartAnalysis,
                jDocumentWorkflowItem, jChartWorkflowItem, documentQueueIDs, chartQueueIDs);
            //analyst search conditions
            wc.Add(jChartAnalysis[chartanalysis.Columns.CHTSTATUS], Convert.ToInt64(ChartAnalysisStatus.Analysis));

            //Restrict User View By Facility
            JoinWhereClause jwc = new JoinWhereClause();
            // Facility IDs are joined with Or inside a separate clause, which is then added to the
            // main clause as one group. For facilities 3 and 7, that group reads FACILITYNUM = 3
            // Or FACILITYNUM = 7.
            foreach (MedicalFacility facility in authorizedFacilities)
            {
                jwc.Add(jChart[chart.Columns.FACILITYNUM], facility.ID, Meldanix.Data.Connector.Or);
            }
            wc.Add(jwc);
            // Adds the base class's control-system restriction on the chart table.
            addMRControlSysConstraint(wc, jChart);

            // Applies the VIP access rule over the chart, extension, access and
            // consulting-physician tables joined earlier.
            AddVIPChartAccessConstraint(wc, jChart, jChartExtension, jChartAccess, jConsultPhysicianAccess);

            // This GetChartList overload takes no order clause and no MaxResultsAllowed argument,
            // unlike the unassigned searches.
            return GetChartList(join, wc, useDistinct);
        }
        #endregion

        #region Search on Unassigned Charts
        /// <summary>
        /// Gets chart list based on search criteria
        /// </summary>
        /// <param name="fields">Search Criteria</param>
        /// <returns>List of charts</returns>
        public ChartList GetUnassignedCharts(IEnumerable<SearchField> fields)
        {
            // Out variables filled by the join builders; every builder call reassigns all five.
            bool useDistinct;
            Meldanix.Data.Legacy.Join join;
            JoinWhereClause joinWhereClause;
            JoinTable joinTable;
            JoinOrderClause joinOrderClause;
            //find the oldest discharge date unassigned charts
            GetOldestDischargeDateUnassignedChartsJoin(fields, out useDistinct, out join, out joinWhereClause, out joinTable, out joinOrderClause, false);
            // The list is requested with MaxResultsAllowed as its limit.
            ChartList charts = GetChartList(join, joinWhereClause, joinOrderClause, useDistinct, MaxResultsAllowed);
            // In workflow analysis the pass repeats with isChartType true so chart-type queues
            // contribute too. Each pass has its own limit, so charts can grow beyond
            // MaxResultsAllowed here.
            if (WorkflowUtility.IsWorkflowAnalysisSystem(this.Session))
            {
                GetOldestDischargeDateUnassignedChartsJoin(fields, out useDistinct, out join, out joinWhereClause, out joinTable, out joinOrderClause, true);
                charts.AddRange(GetChartList(join, joinWhereClause, joinOrderClause, useDistinct, MaxResultsAllowed));
            }
            //Add more oldest admit date charts up to MaxResultsAllowed
            if (charts.Count < MaxResultsAllowed)
            {
                // Cleared before the builder call, which reassigns them through its out
                // parameters.
                joinWhereClause = null;
                joinTable = null;
                joinOrderClause = null;
                //find the oldest admit date unassigned charts
                GetOldestAdmitDateUnassignedChartsJoin(fields, out useDistinct, out join, out joinWhereClause, out joinTable, out joinOrderClause, false);
                // Second pass covers charts with no discharge date, ordered by oldest admit date.
                ChartList oldestAdmitUnassignedCharts = GetChartList(join, joinWhereClause, joinOrderClause, useDistinct, MaxResultsAllowed);
                if (WorkflowUtility.IsWorkflowAnalysisSystem(this.Session))
                {
                    GetOldestAdmitDateUnassignedChartsJoin(fields, out useDistinct, out join, out joinWhereClause, out joinTable, out joinOrderClause, true);
                    // As with the discharge pass, chart-type queue results are appended after the
                    // document-type ones.
                    oldestAdmitUnassignedCharts.AddRange(GetChartList(join, joinWhereClause, joinOrderClause, useDistinct, MaxResultsAllowed));
                }
                // Always positive here because of the count check above, so the Int32 conversion
                // and Take receive a count between 1 and MaxResultsAllowed.
                long resultsCount = MaxResultsAllowed - charts.Count;
                // Take keeps list order: document-type results first, then chart-type results,
                // each sorted by admit date.
                charts.AddRange(oldestAdmitUnassignedCharts.Take(Convert.ToInt32(resultsCount)));
            }
            return charts;
        }

        /// <summary>
        /// Gets chart result based on search criteria
        /// </summary>
        /// <param name="fields"></param>
        /// <param name="isChartType">Boolean flag to indicate is analysis queue is chart type or not</param>
        /// <returns>Chart result</returns>
        public ChartResults GetOldestDischargeDateUnassignedChartResults(IEnumerable<SearchField> fields, bool isChartType = false)
        {
            // A single discharge-date pass for one queue kind, returned as ChartResults.
            bool useDistinct;
            Meldanix.Data.Legacy.Join join;
            JoinWhereClause joinWhereClause;
            JoinTable joinTable;
            JoinOrderClause joinOrderClause;
            //find the oldest discharge date unassigned charts
            GetOldestDischargeDateUnassignedChartsJoin(fields, out useDistinct, out join, out joinWhereClause, out joinTable, out joinOrderClause, isChartType);

            // This overload gets no MaxResultsAllowed argument, unlike the calls in
            // GetUnassignedCharts.
            return GetChartResults(join, joinWhereClause, joinOrderClause, useDistinct);
        }

        /// <summary>
        /// Gets chart list based on search criteria
        /// </summary>
        /// <param name="fields"></param>
        /// <param name="isChartType">Boolean flag to indicate is analysis queue is chart type or not</param>
        /// <returns>Chart result</returns>
        public ChartResults GetOldestAdmitDateUnassignedChartResults(IEnumerable<SearchField> fields, bool isChartType = false)
        {
            // A single admit-date pass for one queue kind, built the same way as the
            // discharge-date results above.
            bool useDistinct;
            Meldanix.Data.Legacy.Join join;
            JoinWhereClause joinWhereClause;
            JoinTable joinTable;
            JoinOrderClause joinOrderClause;
            //find the oldest admit date unassigned charts
            GetOldestAdmitDateUnassignedChartsJoin(fields, out useDistinct, out join, out joinWhereClause, out joinTable, out joinOrderClause, isChartType);

            return GetChartResults(join, joinWhereClause, joinOrderClause, useDistinct);
        }

        /// <summary>
        /// Only builds the query for unassigned charts that have a discharge date; callers run it.
        /// isChartType chooses which queue kind the workflow part matches, and has no effect when
        /// workflow analysis is off.
        /// </summary>
        private void GetOldestDischargeDateUnassignedChartsJoin(IEnumerable<SearchField> fields, out bool useDistinct, out Meldanix.Data.Legacy.Join join, out JoinWhereClause joinWhereClause, out JoinTable joinTable, out JoinOrderClause joinOrderClause, bool isChartType)
        {
            useDistinct = true;

            JoinTable jChart = new JoinTable(typeof(chart));
            JoinTable jChartAccess = new JoinTable(typeof(chartaccess));
            JoinTable jChartAnalysis = new JoinTable(typeof(chartanalysis));
            JoinTable jChartExtension = new JoinTable(typeof(chtextension));
            JoinTable jChartxItemData = new JoinTable(typeof(chartxitemdata));
            JoinTable jConsultPhysicianAccess = new JoinTable(typeof(consltphysacc));
            JoinTable jDiagnosis = new JoinTable(typeof(diagnosis));
            JoinTable jProcedure = new JoinTable(typeof(medprocedure));
            JoinTable jDocumentWorkflowItem = new JoinTable(typeof(itemlc));
            JoinTable jChartWorkflowItem = new JoinTable(typeof(workitemlc));

            // Same join sequence as the assigned search: chart with extension, then analysis row,
            // then VIP access tables.
            join = getAdHocJoin(jChart, jChartExtension);
            join = getChartAnalysisJoin(join, jChart, jChartAnalysis);
            join = GetVIPChartAccessJoin(join, jChart, jChartAccess, jConsultPhysicianAccess);

            //if search fields doesn't have diagnosis field, this join isn't needed.
            if (fields.HasFieldValue(ChartMetaDataType.DiagnoseTotal))
            {
                join = getDiagnosisJoin(join, jChart, jDiagnosis);
            }

            //if search fields doesn't have surgery field, this join isn't needed.
            if (fields.HasFieldValue(ChartMetaDataType.MedicalProcedureTotal))
            {
                join = getProcedureJoin(join, jChart, jProcedure);
            }

            //if chart's item data is searchable, then this join is needed.
            BooleanField searchFieldChartItemDataSearchable = fields.GetSubsetHasValue<BooleanField>(ChartMetaDataType.ChartItemDataSearchable).FirstOrDefault();
            // Item data is joined only for a present, true flag field.
            if (searchFieldChartItemDataSearchable != null && searchFieldChartItemDataSearchable.Value)
            {
                join = getChartxItemDataJoin(join, jChart, jChartxItemData);
                useDistinct = true;
            }

            List<long> chartQueueIDs = new List<long>();
            List<long> documentQueueIDs = new List<long>();
            IMRMQueueProvider queueService = ServiceProvider.GetRequiredService<IMRMQueueProvider>();
            // All analysis queues come from the provider here. They are used only when no queue is
            // selected in the search fields.
            Meldanix.ICoreObjectList<Meldanix.Workflow.IQueue> analysisQueues = queueService.GetMRMQueues(this.Session, MRMQueueType.Analysis, false);
            #region  workflow
            OptionField selectedQueueField = fields.GetSubsetHasValue<OptionField>(ChartMetaDataType.AnalysisQueue).FirstOrDefault();
            if (WorkflowUtility.IsWorkflowAnalysisSystem(this.Session))
            {
                // AddWorkFlowJoin fills the two ID lists in place, from the selected queue or from
                // every analysis queue of the requested kind. The same lists then drive the
                // workflow state filters below.
                join = AddWorkFlowJoin(selectedQueueField, isChartType, documentQueueIDs, chartQueueIDs, analysisQueues, join, jChart, jChartWorkflowItem, jDocumentWorkflowItem);
            }
            #endregion

            joinWhereClause = GetSearchFieldConstraintsForAnalysis(fields, jChart, jChartExtension,
                jDiagnosis, jProcedure, jConsultPhysicianAccess, jChartAnalysis,
                jDocumentWorkflowItem, jChartWorkflowItem, chartQueueIDs, documentQueueIDs);
            //analyst search conditions
            joinWhereClause.Add(jChartAnalysis[chartanalysis.Columns.CHTSTATUS], Convert.ToInt64(ChartAnalysisStatus.Analysis));
            // An analyst number of 0 on the analysis row is what makes these charts unassigned.
            // This condition is the filter GetAssignedCharts does not add.
            joinWhereClause.Add(jChartAnalysis[chartanalysis.Columns.ANALYSTNUM], 0);

            //Restrict User View By Facility  
            AddFacilityConstraint(joinWhereClause, jChart);

            //Restrict User View By Unit
            AddUnitConstraint(joinWhereClause, jChart);

            // Adds the same control-system restriction used by the assigned search.
            addMRControlSysConstraint(joinWhereClause, jChart);

            AddVIPChartAccessConstraint(joinWhereClause, jChart, jChartExtension, jChartAccess, jConsultPhysicianAccess);

            //Services don't bring back charts where discharge date is available. We use the database fields because the discharge date has a time component. 
            addDischargeDateIsNotOnbaseEmptyTimeConstraint(joinWhereClause, jChart);
            // The chart table is returned so GetChartCount can count over its chart number column.
            joinTable = jChart;
            joinOrderClause = new JoinOrderClause();
            // Ascending discharge date puts the longest-waiting discharged charts first, so a
            // limited list keeps those.
            joinOrderClause.Add(jChart[chart.Columns.DISCHARGEDATE], Meldanix.Data.Legacy.OrderType.Ascending);
        }

        /// <summary>
        /// Gets the unassigned charts count
        /// </summary>
        /// <param name="fields">Search Criteria</param>
        /// <returns>Unassigned charts count</returns>
        public long GetUnassignedChartsTotalCount(IEnumerable<SearchField> fields)
        {
            // Out variables reused for all four counting passes.
            bool useDistinct;
            Meldanix.Data.Legacy.Join join;
            JoinWhereClause joinWhereClause;
            JoinTable joinTable;
            JoinOrderClause joinOrderClause;
            //find the oldest discharge date unassigned charts
            GetOldestDischargeDateUnassignedChartsJoin(fields, out useDistinct, out join, out joinWhereClause, out joinTable, out joinOrderClause, false);

            // Counts chart numbers on the chart table, using the same distinct flag the builder
            // returned.
            long totalCount = GetChartCount(join, joinWhereClause, useDistinct, joinTable, chart.Columns.CHTNUM);

            // If workflow then add the chart list from new queues
            if (WorkflowUtility.IsWorkflowAnalysisSystem(this.Session))
            {
                // Workflow analysis adds the count from chart-type queues on top of the
                // document-type count.
                GetOldestDischargeDateUnassignedChartsJoin(fields, out useDistinct, out join, out joinWhereClause, out joinTable, out joinOrderClause, true);
                totalCount = totalCount + GetChartCount(join, joinWhereClause, useDistinct, joinTable, chart.Columns.CHTNUM);
            }


            // Every pass is counted in full and summed, with no limit. For example, 60 and 10
            // discharge-date charts plus 80 and 5 admit-date charts give 155. GetUnassignedCharts
            // can list fewer than this total, because it trims the admit-date passes.
            joinWhereClause = null;
            joinTable = null;
            joinOrderClause = null;
            //find the oldest admit date unassigned charts
            GetOldestAdmitDateUnassignedChartsJoin(fields, out useDistinct, out join, out joinWhereClause, out joinTable, out joinOrderClause, false);
            // Adds the count of unassigned charts that have no discharge date.
            totalCount = totalCount + GetChartCount(join, joinWhereClause, useDistinct, joinTable, chart.Columns.CHTNUM);

            // If workflow then add the chart list from new queues
            if (WorkflowUtility.IsWorkflowAnalysisSystem(this.Session))
            {
                GetOldestAdmitDateUnassignedChartsJoin(fields, out useDistinct, out join, out joinWhereClause, out joinTable, out joinOrderClause, true);
                totalCount = totalCount + GetChartCount(join, joinWhereClause, useDistinct, joinTable, chart.Columns.CHTNUM);
            }

            return totalCount;
        }

        /// <summary>
        /// Builds the query for unassigned charts with no discharge date. It mirrors the discharge
        /// builder except for the discharge-date rule, the admit-date order, and the queue lookup
        /// only in workflow mode.
        /// </summary>
        private void GetOldestAdmitDateUnassignedChartsJoin(IEnumerable<SearchField> fields, out bool useDistinct, out Meldanix.Data.Legacy.Join join, out JoinWhereClause joinWhereClause, out JoinTable joinTable, out JoinOrderClause joinOrderClause, bool isChartType)
        {
            useDistinct = true;

            JoinTable jChart = new JoinTable(typeof(chart));
            JoinTable jChartAccess = new JoinTable(typeof(chartaccess));
            JoinTable jChartAnalysis = new JoinTable(typeof(chartanalysis));
            JoinTable jChartExtension = new JoinTable(typeof(chtextension));
            JoinTable jChartxItemData = new JoinTable(typeof(chartxitemdata));
            JoinTable jConsultPhysicianAccess = new JoinTable(typeof(consltphysacc));
            JoinTable jDiagnosis = new JoinTable(typeof(diagnosis));
            JoinTable jProcedure = new JoinTable(typeof(medprocedure));
            JoinTable jDocumentWorkflowItem = new JoinTable(typeof(itemlc));
            JoinTable jChartWorkflowItem = new JoinTable(typeof(workitemlc));

            join = getAdHocJoin(jChart, jChartExtension);
            join = getChartAnalysisJoin(join, jChart, jChartAnalysis);
            join = GetVIPChartAccessJoin(join, jChart, jChartAccess, jConsultPhysicianAccess);

            //if search fields doesn't have diagnosis field, this join isn't needed.
            if (fields.HasFieldValue(ChartMetaDataType.DiagnoseTotal))
            {
                join = getDiagnosisJoin(join, jChart, jDiagnosis);
            }

            //if search fields doesn't have surgery field, this join isn't needed.
            if (fields.HasFieldValue(ChartMetaDataType.MedicalProcedureTotal))
            {
                join = getProcedureJoin(join, jChart, jProcedure);
            }

            //if chart's item data is searchable, then this join is needed.
            BooleanField searchFieldChartItemDataSearchable = fields.GetSubsetHasValue<BooleanField>(ChartMetaDataType.ChartItemDataSearchable).FirstOrDefault();
            if (searchFieldChartItemDataSearchable != null && searchFieldChartItemDataSearchable.Value)
            {
                join = getChartxItemDataJoin(join, jChart, jChartxItemData);
                useDistinct = true;
            }

            List<long> chartQueueIDs = new List<long>();
            List<long> documentQueueIDs = new List<long>();
            // Here the analysis queues are fetched only when workflow analysis is on.
            if (WorkflowUtility.IsWorkflowAnalysisSystem(this.Session))
            {
                IMRMQueueProvider queueService = ServiceProvider.GetRequiredService<IMRMQueueProvider>();
                Meldanix.ICoreObjectList<Meldanix.Workflow.IQueue> analysisQueues = queueService.GetMRMQueues(this.Session, MRMQueueType.Analysis, false);
                #region  workflow  
                OptionField selectedQueueField = fields.GetSubsetHasValue<OptionField>(ChartMetaDataType.AnalysisQueue).FirstOrDefault();
                // Fills the queue ID lists and adds the matching workflow item joins, exactly as
                // in the discharge builder.
                join = AddWorkFlowJoin(selectedQueueField, isChartType, documentQueueIDs, chartQueueIDs, analysisQueues, join, jChart, jChartWorkflowItem, jDocumentWorkflowItem);
            }
            #endregion

            joinWhereClause = GetSearchFieldConstraintsForAnalysis(fields, jChart, jChartExtension,
                jDiagnosis, jProcedure, jConsultPhysicianAccess, jChartAnalysis,
                jDocumentWorkflowItem, jChartWorkflowItem, chartQueueIDs, documentQueueIDs);
            //analyst search conditions
            joinWhereClause.Add(jChartAnalysis[chartanalysis.Columns.CHTSTATUS], Convert.ToInt64(ChartAnalysisStatus.Analysis));
            // Analyst number 0 keeps this pass to unassigned charts.
            joinWhereClause.Add(jChartAnalysis[chartanalysis.Columns.ANALYSTNUM], 0);

            //Restrict User View By Facility
            AddFacilityConstraint(joinWhereClause, jChart);

            //Restrict User View By Unit
            AddUnitConstraint(joinWhereClause, jChart);

            addMRControlSysConstraint(joinWhereClause, jChart);

            AddVIPChartAccessConstraint(joinWhereClause, jChart, jChartExtension, jChartAccess, jConsultPhysicianAccess);

            //Services do bring back charts where discharge date isn't available. We use the database fields because the discharge date has a time component. 
            addDischargeDateIsOnbaseEmptyTimeConstraint(joinWhereClause, jChart);
            // Returned for counting over the chart number column.
            joinTable = jChart;
            joinOrderClause = new JoinOrderClause();
            // Oldest admit date first, so a limited list keeps the charts waiting longest since
            // admission.
            joinOrderClause.Add(jChart[chart.Columns.ADMITDATE], Meldanix.Data.Legacy.OrderType.Ascending);
        }
        #endregion

        #region SearchField method
        /// <summary>
        /// Extends the base search-field constraints with the analysis-specific filters. It adds
        /// the analyst, then, in workflow mode, the workflow state numbers for each queue ID list.
        /// </summary>
        private JoinWhereClause GetSearchFieldConstraintsForAnalysis
        (
                IEnumerable<SearchField> fields,
                JoinTable jChart,
                JoinTable jChartExtension,
                JoinTable jDiagnosis,
                JoinTable jProcedure,
                JoinTable jConsultPhysicianAccess,
                JoinTable jChartAnalysis,
                JoinTable jDocumentWorkflowItem,
                JoinTable jChartWorkflowItem,
                IEnumerable<long> documentQueueIDs,
                IEnumerable<long> chartQueueIDs

        )
        {
            // The base class turns the common search fields into conditions over the chart,
            // extension, diagnosis, procedure and consulting-physician tables.
            JoinWhereClause wc = GetSearchFieldConstraints(fields, jChart, jChartExtension, jDiagnosis, jProcedure, jConsultPhysicianAccess);
            OptionField analysusField = fields.GetSubsetHasValue<OptionField>(ChartMetaDataType.AnalystName).FirstOrDefault();
            // An analyst filter is added only when the analyst field exists and has a value. It
            // applies to the analysis row's analyst number.
            if (analysusField != null && analysusField.Value.HasValue)
                addDropDownValueConstraint(wc, jChartAnalysis[chartanalysis.Columns.ANALYSTNUM], analysusField.Value.Value);

            #region workflow
            if (WorkflowUtility.IsWorkflowAnalysisSystem(this.Session))
            {
                analysusField = fields.GetSubsetHasValue<OptionField>(ChartMetaDataType.AnalysisQueue).FirstOrDefault();
                // Each list's state numbers are joined with Or inside its own clause and added as
                // one group, so a workflow item in any listed queue matches. Document queues 4 and
                // 9 give STATENUM = 4 Or STATENUM = 9 on the document workflow item table.
                var documentWorkflowQueue = new JoinWhereClause();
                // An empty list adds no clause, so that workflow table gets no state filter.
                if (documentQueueIDs.HasItems())
                {
                    documentQueueIDs.Action(a => documentWorkflowQueue.Add(jDocumentWorkflowItem[itemlc.Columns.STATENUM],
                                                       a, Operator.Equal,
                                                       Connector.Or));
                    wc.Add(documentWorkflowQueue);
                }
                var chartWorkflowQueue = new JoinWhereClause();
                // Same Or grouping for chart-type queues, applied to the chart workflow item
                // table's state number.
                if (chartQueueIDs.HasItems())
                {
                    chartQueueIDs.Action(a => chartWorkflowQueue.Add(jChartWorkflowItem[workitemlc.Columns.STATENUM],
                                                       a, Operator.Equal,
                                                       Connector.Or));
                    wc.Add(chartWorkflowQueue);
                }
            }

            #endregion
            return wc;
        }
        #endregion

        #region Private Session Attach method
        /// <summary>
        /// Gives the session state this object's session when one is set. With no session, the
        /// state object is left unchanged.
        /// </summary>
        protected internal override void OnSessionAttach(ISessionState obj)
        {
            if (Session != null)
            {
                obj.SessionObject = Session;
            }
        }
        #endregion

        #region Add WorkFlowJoin Methods
        /// <summary>
        /// Adds queue IDs to the given lists in place, so callers see them afterwards, then adds
        /// the workflow joins. A selected queue 12 that is an IUnityQueue, with isChartType true,
        /// adds 12 to chartQueueIDs and joins only the chart workflow item table.
        /// </summary>
        private Meldanix.Data.Legacy.Join AddWorkFlowJoin(OptionField optionField, bool isChartType, List<long> chartQueueIDs, List<long> documentQueueIDs, IEnumerable<IQueue> analysisQueues, Meldanix.Data.Legacy.Join join, JoinTable jChart, JoinTable jChartWorkflowItem, JoinTable jDocumentWorkflowItem)
        {
            if (optionField != null && optionField.Value.HasValue)
            {
                var queueId = optionField.Value.Value;
                var queueProvider = ServiceProvider.GetRequiredService<IMRMQueueProvider>();
                // A queue ID of zero or below skips the lookup and leaves queue null, so no ID is
                // added.
                var queue = queueId > 0 ? queueProvider.GetMRMQueue(Session.DataSourceName, queueId) : null;
                if (isChartType && queue is IUnityQueue) chartQueueIDs.Add(queueId);
                else if (!isChartType && queue is ILegacyQueue) documentQueueIDs.Add(queueId);
            }
            else
            {
                // With no queue selected, every analysis queue of the requested kind is added.
                if (isChartType) chartQueueIDs.AddRange(analysisQueues.Where(q => q is IUnityQueue).Convert(a => a.ID));
                else documentQueueIDs.AddRange(analysisQueues.Where(q => q is ILegacyQueue).Convert(a => a.ID));
            }

            // A workflow table is joined only when its list has IDs. This matches the constraint
            // builder, which filters a workflow table only for a non-empty list.
            if (chartQueueIDs.HasItems())
            {
                join = getChartWorkflowItemJoin(join, jChart, jChartWorkflowItem);
            }
            if (documentQueueIDs.HasItems())
            {
                join = getDocumentWorkflowItemJoin(join, jChart, jDocumentWorkflowItem);
            }
            return join;
        }
        #endregion
    }
}

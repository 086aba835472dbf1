/*
 * Builds and runs chart-lookup queries over the dranerel chart tables for analysis, reanalysis and
 * coding work, returning ChartList results. Each method assembles SQL text in a StringBuilder: a
 * select list, joins, a WHERE clause that starts with the MRMS control-system test, the shared
 * facility and unit restriction helpers, and an ORDER BY. It then hands that text to a new
 * DataOperation. GetChartsForAnalysis sends ChartCoding to the first GetChartsForCodingAnalysis
 * overload and handles the analysis privileges itself. The four coding methods require the chart's
 * analysis row to be InAnalysis and the coding-flow row to be incomplete, and each AND clause
 * relies on the WHERE opened before it.
 */
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Meldanix.Common.Core;
using Meldanix.Common.MedicalRecords;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Localization;
using FenteLor;
using Meldanix.Workflow;

namespace Meldanix.Core.MedicalRecords.Data
{
    public partial class ChartDataAccess : DataAccessBase
    {
        /// <summary>
        /// Returns the charts one user may pick up for the given privilege, matched by a single
        /// chart ID number plus any charts tied to it through merge history. ChartCoding is
        /// delegated to GetChartsForCodingAnalysis. ChartAnalysis and ChartReanalysis build their
        /// query here, and any other privilege type throws MedicalRecordsInvalidOptionException.
        /// chartNumber must not be null, since IndexOfAny is called on it, and it may not contain
        /// '*' or '?'.
        /// </summary>
        public ChartList GetChartsForAnalysis(MedicalRecordsPrivilegeType accessType, Int64 userID, String chartNumber, IQueue queue)
        {
            ChartList queryResult = new ChartList();
            // Holds the values bound to each '?' placeholder, in placeholder order. Only the chart
            // ID number is bound this way; user and chart IDs are written into the text as
            // numbers.
            IList<ParameterInfo> variableParameters = new List<ParameterInfo>();

            if (MedicalRecordsPrivilegeType.ChartCoding == accessType)
            {
                // ChartCoding uses different tables/queries. The generic queries
                // are not useful when anaylsis is enabled, so call out to anaylsis
                // specific methods.
                queryResult = GetChartsForCodingAnalysis(accessType, userID, chartNumber, queue);
            }
            else
            {
                // Build the query for the different access levels.
                char[] delimiters = new char[] { '*', '?' };
                var query = new StringBuilder(256);
                // DISTINCT collapses duplicate chart rows that the joins below could produce when
                // a chart has more than one matching row in a joined table.
                query.Append("SELECT DISTINCT chart.* FROM dranerel.chart chart ");
                query.Append($"INNER JOIN dranerel.chartanalysis analysis ON chart.{chart.Columns.CHTNUM} = analysis.{chartanalysis.Columns.CHTNUM} ");
                query.Append($"LEFT OUTER JOIN dranerel.chtextension chtextension ON chart.{chart.Columns.CHTNUM} = chtextension.{chtextension.Columns.CHTNUM} ");
                // The user ID sits in the ON condition rather than the WHERE clause, so charts
                // with no access row for this user are still returned, with null chartaccess
                // columns. The consulting-physician join below works the same way.
                query.Append($"LEFT OUTER JOIN dranerel.chartaccess chartaccess ON chart.{chart.Columns.CHTNUM} = chartaccess.{chartaccess.Columns.CHTNUM} AND chartaccess.{chartaccess.Columns.USERNUM} = {userID} ");
                query.Append($"LEFT OUTER JOIN dranerel.consltphysacc consltphyacc ON chart.{chart.Columns.CHTNUM} = consltphyacc.{consltphysacc.Columns.CHTNUM} AND consltphyacc.{consltphysacc.Columns.CONSULTPHYSNUM} = {userID} ");
                query.Append($"WHERE chart.{chart.Columns.MRCONTROLSYS} = {Convert.ToInt64(MedicalControlSystem.MRMS)} "); // MRMS ATU
                // Wildcards are rejected because the chart ID number is matched with '=', not
                // LIKE. The check runs before anything is executed, so an input such as "A1*"
                // throws with the localized warning and no query reaches the database.
                if (chartNumber.IndexOfAny(delimiters) > -1)
                {
                    throw new MedicalRecordsException(Strings.GetString("STR_UC_WARNING_CONTAINS_WILDCARDS"));
                }
                // Opens a parenthesised OR group so that the merged-chart alternatives below are
                // ANDed with the rest of the WHERE clause as one unit.
                query.Append($"AND (chart.{chart.Columns.CHTIDNUMBER} = ?");
                variableParameters.Add(new ParameterInfo(DataType.Varchar, 20, chartNumber));

                // The merge lookup gets an empty first sequence and the chart number as its second
                // sequence. Each chart ID it returns is matched directly on CHTNUM.
                var mergedChartIdNumbers = ChartHistory.GetChartIDsForMergedChartIDNumbers(this._session.DataSourceName, Enumerable.Empty<String>(), EnumerableUtils.AsEnumerable(chartNumber));

                // Example: chartNumber "A100" with merged IDs 55 and 78 gives "AND
                // (chart.CHTIDNUMBER = ? OR chart.CHTNUM = 55 OR chart.CHTNUM = 78)", with "A100"
                // bound to the placeholder. With no merged IDs, the group holds only the
                // placeholder test.
                foreach (long chartId in mergedChartIdNumbers)
                {
                    query.Append($" OR chart.{chart.Columns.CHTNUM} = {chartId}");
                }

                query.Append(")");
                // Analysis needs an analysis status of CodeCompleted and an analyst column holding
                // either this user or 0. Reanalysis accepts CodeReviewCompleted or Dischargeable
                // and tests the reanalyst column the same way.
                if (MedicalRecordsPrivilegeType.ChartAnalysis == accessType)
                {
                    query.Append($"AND (analysis.{chartanalysis.Columns.CHTSTATUS} = {(ushort) ChartStatus.CodeCompleted}) ");
                    query.Append($"AND ( (analysis.{chartanalysis.Columns.ANALYSTNUM} = {userID}) OR (analysis.{chartanalysis.Columns.ANALYSTNUM} = {0}) ) ");
                }
                else if (MedicalRecordsPrivilegeType.ChartReanalysis == accessType)
                {
                    query.Append($"AND ( (analysis.{chartanalysis.Columns.CHTSTATUS} = {(ushort)ChartStatus.CodeReviewCompleted}) OR (analysis.{chartanalysis.Columns.CHTSTATUS} = {(ushort)ChartStatus.Dischargeable}) ) ");
                    query.Append($"AND ( (analysis.{chartanalysis.Columns.REANALYSTNUM} = {userID}) OR (analysis.{chartanalysis.Columns.REANALYSTNUM} = {0}) ) ");
                }
                else if (MedicalRecordsPrivilegeType.ChartCoding != accessType)
                {
                    throw new MedicalRecordsInvalidOptionException("Selected privilege is invalid. Please use ChartAnalysis, ChartReanalysis, or ChartCoding.");
                }

                //Append Facility, Unit, and, VIP-level restrictions to the query.
                appendFacilityRestrictions(query, "chart");
                // The restriction helpers append further AND conditions against the "chart" alias,
                // so they must run after the WHERE clause is open and before ORDER BY.
                appendUnitRestrictions(query, "chart");
                // VIP restrictions depend on the database properties and the user ID. Of the
                // methods here, only the two analysis lookups add them; the coding lists do not.
                appendVIPChartRestrictions(Database.Properties, query, userID);
                if (MedicalRecordsPrivilegeType.ChartCoding == accessType)
                {
                    //Only apply worklist restrictions for sdwCoding.
                    appendQueueRestrictions(query, "codeflow");
                }

                // Oldest discharge date comes first. When a queue is given, any further ordering
                // is left to the load-balance step.
                query.Append($"ORDER BY chart.{chart.Columns.DISCHARGEDATE} ASC");
                //Let the loadbalance stuff upstairs in the AssignmentUtility sort it out. 

                DataOperation dataOperation = NewDataOperation();
                // With a queue, rows are read as ChartResults and passed, with the queue ID, to
                // WorkflowUtility.ApplyLoadBalanceRules, which produces the returned list. The
                // using block disposes the results once that call returns. Without a queue, rows
                // are loaded straight into a ChartList.
                if (queue != null)
                {
                    using (ChartResults results = dataOperation.CreateResults<ChartResults>(new CompiledOperation(query, variableParameters)))
                    {
                        queryResult = WorkflowUtility.ApplyLoadBalanceRules(this._session, results, queue.ID);
                    }
                }
                else
                {
                    queryResult = dataOperation.SelectList<ChartList>(new CompiledOperation(query.ToString(), variableParameters));
                }
            }

            return queryResult;
        }

        /// <summary>
        /// Coding variant: lists charts from the coding-flow table whose analysis row is InAnalysis
        /// and whose flow entry is not completed and is assigned to this user or to user 0. Charts
        /// are matched by chart ID number and merge history, as in GetChartsForAnalysis. An
        /// optional workflow queue narrows the list to that queue's life cycle and state. Results
        /// come back priority-first.
        /// </summary>
        internal ChartList GetChartsForCodingAnalysis(MedicalRecordsPrivilegeType accessType, long userID, string chartNumber, IQueue workflowQueue)
        {
            //SDW4 ASR,ATU -> SDW Base 4.0 cannot do Code and Analysis.
            // Users running ASR and ATU who are code analysts will have to have 
            // two users: One for ASR/ATU, one for Code and Analysis

            char[] delimiters = new char[] { '*', '?' };
            var query = new StringBuilder(256);
            var dbParams = new List<ParameterInfo>();

            //Append the select fields and join tables for the query.
            query.Append($"SELECT DISTINCT chart.*, ccf.{chartcodeflow.Columns.CODINGFLOWNUM}, ccf.{chartcodeflow.Columns.CODINGQUEUENUM}, ccf.{chartcodeflow.Columns.USERNUM}, ccf.{chartcodeflow.Columns.ENTRYDATE}, ccf.{chartcodeflow.Columns.ISCOMPLETED}, ccf.{chartcodeflow.Columns.STATENUM}, ccf.{chartcodeflow.Columns.PROCESSPRIORITY} ");
            // ccf and chart are listed with a comma, so their join condition is not in the FROM
            // clause. It is added to the WHERE clause further down and must stay there, or every
            // flow row would pair with every chart.
            query.Append($"FROM dranerel.chartcodeflow ccf, dranerel.chart chart ");
            query.Append($"LEFT OUTER JOIN dranerel.chtextension chtextension ON chart.{chart.Columns.CHTNUM} = chtextension.{chtextension.Columns.CHTNUM} ");
            query.Append($"LEFT OUTER JOIN dranerel.chartaccess chartaccess ON chart.{chart.Columns.CHTNUM} = chartaccess.{chartaccess.Columns.CHTNUM} AND chartaccess.{chartaccess.Columns.USERNUM} = {userID} ");
            query.Append($"LEFT OUTER JOIN dranerel.consltphysacc consltphyacc ON chart.{chart.Columns.CHTNUM} = consltphyacc.{consltphysacc.Columns.CHTNUM} AND consltphyacc.{consltphysacc.Columns.CONSULTPHYSNUM} = {userID} ");
            query.Append($" WHERE chart.{chart.Columns.MRCONTROLSYS} = {Convert.ToInt64(MedicalControlSystem.MRMS)} "); // MRMS ATU
            // Only charts whose analysis row is InAnalysis qualify. The subquery joins the
            // unaliased dranerel.chart table.
            query.Append($"AND chart.{chartanalysis.Columns.CHTNUM} IN ( SELECT anlys.{chartanalysis.Columns.CHTNUM} FROM  dranerel.chartanalysis anlys ");
            query.Append($"INNER JOIN dranerel.chart ON chart.{chart.Columns.CHTNUM} = anlys.{chartanalysis.Columns.CHTNUM} ");
            query.Append($"AND (anlys.{chartanalysis.Columns.CHTSTATUS} =  {(ushort)ChartStatus.InAnalysis}) ) ");
            if (chartNumber.IndexOfAny(delimiters) > -1)
            {
                throw new MedicalRecordsException(Strings.GetString("STR_UC_WARNING_CONTAINS_WILDCARDS"));
            }

            query.Append($"AND (chart.{chart.Columns.CHTIDNUMBER} = ? ");
            dbParams.Add(new ParameterInfo(DataType.Varchar, 20, chartNumber));

            // Here the chart number goes in the first sequence and the second is empty. The
            // returned chart IDs are ORed into the same group as the chart ID number test.
            var mergedChartIdNumbers = ChartHistory.GetChartIDsForMergedChartIDNumbers(this._session.DataSourceName, EnumerableUtils.AsEnumerable(chartNumber), Enumerable.Empty<String>());
            foreach (long chartId in mergedChartIdNumbers)
            {
                query.Append($" OR chart.{chart.Columns.CHTNUM} = {chartId}");
            }

            query.Append(")");

            //Append Facility, Unit, and, VIP-level restrictions to the query.
            appendFacilityRestrictions(query, "chart");
            appendUnitRestrictions(query, "chart");
            appendVIPChartRestrictions(Database.Properties, query, userID);
            // In the path from GetChartsForAnalysis, accessType is always ChartCoding, so queue
            // restrictions are applied to the ccf alias.
            if (MedicalRecordsPrivilegeType.ChartCoding == accessType)
            {
                //Only apply worklist restrictions for sdwCoding.
                appendQueueRestrictions(query, "ccf");
            }

            // Completes the ccf-to-chart pairing begun by the comma join in the FROM clause.
            query.Append($"AND (chart.{chart.Columns.CHTNUM} = ccf.{chartcodeflow.Columns.CHTNUM} ) ");
            // Convert.ToInt32(true) is 1, so this keeps flow rows whose completion flag is
            // anything other than 1.
            query.Append($"AND (ccf.{chartcodeflow.Columns.ISCOMPLETED} <> {Convert.ToInt32(true)}) ");
            // A user number of 0 is accepted alongside the caller's own, so rows holding 0 in that
            // column are returned to every user.
            query.Append($"AND ((ccf.{chartcodeflow.Columns.USERNUM} = {userID}) OR (ccf.{chartcodeflow.Columns.USERNUM} = {0})) ");

            // With a queue, only flow rows in its life cycle whose state column equals the queue
            // ID are kept. With null, flow rows from every queue qualify.
            if (workflowQueue != null)
            {
                query.Append($"AND (ccf.{chartcodeflow.Columns.LCNUM} = {workflowQueue.LifeCycleID}) ");
                query.Append($"AND (ccf.{chartcodeflow.Columns.STATENUM} = {workflowQueue.ID}) ");
            }
            // Example: flow rows with priority 5 entered later, priority 5 entered earlier, and
            // priority 3 come back as 5-earlier, 5-later, 3.
            query.Append($"ORDER BY ccf.{chartcodeflow.Columns.PROCESSPRIORITY} DESC, ccf.{chartcodeflow.Columns.ENTRYDATE} ASC");
            DataOperation dataOperation = NewDataOperation();
            return dataOperation.SelectList<ChartList>(new CompiledOperation(query.ToString(), dbParams));
        }

        /// <summary>
        /// Lists charts in one coding queue that are assigned to exactly this user, not completed,
        /// InAnalysis, and have no matching row from the user chart hold join. User 0 is not
        /// accepted here, and the list is ordered by MPI number without load balancing.
        /// </summary>
        internal ChartList GetNonWorkflowCodingCharts(long userID, Int64 queueID)
        {
            var query = new StringBuilder(256);
            //Append the select fields and join tables for the query.
            query.AppendFormat("SELECT chart.*, chartcodeflow.{0}, chartcodeflow.{1}, chartcodeflow.{2}, chartcodeflow.{3}, chartcodeflow.{4}, {5}, medpayor.{6}, medservice.{7} ",
                               chartcodeflow.Columns.CODINGFLOWNUM, // CGFMWSTATUS
                               chartcodeflow.Columns.CODINGQUEUENUM, // CGFMWQUEVNS
                               chartcodeflow.Columns.USERNUM, // USERNUM
                               chartcodeflow.Columns.ENTRYDATE, // MWORKLISTGEN
                               chartcodeflow.Columns.ISCOMPLETED, // CGFMWORKITEMCOMPLETE
                               chtextensionprops.GetChartExtensionColumns("chtextension"), // BILLCLASS, EPIC_MSE_EVAL_TYPE_C, EPIC_MSE_EVAL_TYPE_NAME, STATUSFLAG, STATUSCHANGEDATE
                               medpayor.Columns.MEDPAYORDESC,
                               medservice.Columns.MEDSERVICEDESC);
            query.AppendFormat("FROM dranerel.chart chart INNER JOIN dranerel.chartcodeflow chartcodeflow ON chart.{0} = chartcodeflow.{1} ",
                               chart.Columns.CHTNUM, chartcodeflow.Columns.CHTNUM);
            query.AppendFormat("LEFT JOIN dranerel.chtextension chtextension ON chart.{0} = chtextension.{1} ",
                               chart.Columns.CHTNUM, chtextension.Columns.CHTNUM);
            query.AppendFormat("LEFT JOIN dranerel.medservice medservice ON chtextension.{0} = medservice.{1} ",
                               chtextension.Columns.MEDSERVICENUM, medservice.Columns.MEDSERVICENUM);
            query.AppendFormat("LEFT JOIN dranerel.medpayor medpayor ON chtextension.{0} = medpayor.{1} ",
                               chtextension.Columns.MEDPAYORNUM, medpayor.Columns.MEDPAYORNUM);
            // The hold join is built from the user, the queue number and the coding queue type.
            // The WHERE clause later tests mrusercharthold.chtnum, so the fragment must expose
            // that alias.
            query.Append(buildUserChartHoldLeftOuterJoin(userID, queueID, ChartHoldQueueType.CodingQueue));

            //Append the where clause for the query.
            query.AppendFormat("WHERE chart.{0} = {1} ",
                               chart.Columns.MRCONTROLSYS,
                               Convert.ToInt64(MedicalControlSystem.MRMS));
            query.AppendFormat("AND (chartcodeflow.{0} = {1}) ",
                               chartcodeflow.Columns.CODINGQUEUENUM, queueID);
            // Correlated subquery: the chart is kept only if its own chartanalysis row has status
            // InAnalysis.
            query.AppendFormat("AND chart.{0} IN ( SELECT chartanalysis.{1} FROM  dranerel.chartanalysis chartanalysis ",
                               chartanalysis.Columns.CHTNUM,
                               chartanalysis.Columns.CHTNUM);
            query.AppendFormat("WHERE (chartanalysis.{0} =  chart.{0}) ",
                               chartanalysis.Columns.CHTNUM,
                               chart.Columns.CHTNUM);
            query.AppendFormat("AND (chartanalysis.{0} =  {1}) ) ",
                               chartanalysis.Columns.CHTSTATUS,
                               (ushort)ChartStatus.InAnalysis);

            appendFacilityRestrictions(query, "chart");
            appendUnitRestrictions(query, "chart");
            query.AppendFormat("AND (chart.{0} = chartcodeflow.{1}) ",
                               chart.Columns.CHTNUM, chartcodeflow.Columns.CHTNUM);
            query.AppendFormat("AND (chartcodeflow.{0} <> {1}) ",
                               chartcodeflow.Columns.ISCOMPLETED, Convert.ToInt32(true));
            // Unlike GetChartsForCodingAnalysis, only rows assigned to this exact user pass.
            query.AppendFormat("AND (chartcodeflow.{0} = {1}) ",
                               chartcodeflow.Columns.USERNUM, userID);
            // Anti-join: a chart is returned only when the hold join found no row for it.
            query.Append("AND mrusercharthold.chtnum IS NULL ");
            //Sort by mpinumber for non-workflow mode, because the charts
            // are still in the chart list upstairs, not the worklist upstairs
            query.AppendFormat("ORDER BY chart.{0}",
                               chart.Columns.MPINUMBER);

            return NewDataOperation().SelectList<ChartList>(query.ToString(), 0);
        }

        /// <summary>
        /// Runs the same query as GetNonWorkflowCodingCharts but also selects the state column. It
        /// filters by the queue's life cycle and state instead of the coding queue number.
        /// workflowQueue must not be null, since its ID is read while the text is built.
        /// </summary>
        internal ChartList GetWorkflowCodingCharts(long userID, IQueue workflowQueue)
        {
            var query = new StringBuilder(256);
            //Append the select fields and join tables for the query.
            query.AppendFormat("SELECT chart.*, chartcodeflow.{0}, chartcodeflow.{1}, chartcodeflow.{2}, chartcodeflow.{3}, chartcodeflow.{4}, chartcodeflow.{5}, {6}, medpayor.{7}, medservice.{8} ",
                               chartcodeflow.Columns.CODINGFLOWNUM, // CGFMWSTATUS
                               chartcodeflow.Columns.CODINGQUEUENUM, // CGFMWQUEVNS
                               chartcodeflow.Columns.USERNUM, // USERNUM
                               chartcodeflow.Columns.ENTRYDATE, // MWORKLISTGEN
                               chartcodeflow.Columns.ISCOMPLETED, // CGFMWORKITEMCOMPLETE
                               chartcodeflow.Columns.STATENUM, // CGFMWLISTVLNS
                               chtextensionprops.GetChartExtensionColumns("chtextension"), // BILLCLASS, EPIC_MSE_EVAL_TYPE_C, EPIC_MSE_EVAL_TYPE_NAME, STATUSFLAG, STATUSCHANGEDATE
                               medpayor.Columns.MEDPAYORDESC,
                               medservice.Columns.MEDSERVICEDESC);
            query.AppendFormat("FROM dranerel.chart chart INNER JOIN dranerel.chartcodeflow chartcodeflow ON chart.{0} = chartcodeflow.{1} ",
                               chart.Columns.CHTNUM, chartcodeflow.Columns.CHTNUM);
            query.AppendFormat("LEFT JOIN dranerel.chtextension chtextension ON chart.{0} = chtextension.{1} ",
                               chart.Columns.CHTNUM, chtextension.Columns.CHTNUM);
            query.AppendFormat("LEFT JOIN dranerel.medservice medservice ON chtextension.{0} = medservice.{1} ",
                               chtextension.Columns.MEDSERVICENUM, medservice.Columns.MEDSERVICENUM);
            query.AppendFormat("LEFT JOIN dranerel.medpayor medpayor ON chtextension.{0} = medpayor.{1} ",
                               chtextension.Columns.MEDPAYORNUM, medpayor.Columns.MEDPAYORNUM);
            // Here the hold join is keyed on the workflow queue's ID rather than a coding queue
            // number.
            query.Append(buildUserChartHoldLeftOuterJoin(userID, workflowQueue.ID, ChartHoldQueueType.CodingQueue));

            //Append the where clause for the query.
            query.AppendFormat("WHERE chart.{0} = {1} ",
                               chart.Columns.MRCONTROLSYS,
                               Convert.ToInt64(MedicalControlSystem.MRMS));
            // The life cycle and state filters together pin the flow row to this workflow queue.
            query.AppendFormat("AND (chartcodeflow.{0} = {1}) ",
                               chartcodeflow.Columns.LCNUM, workflowQueue.LifeCycleID);
            query.AppendFormat("AND (chartcodeflow.{0} = {1}) ",
                               chartcodeflow.Columns.STATENUM, workflowQueue.ID);
            query.AppendFormat("AND chart.{0} IN ( SELECT chartanalysis.{1} FROM  dranerel.chartanalysis chartanalysis ",
                               chartanalysis.Columns.CHTNUM,
                               chartanalysis.Columns.CHTNUM);
            query.AppendFormat("WHERE (chartanalysis.{0} =  chart.{0}) ",
                               chartanalysis.Columns.CHTNUM,
                               chart.Columns.CHTNUM);
            query.AppendFormat("AND (chartanalysis.{0} =  {1}) ) ",
                               chartanalysis.Columns.CHTSTATUS,
                               (ushort)ChartStatus.InAnalysis);

            appendFacilityRestrictions(query, "chart");
            appendUnitRestrictions(query, "chart");
            query.AppendFormat("AND (chart.{0} = chartcodeflow.{1}) ",
                               chart.Columns.CHTNUM, chartcodeflow.Columns.CHTNUM);
            query.AppendFormat("AND (chartcodeflow.{0} <> {1}) ",
                               chartcodeflow.Columns.ISCOMPLETED, Convert.ToInt32(true));
            query.AppendFormat("AND (chartcodeflow.{0} = {1}) ",
                               chartcodeflow.Columns.USERNUM, userID);
            // As in the non-workflow list, any chart with a matching hold row is dropped and the
            // rest are sorted by MPI number.
            query.Append("AND mrusercharthold.chtnum IS NULL ");
            query.AppendFormat("ORDER BY chart.{0}",
                               chart.Columns.MPINUMBER);

            return NewDataOperation().SelectList<ChartList>(query.ToString(), 0);
        }

        /// <summary>
        /// Coding lookup driven by an optional analyst work rule and sort order. It lists this
        /// user's incomplete InAnalysis flow rows and skips charts with a qualifying hold row. It
        /// can be limited to a workflow queue and to the rule's facility plus its admit type or
        /// department.
        /// </summary>
        internal ChartList GetChartsForCodingAnalysis(long userID, WorkOrder order,
                                               AnalystWorkRule workRule, IQueue workflowQueue)
        {
            var queryResult = new ChartList();

            var query = new StringBuilder(256);
            //Append the select fields and join tables for the query.
            query.AppendFormat("SELECT chart.*, ccf.{0}, ccf.{1}, ccf.{2}, ccf.{3}, ccf.{4}, ccf.{5}, {6}, payor.medpayordesc, service.medservicedesc ",
                               chartcodeflow.Columns.CODINGFLOWNUM,
                               chartcodeflow.Columns.CODINGQUEUENUM,
                               chartcodeflow.Columns.USERNUM,
                               chartcodeflow.Columns.ENTRYDATE,
                               chartcodeflow.Columns.ISCOMPLETED,
                               chartcodeflow.Columns.STATENUM,
                               chtextensionprops.GetChartExtensionColumns("ce")); // BILLCLASS, EPIC_MSE_EVAL_TYPE_C, EPIC_MSE_EVAL_TYPE_NAME, STATUSFLAG, STATUSCHANGEDATE
            query.AppendFormat(" FROM dranerel.chart chart INNER JOIN dranerel.chartcodeflow ccf ON chart.{0} = ccf.{1}", chart.Columns.CHTNUM, chartcodeflow.Columns.CHTNUM);
            query.AppendFormat(" LEFT JOIN dranerel.chtextension ce ON chart.{0} = ce.{1}", chart.Columns.CHTNUM, chtextension.Columns.CHTNUM);
            query.AppendFormat(" LEFT JOIN dranerel.medservice service ON ce.{0} = service.{1}", chtextension.Columns.MEDSERVICENUM, medservice.Columns.MEDSERVICENUM);
            query.AppendFormat(" LEFT JOIN dranerel.medpayor payor ON ce.{0} = payor.{1}", chtextension.Columns.MEDPAYORNUM, medpayor.Columns.MEDPAYORNUM);
            // A hold row counts only when its status is not HeldStatus and it belongs to this user
            // in the coding queue. The later "ch.chtnum IS NULL" test drops every chart that has
            // such a row.
            query.AppendFormat(" LEFT OUTER JOIN dranerel.mrusercharthold ch ON (ch.chtnum = chart.chtnum AND ch.status <> {0} AND ch.usernum = {1} AND ch.queuetype = {2}) ",
                              (int)ChartHoldStatus.HeldStatus, userID, (int)ChartHoldQueueType.CodingQueue);

            //Append the where clause for the query.
            query.AppendFormat(" WHERE chart.{0} = {1} ",
                               chart.Columns.MRCONTROLSYS,
                               Convert.ToInt64(MedicalControlSystem.MRMS));
            // A null queue leaves the life cycle and state unfiltered, so flow rows from every
            // queue qualify.
            if (workflowQueue != null)
            {
                query.AppendFormat("AND (ccf.{0} = {1}) ",
                                   chartcodeflow.Columns.LCNUM,
                                   workflowQueue.LifeCycleID);
                query.AppendFormat("AND (ccf.{0} = {1}) ",
                                   chartcodeflow.Columns.STATENUM,
                                   workflowQueue.ID);
            }
            // Correlated subquery keeping only charts whose own analysis row is InAnalysis.
            query.AppendFormat("AND chart.{0} IN ( SELECT anlys.{1} FROM  dranerel.chartanalysis anlys ",
                               chartanalysis.Columns.CHTNUM,
                               chartanalysis.Columns.CHTNUM);
            query.AppendFormat("WHERE (anlys.{0} =  chart.{0}) ",
                               chartanalysis.Columns.CHTNUM,
                               chart.Columns.CHTNUM);
            query.AppendFormat("AND (anlys.{0} =  {1}) )",
                               chartanalysis.Columns.CHTSTATUS,
                               (ushort)ChartStatus.InAnalysis);

            appendFacilityRestrictions(query, "chart");
            appendUnitRestrictions(query, "chart");
            query.AppendFormat("AND (chart.{0} = ccf.{1}) ",
                               chart.Columns.CHTNUM, chartcodeflow.Columns.CHTNUM);
            query.AppendFormat("AND (ccf.{0} <> {1}) ",
                               chartcodeflow.Columns.ISCOMPLETED, Convert.ToInt32(true));
            // Only rows assigned to exactly this user pass; user 0 is not accepted here.
            query.AppendFormat("AND (ccf.{0} = {1}) ",
                               chartcodeflow.Columns.USERNUM, userID);
            query.Append(" AND ch.chtnum IS NULL ");
            // Every rule limits the list to its facility; FacilityAdmit adds the admit type,
            // FacilityDept adds the department, and other rule types add nothing more. Example: a
            // FacilityDept rule with facility 4 and department 12 appends "AND (chart.FACILITYNUM
            // = 4) AND (chart.DPTNUM = 12)".
            if (workRule != null)
            {
                query.AppendFormat("AND (chart.{0} = {1}) ",
                                   chart.Columns.FACILITYNUM,
                                   workRule.FacilityID);

                //Also need to append AND's for Admit Type or Department
                switch (workRule.Type)
                {
                    case WorkRuleType.FacilityAdmit:
                        query.AppendFormat("AND (chart.{0} = {1}) ",
                                           chart.Columns.ADMITTYPENUM,
                                           workRule.AdmitTypeID);
                        break;
                    case WorkRuleType.FacilityDept:
                        query.AppendFormat("AND (chart.{0} = {1}) ",
                                           chart.Columns.DPTNUM,
                                           workRule.DepartmentID);
                        break;
                }
                // An explicit order wins, and only WorkOrder.None falls back to the rule's
                // SortType. Without a rule, None is passed on unchanged.
                if (order == WorkOrder.None)
                {
                    order = workRule.SortType;
                }
            }

            // getOrderByClause receives both aliases, so the sort it builds can refer to chart or
            // coding-flow columns. Its text is appended last.
            string orderBy = getOrderByClause(order, "chart", "ccf");
            query.Append(orderBy);

            queryResult = NewDataOperation().SelectList<ChartList>(query.ToString(), 0);
            return queryResult;
        }

    }
}

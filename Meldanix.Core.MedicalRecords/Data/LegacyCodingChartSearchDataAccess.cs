/*
 * Builds and runs the chart searches behind the coder views: charts assigned to a coder, charts
 * with no coder, and charts whose coder was cleared. Each search starts from the chart table
 * joined to its extension, adds view-specific tables, and joins the diagnosis, old record number,
 * procedure and consulting physician tables only when the matching search property is set. Shared
 * search-field conditions from the base class are then extended with view-specific filters before
 * the query runs. The unassigned view shares one private builder across its list, count and
 * column-result methods, so all three apply identical filters.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System;

using Meldanix.Common.MedicalRecords;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using OrderType = Meldanix.Data.Legacy.OrderType;
using FenteLor;
using Meldanix.Types;

namespace Meldanix.Core.MedicalRecords.Data
{
    /// <summary>
    /// Legacy data access class for chart searches for coding-related views.
    /// </summary>
    internal class LegacyCodingChartSearchDataAccess : LegacyChartSearchDataAccess
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LegacyCodingChartSearchDataAccess"/> class.
        /// </summary>
        /// <param name="session">The session to use when performing any required data queries.</param>
        public LegacyCodingChartSearchDataAccess(Session session) : base(session) { }

        /// <summary>
        /// Get the charts that should be displayed on Coder My Assignments view.
        /// </summary>
        /// <param name="properties">Search Properties.</param>
        /// <returns>Charts to display on Coder My Assignments view.</returns>
        public ChartList GetAssignedCharts(ChartSearchProperties properties)
        {
            // Stays false unless an optional join is added below; each optional join switches the
            // query to distinct results, so that if a joined table holds several rows for one
            // chart, that chart is still asked for once.
            bool useDistinct = false;

            JoinTable jChart = new JoinTable(typeof(chart));
            JoinTable jChartAnalysis = new JoinTable(typeof(chartanalysis));
            JoinTable jChartCodeFlow = new JoinTable(typeof(chartcodeflow));
            JoinTable jChtExtension = new JoinTable(typeof(chtextension));
            JoinTable jConsltPhysicianAccess = new JoinTable(typeof(consltphysacc));
            JoinTable jDiagnosis = new JoinTable(typeof(diagnosis));
            JoinTable jMedicalRecordHistory = new JoinTable(typeof(medrechistory));
            JoinTable jProcedure = new JoinTable(typeof(medprocedure));

            // Each join helper takes the join built so far and returns an extended one, so the
            // result must be reassigned every time; the chart analysis and code flow tables are
            // always joined because the filters below read them unconditionally.
            Join join = getAdHocJoin(jChart, jChtExtension);
            join = getChartAnalysisJoin(join, jChart, jChartAnalysis);
            join = getChartCodeFlowJoin(join, jChart, jChartCodeFlow);

            // The optional joins are keyed on the same properties the search-field constraints
            // read, so a set property brings in its table before any condition refers to it.
            if (!Meldanix.StringUtils.IsNullOrEmpty(properties.DiagnosisCode))
            {
                join = getDiagnosisJoin(join, jChart, jDiagnosis);
                useDistinct = true;
            }
            if (!Meldanix.StringUtils.IsNullOrEmpty(properties.MedicalRecordNumberOld))
            {
                join = getMRNOldJoin(join, jChart, jMedicalRecordHistory);
                useDistinct = true;
            }
            if (!Meldanix.StringUtils.IsNullOrEmpty(properties.ProcedureCode))
            {
                join = getProcedureJoin(join, jChart, jProcedure);
                useDistinct = true;
            }
            if (properties.ConsultingPhysicianID != null)
            {
                join = getConsultPhysicianAccessJoin(join, jChart, jConsltPhysicianAccess);
                useDistinct = true;
            }

            // The view-specific conditions below are appended to this clause, so they are combined
            // with whatever search-field conditions it already holds.
            var joinWhereClause = getSearchFieldConstraints(properties, jChart, jChtExtension, jMedicalRecordHistory, jDiagnosis, jProcedure, jConsltPhysicianAccess);

            // Only charts whose analysis status equals the Coding status value are returned,
            // whatever other properties are set.
            joinWhereClause.Add(jChartAnalysis[chartanalysis.Columns.CHTSTATUS], Convert.ToInt64(ChartAnalysisStatus.Coding));
            if (properties.CoderID != null)
            {
                addDropDownValueConstraint(joinWhereClause, jChartCodeFlow[chartcodeflow.Columns.USERNUM], (long)properties.CoderID);
            }
            if (properties.CodingQueueID != null)
            {
                // The queue ID is matched against a different column depending on the session's
                // coding system: the code-flow state number for workflow coding, the coding queue
                // number otherwise.
                if (WorkflowUtility.IsWorkflowCodingSystem(Session) == true)
                {
                    addDropDownValueConstraint(joinWhereClause, jChartCodeFlow[chartcodeflow.Columns.STATENUM], (long)properties.CodingQueueID);
                    // In the workflow branch, rows whose state number is zero are excluded as
                    // well, on top of the drop-down value constraint.
                    joinWhereClause.Add(jChartCodeFlow[chartcodeflow.Columns.STATENUM], 0, Operator.NotEqual);
                }
                else
                {
                    addDropDownValueConstraint(joinWhereClause, jChartCodeFlow[chartcodeflow.Columns.CODINGQUEUENUM], (long)properties.CodingQueueID);
                }
            }

            // The control-system constraint is added last, after every user-driven filter.
            addMRControlSysConstraint(joinWhereClause, jChart);

            // The maximum-results property is passed through, so the base class decides how a null
            // or zero limit is treated.
            return GetChartList(join, joinWhereClause, useDistinct, properties.MaximumSearchResults);
        }

        /// <summary>
        /// Get the charts that should be displayed on Coder Unassigned Docs view.
        /// </summary>
        /// <param name="properties">Search Properties.</param>
        /// <returns>Charts to display on Coder Unassigned Docs view.</returns>
        public ChartList GetUnassignedCharts(ChartSearchProperties properties)
        {
            bool useDistinct = false;
            Join join; JoinWhereClause joinWhereClause;
            // The initial false is overwritten, because the builder's out parameter always sets
            // the flag to true.
            GetUnassignedChartsJoin(properties, out useDistinct, out join, out joinWhereClause);
            return GetChartList(join, joinWhereClause, useDistinct, properties.MaximumSearchResults);
        }

        /// <summary>
        /// Get max result of charts that should be displayed on Coder Unassigned Docs view.
        /// </summary>
        /// <param name="properties">Search Properties.</param>
        /// <returns>Max results of charts that should be displayed on Coder Unassigned Docs view.</returns>
        public Int64 GetUnassignedChartMaxResults(ChartSearchProperties properties)
        {
            bool useDistinct = false;
            Join join; JoinWhereClause joinWhereClause;
            GetUnassignedChartsJoin(properties, out useDistinct, out join, out joinWhereClause);
            // Counting over the same join and where clause as the list method means the count
            // reflects the same filters, without the result cap.
            return base.GetChartCount(join, joinWhereClause, useDistinct);
        }

        /// <summary>
        /// Get the charts columns that should be displayed on Coder Unassigned Docs view.
        /// </summary>
        /// <param name="properties">Search Properties.</param>
        /// <returns>Charts columns that should be displayed on Coder Unassigned Docs view.</returns>
        public ChartResults GetUnassignedChartResults(ChartSearchProperties properties)
        {
            bool useDistinct = false;
            Join join; JoinWhereClause joinWhereClause;
            GetUnassignedChartsJoin(properties, out useDistinct, out join, out joinWhereClause);

            // An empty order clause is passed, so no ordering is requested for the column results.
            var joinOrderClause = new JoinOrderClause();

            return base.GetChartResults(join, joinWhereClause, joinOrderClause, useDistinct);
        }

        /// <summary>
        /// Produces the join, where clause and distinct flag for the unassigned coder view; the
        /// list, count and column-result methods all call it so their filters cannot drift apart.
        /// </summary>
        private void GetUnassignedChartsJoin(ChartSearchProperties properties, out bool useDistinct, out Join join, out JoinWhereClause joinWhereClause)
        {
            // Unlike the assigned view, distinct is always requested here, whether or not any
            // optional join is added.
            useDistinct = true;

            JoinTable jChart = new JoinTable(typeof(chart));
            JoinTable jChartAccess = new JoinTable(typeof(chartaccess));
            JoinTable jChartAnalysis = new JoinTable(typeof(chartanalysis));
            JoinTable jChartCodeFlow = new JoinTable(typeof(chartcodeflow));
            JoinTable jChtExtension = new JoinTable(typeof(chtextension));
            JoinTable jConsltPhysicianAccess = new JoinTable(typeof(consltphysacc));
            JoinTable jDiagnosis = new JoinTable(typeof(diagnosis));
            JoinTable jMedicalRecordHistory = new JoinTable(typeof(medrechistory));
            JoinTable jProcedure = new JoinTable(typeof(medprocedure));

            join = getAdHocJoin(jChart, jChtExtension);
            join = getChartAnalysisJoin(join, jChart, jChartAnalysis);
            join = getChartCodeFlowJoin(join, jChart, jChartCodeFlow);
            // The VIP access join is always added, and its chart access and consulting physician
            // tables are reused by the VIP constraint at the end.
            join = GetVIPChartAccessJoin(join, jChart, jChartAccess, jConsltPhysicianAccess);

            if (!Meldanix.StringUtils.IsNullOrEmpty(properties.DiagnosisCode))
            {
                join = getDiagnosisJoin(join, jChart, jDiagnosis);
            }
            if (!Meldanix.StringUtils.IsNullOrEmpty(properties.MedicalRecordNumberOld))
            {
                join = getMRNOldJoin(join, jChart, jMedicalRecordHistory);
            }
            if (!Meldanix.StringUtils.IsNullOrEmpty(properties.ProcedureCode))
            {
                join = getProcedureJoin(join, jChart, jProcedure);
            }
            if (properties.ConsultingPhysicianID != null)
            {
                join = getConsultPhysicianAccessJoin(join, jChart, jConsltPhysicianAccess);
            }

            joinWhereClause = getSearchFieldConstraints(properties, jChart, jChtExtension, jMedicalRecordHistory, jDiagnosis, jProcedure, jConsltPhysicianAccess);

            joinWhereClause.Add(jChartAnalysis[chartanalysis.Columns.CHTSTATUS], Convert.ToInt64(ChartAnalysisStatus.Coding));
            // Only code-flow rows whose user number is zero match, which is what separates this
            // view from the assigned view filtered by coder.
            joinWhereClause.Add(jChartCodeFlow[chartcodeflow.Columns.USERNUM], 0);
            if (properties.CodingQueueID != null)
            {
                // Here the queue ID is always matched on the coding queue number, with no
                // workflow-system check as in the assigned view.
                addDropDownValueConstraint(joinWhereClause, jChartCodeFlow[chartcodeflow.Columns.CODINGQUEUENUM], (long)properties.CodingQueueID);
            }
            if (properties.WorkflowQueueID != null)
            {
                // The workflow queue ID is added as a plain equality on the state number rather
                // than through the drop-down helper.
                joinWhereClause.Add(jChartCodeFlow[chartcodeflow.Columns.STATENUM], properties.WorkflowQueueID);
            }

            // Facility, unit, the session's coding queues, control system and VIP access are all
            // AND-ed onto the clause after the user filters.
            AddFacilityConstraint(joinWhereClause, jChart);
            AddUnitConstraint(joinWhereClause, jChart);
            AddCodingQueueConstraint(joinWhereClause, jChartCodeFlow);
            addMRControlSysConstraint(joinWhereClause, jChart);
            AddVIPChartAccessConstraint(joinWhereClause, jChart, jChtExtension, jChartAccess, jConsltPhysicianAccess);
        }

        /// <summary>
        /// Get the charts that should be displayed on Coder My History view.
        /// </summary>
        /// <param name="properties">Search Properties.</param>
        /// <returns>Charts to display on Coder My History view.</returns>
        public ChartList GetUnassignedHistoryCharts(ChartSearchProperties properties)
        {
            // Distinct is requested only when an optional join is added, as in the assigned view.
            bool useDistinct = false;

            JoinTable jChart = new JoinTable(typeof(chart));
            JoinTable jChartCodingHistory = new JoinTable(typeof(chartcodehist));
            JoinTable jChartChangeHistory = new JoinTable(typeof(chartchangehist));
            JoinTable jChtExtension = new JoinTable(typeof(chtextension));
            JoinTable jConsltPhysicianAccess = new JoinTable(typeof(consltphysacc));
            JoinTable jDiagnosis = new JoinTable(typeof(diagnosis));
            JoinTable jMedicalRecordHistory = new JoinTable(typeof(medrechistory));
            JoinTable jProcedure = new JoinTable(typeof(medprocedure));
            JoinTable jUserAccount = new JoinTable(typeof(useraccount));

            Join join = getAdHocJoin(jChart, jChtExtension);
            join = getChartChangeHistoryJoin(join, jChart, jChartChangeHistory);
            join = getChartCodingHistoryJoin(join, jChart, jChartCodingHistory);
            // The user account table is joined to the change history row, not the chart, so the
            // user-type filter applies to the user recorded on the change.
            join = getUserAccountJoin(join, jChartChangeHistory, jUserAccount);

            if (!Meldanix.StringUtils.IsNullOrEmpty(properties.DiagnosisCode))
            {
                join = getDiagnosisJoin(join, jChart, jDiagnosis);
                useDistinct = true;
            }
            if (!Meldanix.StringUtils.IsNullOrEmpty(properties.MedicalRecordNumberOld))
            {
                join = getMRNOldJoin(join, jChart, jMedicalRecordHistory);
                useDistinct = true;
            }
            if (!Meldanix.StringUtils.IsNullOrEmpty(properties.ProcedureCode))
            {
                join = getProcedureJoin(join, jChart, jProcedure);
                useDistinct = true;
            }
            if (properties.ConsultingPhysicianID != null)
            {
                join = getConsultPhysicianAccessJoin(join, jChart, jConsltPhysicianAccess);
                useDistinct = true;
            }

            var joinWhereClause = getSearchFieldConstraints(properties, jChart, jChtExtension, jMedicalRecordHistory, jDiagnosis, jProcedure, jConsltPhysicianAccess);

            // A change-history row matches only when it is a coder change that moved the chart
            // from a nonzero user number to zero, and its joined user account is not of the
            // Enterprise type.
            joinWhereClause.Add(jChartChangeHistory[chartchangehist.Columns.CHANGETYPE], Convert.ToInt64(ChartChangeHistoryType.CoderChange));
            joinWhereClause.Add(jChartChangeHistory[chartchangehist.Columns.PREVUSERNUM], 0, Operator.NotEqual);
            joinWhereClause.Add(jChartChangeHistory[chartchangehist.Columns.NEWUSERNUM], 0);
            joinWhereClause.Add(jUserAccount[useraccount.Columns.USERTYPE], UserType.Enterprise, Operator.NotEqual);

            if (properties.CoderID != null)
            {
                // The coder filter is applied to the user who made the change, not to the chart's
                // current coder.
                addDropDownValueConstraint(joinWhereClause, jChartChangeHistory[chartchangehist.Columns.CHANGEUSERNUM], (long)properties.CoderID);
            }

            addMRControlSysConstraint(joinWhereClause, jChart);

            var joinOrderClause = new JoinOrderClause();
            // Results are grouped by the changing user and, within each user, listed newest change
            // first.
            joinOrderClause.Add(jChartChangeHistory[chartchangehist.Columns.CHANGEUSERNUM]);
            joinOrderClause.Add(jChartChangeHistory[chartchangehist.Columns.CHANGEDATE], OrderType.Descending);

            return GetChartList(join, joinWhereClause, joinOrderClause, useDistinct, properties.MaximumSearchResults);
        }

        /// <summary>
        /// Restricts code-flow rows to the coding queues returned for the session; when that list
        /// is empty, only rows with coding queue number zero match.
        /// </summary>
        private void AddCodingQueueConstraint(JoinWhereClause joinWhereClause, JoinTable jChartCodeFlow)
        {
            CodingQueueList queues = CodingQueue.GetQueuesForSession(Session);
            if (queues.IsEmpty)
            {
                joinWhereClause.Add(jChartCodeFlow[chartcodeflow.Columns.CODINGQUEUENUM], 0);
            }
            else
            {
                // For queues with IDs 3 and 7 this builds the group queue = 3 OR queue = 7, which
                // is then AND-ed into the main clause so any earlier queue filter must also hold.
                JoinWhereClause orWhere = new JoinWhereClause();
                foreach (CodingQueue queue in queues)
                {
                    orWhere.Add(jChartCodeFlow[chartcodeflow.Columns.CODINGQUEUENUM], queue.ID, Connector.Or);
                }
                joinWhereClause.Add(orWhere, Connector.And);
            }
        }
    }
}

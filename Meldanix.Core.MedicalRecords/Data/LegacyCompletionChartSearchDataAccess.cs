/*
 * Builds and runs the chart search for the completion assignments view, joining the chart table to
 * its extension and to the document and chart deficiency tables. Optional tables are joined only
 * when their search property is set, and the shared search-field conditions are extended with a
 * physician deficiency filter and the control-system constraint. Distinct results are always
 * requested for this view.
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

using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Common.MedicalRecords;
using Meldanix.Types;

namespace Meldanix.Core.MedicalRecords.Data
{
    /// <summary>
    /// Legacy data access class for chart searches for completion-related views.
    /// </summary>
    internal class LegacyCompletionChartSearchDataAccess : LegacyChartSearchDataAccess
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LegacyCompletionChartSearchDataAccess"/> class.
        /// </summary>
        /// <param name="session">The session to use when performing any required data queries.</param>
        public LegacyCompletionChartSearchDataAccess(Session session) : base(session) { }

        /// <summary>
        /// Get the charts that should be displayed on Completion My Assignments view.
        /// </summary>
        /// <param name="properties">Search Properties.</param>
        /// <returns>Charts to display on Completion My Assignments view.</returns>
        public ChartList GetAssignedCharts(ChartSearchProperties properties)
        {
            JoinTable jChart = new JoinTable(typeof(chart));
            JoinTable jChartDeficiency = new JoinTable(typeof(chartdeficiency));
            JoinTable jChtExtension = new JoinTable(typeof(chtextension));
            JoinTable jConsltPhysicianAccess = new JoinTable(typeof(consltphysacc));
            JoinTable jDiagnosis = new JoinTable(typeof(diagnosis));
            JoinTable jDocumentDeficiency = new JoinTable(typeof(docdeficiency));
            JoinTable jMedicalRecordHistory = new JoinTable(typeof(medrechistory));
            JoinTable jProcedure = new JoinTable(typeof(medprocedure));

            Join join = getAdHocJoin(jChart, jChtExtension);
            // Both deficiency tables are always joined because the physician filter below reads
            // columns from each of them.
            join = getDocumentDeficiencyJoin(join, jChart, jDocumentDeficiency);
            join = getChartDeficiencyJoin(join, jChart, jChartDeficiency);

            // These optional joins do not track a distinct flag, because the final query always
            // asks for distinct results.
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

            var joinWhereClause = getSearchFieldConstraints(properties, jChart, jChtExtension, jMedicalRecordHistory, jDiagnosis, jProcedure, jConsltPhysicianAccess);

            // Without an assigned physician ID, no deficiency filter is added, so charts are not
            // limited by deficiency status or physician.
            if (properties.AssignedPhysicianID != null)
            {
                addPhysicianDefciencyConstraint(joinWhereClause, jDocumentDeficiency, jChartDeficiency, (long)properties.AssignedPhysicianID);
            }

            addMRControlSysConstraint(joinWhereClause, jChart);

            // Distinct is passed as true unconditionally.
            return GetChartList(join, joinWhereClause, true, properties.MaximumSearchResults);
        }

        /// <summary>
        /// Matches a chart when either its chart deficiency or its document deficiency is open and
        /// assigned to the given physician; for ID 42 the group reads (chart open AND chart
        /// physician = 42) OR (document open AND document physician = 42).
        /// </summary>
        protected static void addPhysicianDefciencyConstraint(JoinWhereClause joinWhereClause, JoinTable jDocumentDeficiency, JoinTable jChartDeficiency, long physicianID)
        {
            JoinWhereClause andPhysicianDeficiency = new JoinWhereClause();

            JoinWhereClause andChartDeficiency = new JoinWhereClause();
            andChartDeficiency.Add(jChartDeficiency[chartdeficiency.Columns.DFCYSTATUS], Convert.ToInt64(Meldanix.Common.MedicalRecords.DeficiencyStatus.Open), Connector.And);
            andChartDeficiency.Add(jChartDeficiency[chartdeficiency.Columns.PHYSASSIGNEDNUM], physicianID, Connector.And);
            // Each inner AND group is added to the outer group with Or, so one matching deficiency
            // on either table is enough.
            andPhysicianDeficiency.Add(andChartDeficiency, Connector.Or);

            JoinWhereClause andDocumentDeficiency = new JoinWhereClause();
            andDocumentDeficiency.Add(jDocumentDeficiency[docdeficiency.Columns.DFCYSTATUS], Convert.ToInt64(Meldanix.Common.MedicalRecords.DeficiencyStatus.Open), Connector.And);
            andDocumentDeficiency.Add(jDocumentDeficiency[docdeficiency.Columns.PHYSASSIGNEDNUM], physicianID, Connector.And);
            andPhysicianDeficiency.Add(andDocumentDeficiency, Connector.Or);

            // The whole OR group is AND-ed into the caller's clause, keeping it together with the
            // earlier search conditions.
            joinWhereClause.Add(andPhysicianDeficiency, Connector.And);
        }
    }
}

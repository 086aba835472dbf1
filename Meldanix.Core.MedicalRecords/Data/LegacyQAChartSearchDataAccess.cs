/*
 * Builds and runs the chart search for the QA unassigned view, joining the chart table to its
 * extension and analysis table and adding optional tables only when their search properties are
 * set. The QA type picks which analysis status to match, and further filters on assigned
 * physician, reviewing user, reanalyst, facility, unit and control system are appended before the
 * query runs.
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
using Meldanix.Types;

namespace Meldanix.Core.MedicalRecords.Data
{
    /// <summary>
    /// Legacy data access class for chart searches for quality analysis-related views.
    /// </summary>
    internal class LegacyQAChartSearchDataAccess : LegacyChartSearchDataAccess
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LegacyQAChartSearchDataAccess"/> class.
        /// </summary>
        /// <param name="session">The session to use when performing any required data queries.</param>
        public LegacyQAChartSearchDataAccess(Session session) : base(session) { }

        /// <summary>
        /// Get the charts that should be displayed on QA Unassigned Charts view.
        /// </summary>
        /// <param name="properties">Search Properties.</param>
        /// <returns>Charts to display on QA Unassigned Charts view.</returns>
        public ChartList GetUnassignedCharts(ChartSearchProperties properties)
        {
            // Set to true only when an optional join is added, so the plain chart-analysis search
            // runs without distinct.
            bool useDistinct = false;

            JoinTable jChart = new JoinTable(typeof(chart));
            JoinTable jChartAnalysis = new JoinTable(typeof(chartanalysis));
            JoinTable jChtExtension = new JoinTable(typeof(chtextension));
            JoinTable jConsltPhysicianAccess = new JoinTable(typeof(consltphysacc));
            JoinTable jDiagnosis = new JoinTable(typeof(diagnosis));
            JoinTable jMedicalRecordHistory = new JoinTable(typeof(medrechistory));
            JoinTable jProcedure = new JoinTable(typeof(medprocedure));

            Join join = getAdHocJoin(jChart, jChtExtension);
            // Only the analysis table is always joined here, because every QA filter below reads
            // analysis columns.
            join = getChartAnalysisJoin(join, jChart, jChartAnalysis);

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

            // When the QA type is null, no status filter is added, so charts in any analysis
            // status can match.
            if (properties.QAType != null)
            {
                switch(properties.QAType)
                {
                    // Each named QA type maps to exactly one analysis status, for example Coding
                    // to QACoding.
                    case QAType.Coding:
                        joinWhereClause.Add(jChartAnalysis[chartanalysis.Columns.CHTSTATUS], Convert.ToInt64(ChartAnalysisStatus.QACoding));
                        break;
                    case QAType.Analysis:
                        joinWhereClause.Add(jChartAnalysis[chartanalysis.Columns.CHTSTATUS], Convert.ToInt64(ChartAnalysisStatus.QAAnalysis));
                        break;
                    case QAType.Reanalysis:
                        joinWhereClause.Add(jChartAnalysis[chartanalysis.Columns.CHTSTATUS], Convert.ToInt64(ChartAnalysisStatus.QAReanalysis));
                        break;
                    // For any other QA type, charts in QA Analysis, QA Coding or QA Reanalysis status are
                    // matched through one OR group that is AND-ed into the main clause.
                    default:
                        JoinWhereClause orWhere = new JoinWhereClause();
                        orWhere.Add(jChartAnalysis[chartanalysis.Columns.CHTSTATUS], Convert.ToInt64(ChartAnalysisStatus.QAAnalysis), Connector.Or);
                        orWhere.Add(jChartAnalysis[chartanalysis.Columns.CHTSTATUS], Convert.ToInt64(ChartAnalysisStatus.QACoding), Connector.Or);
                        orWhere.Add(jChartAnalysis[chartanalysis.Columns.CHTSTATUS], Convert.ToInt64(ChartAnalysisStatus.QAReanalysis), Connector.Or);
                        joinWhereClause.Add(orWhere, Connector.And);
                        break;
                }
            }
            // The assigned-physician filter is applied through the base helper on the analysis
            // table, and only when an ID is given.
            if (properties.AssignedPhysicianID != null)
            {
                addAssignedPhysicianConstraint(joinWhereClause, jChartAnalysis, (long)properties.AssignedPhysicianID);
            }
            if (properties.UserToReviewID != null)
            {
                addUserToReviewConstraint(joinWhereClause, jChartAnalysis, (long)properties.UserToReviewID);
            }

            // Every result must have a reanalyst number of zero, whatever properties are set.
            joinWhereClause.Add(jChartAnalysis[chartanalysis.Columns.REANALYSTNUM], 0);

            // Facility, unit and control-system constraints are always appended after the
            // user-driven filters.
            AddFacilityConstraint(joinWhereClause, jChart);
            AddUnitConstraint(joinWhereClause, jChart);
            addMRControlSysConstraint(joinWhereClause, jChart);

            return GetChartList(join, joinWhereClause, useDistinct, properties.MaximumSearchResults);
        }

        /// <summary>
        /// Adds an equality on the analyst number for any user ID except -2; a value of -2 leaves
        /// the clause unchanged.
        /// </summary>
        private static void addUserToReviewConstraint(JoinWhereClause joinWhereClause, JoinTable jChartAnalysis, long userID)
        {
            if (userID != -2)
            {
                joinWhereClause.Add(jChartAnalysis[chartanalysis.Columns.ANALYSTNUM], userID);
            }
        }
    }
}

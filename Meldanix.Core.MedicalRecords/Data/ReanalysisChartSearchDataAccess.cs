/*
 * Builds and runs chart searches for reanalysis work: charts already in a reanalysis status within
 * a given set of facilities, and unassigned charts still waiting for a reanalyst. Each query is
 * assembled from JoinTable objects. There is a fixed base join, plus optional joins chosen by
 * which search fields carry values. Then a where clause is built from the shared search-field
 * constraints, with reanalysis-specific terms added. Unassigned charts come from two complementary
 * queries: charts with a set discharge date, oldest discharge first, then charts whose discharge
 * date is the empty-time value, oldest admission first. Their counts are summed, and the combined
 * list is filtered for confidentiality before the count and truncation flag are settled.
 */
using Meldanix;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using OrderType = Meldanix.Data.Legacy.OrderType;
using FenteLor;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Common.MedicalRecords;

namespace Meldanix.Core.MedicalRecords.Data
{
    /// <summary>
    /// Chart search data access for reanalysis
    /// </summary>
    internal class ReanalysisChartSearchDataAccess : SearchDataAccessBase
    {
        public ReanalysisChartSearchDataAccess(string datasourceName) : base(datasourceName)
        {
        }

        public ReanalysisChartSearchDataAccess(Session session) : base(session)
        {
        }

        /// <summary>
        /// Always reports that this data access may search.
        /// </summary>
        protected override bool CanSearch => true;

        /// <summary>
        /// Retrieve assigned charts that were returned to reanalysis
        /// </summary>
        public ChartList GetAssignedCharts(IEnumerable<SearchField> fields, IEnumerable<MedicalFacility> authorizedFacilities)
        {
            // Never changes in this method, so GetChartList always receives a request for distinct
            // charts.
            bool useDistinct = true;

            #region Join

            // A fresh set of table aliases for this query. The same instances go to the join
            // builders and to the constraint builders, so every where term refers to a table
            // actually in the join.
            var jChart = new JoinTable(typeof(chart));
            var jChartAccess = new JoinTable(typeof(chartaccess));
            var jChartAnalysis = new JoinTable(typeof(chartanalysis));
            var jChartExtension = new JoinTable(typeof(chtextension));
            var jChartXItemData = new JoinTable(typeof(chartxitemdata));
            var jConsultPhysicianAccess = new JoinTable(typeof(consltphysacc));
            var jDiagnosis = new JoinTable(typeof(diagnosis));
            var jProcedure = new JoinTable(typeof(medprocedure));
            var jChartDeficiency = new JoinTable(typeof(chartdeficiency));
            var jDocumentDeficiency = new JoinTable(typeof(docdeficiency));

            // Chart extension, chart analysis and VIP access tables are always joined; the
            // remaining tables are joined only when a matching search field is filled in.
            Join join = SearchDataAccessBase.getAdHocJoin(jChart, jChartExtension);
            join = SearchDataAccessBase.getChartAnalysisJoin(join, jChart, jChartAnalysis);
            join = GetVIPChartAccessJoin(join, jChart, jChartAccess, jConsultPhysicianAccess);

            // jDiagnosis is still passed to the constraint builder below even when this join is
            // skipped.
            if (fields.HasFieldValue(ChartMetaDataType.Diagnosis))
            {
                join = SearchDataAccessBase.getDiagnosisJoin(join, jChart, jDiagnosis);
            }

            if (fields.HasFieldValue(ChartMetaDataType.Procedure))
            {
                join = SearchDataAccessBase.getProcedureJoin(join, jChart, jProcedure);
            }

            // Only the first LooseSheets field with a value is used, and the join is added only
            // when that value is true; a false or missing field leaves the item-data table out.
            BooleanField booleanField = fields.GetSubsetHasValue<BooleanField>(ChartMetaDataType.LooseSheets).FirstOrDefault();
            if (booleanField != null && booleanField.Value)
            {
                join = SearchDataAccessBase.getLooseSheetsJoin(join, jChart, jChartXItemData);
            }
            // Shares jChartXItemData with the loose-sheets join, so both options may attach the
            // same item-data alias.
            booleanField = fields.GetSubsetHasValue<BooleanField>(ChartMetaDataType.ChartItemDataSearchable).FirstOrDefault();
            if (booleanField != null && booleanField.Value)
            {
                join = SearchDataAccessBase.getChartxItemDataJoin(join, jChart, jChartXItemData);
            }

            // A deficiency search needs both the document-level and the chart-level deficiency
            // tables.
            if (fields.HasFieldValue(ChartMetaDataType.Deficiencies))
            {
                join = SearchDataAccessBase.getDocumentDeficiencyJoin(join, jChart, jDocumentDeficiency);
                join = SearchDataAccessBase.getChartDeficiencyJoin(join, jChart, jChartDeficiency);
            }

            #endregion

            #region Where

            // The shared search-field terms plus the reanalysis-specific ones; the status and
            // facility groups are appended to this clause.
            JoinWhereClause whereClause = this.GetSearchFieldConstraintsForReanalysis(fields, jChart, jChartExtension, jDiagnosis, jProcedure,
                                                              jConsultPhysicianAccess, jChartAnalysis,
                                                              jChartXItemData, jChartDeficiency, jDocumentDeficiency);

            // Built as a separate group so the two status terms are ORed with each other and the
            // whole group is ANDed with the rest, e.g. fields AND (status = Reanalysis OR status =
            // ReanalysisInProgress).
            JoinWhereClause statusWhereClause = new JoinWhereClause();
            statusWhereClause.Add(jChartAnalysis[chartanalysis.Columns.CHTSTATUS], Convert.ToInt64(ChartAnalysisStatus.Reanalysis), Connector.Or);
            statusWhereClause.Add(jChartAnalysis[chartanalysis.Columns.CHTSTATUS], Convert.ToInt64(ChartAnalysisStatus.ReanalysisInProgress), Connector.Or);
            whereClause.Add(statusWhereClause, Connector.And);

            // One OR term per authorized facility, so a chart matches if it belongs to any of
            // them; the group is then added with Add's default connector.
            JoinWhereClause facilityWhereClause = new JoinWhereClause();
            foreach (MedicalFacility authorizedFacility in authorizedFacilities)
            {
                facilityWhereClause.Add(jChart[chart.Columns.FACILITYNUM], authorizedFacility.ID, Connector.Or);
            }
            whereClause.Add(facilityWhereClause);

            // The MR control system and VIP access constraints are added after the search terms,
            // using the aliases joined above.
            SearchDataAccessBase.addMRControlSysConstraint(whereClause, jChart);
            AddVIPChartAccessConstraint(whereClause, jChart, jChartExtension, jChartAccess, jConsultPhysicianAccess);
            #endregion

            // Unlike the unassigned search, this query has no ordering and no result cap passed to
            // GetChartList.
            ChartList charts = GetChartList(join, whereClause, useDistinct);

            return charts;
        }

        /// <summary>
        /// Returns up to MaxResultsAllowed unassigned reanalysis charts. Dated discharges come
        /// first, then charts with an empty discharge date. SearchResultsCount holds the total over
        /// both queries, and IsTruncated is set when not every match was fetched.
        /// </summary>
        public ChartList GetUnassignedCharts(IEnumerable<SearchField> fields)
        {
            // The first query selects charts with a real discharge date, ordered oldest discharge
            // first and capped at MaxResultsAllowed.
            GetOldestDischargeDateUnassignedChartsJoin(fields, out bool useDistinct, out Join join, out JoinWhereClause joinWhereClause, out JoinTable distinctCountTable, out string distinctCountColumnName, out JoinOrderClause joinOrderClause);

            ChartList charts = GetChartList(join, joinWhereClause, joinOrderClause, useDistinct, MaxResultsAllowed);
            // The second query runs only when the first left room. Example: with a cap of 100 and
            // 70 dated charts, up to 100 are fetched here and the first 30 are appended.
            if (charts.Count < MaxResultsAllowed)
            {
                GetOldestAdmitDateUnassignedChartsJoin(fields, out useDistinct, out join, out joinWhereClause, out distinctCountTable, out distinctCountColumnName, out joinOrderClause);
                ChartList dbowDischargeDateEmptyCharts = GetChartList(join, joinWhereClause, joinOrderClause, useDistinct, MaxResultsAllowed);
                long numChartsWithDischargeDatesRequired = MaxResultsAllowed - charts.Count;
                charts.AddRange(dbowDischargeDateEmptyCharts.Take(Convert.ToInt32(numChartsWithDischargeDatesRequired)));
            }

            // Counted by separate count queries over both halves rather than from the fetched
            // rows, so the total can exceed the cap.
            charts.SearchResultsCount = GetUnassignedChartsTotalCount(fields);

            // Recorded before confidentiality filtering so truncation is judged against what the
            // database returned.
            var countAfterDbAccess = charts.Count;
            // Removes charts this session may not see from the list; ConfidentialItemsFiltered is
            // read afterwards.
            MRMConfidentialityHelper.FilterCharts(Session, charts);

            // Example: 250 total matches but 100 rows fetched means more exist than were returned.
            if (charts.SearchResultsCount > countAfterDbAccess)
            {
                charts.IsTruncated = true;
            }

            // When every match was fetched but some were hidden, the total drops to what remains.
            // Example: 40 matches, 40 fetched, 3 filtered gives a count of 37.
            if (charts.ConfidentialItemsFiltered > 0 && !charts.IsTruncated)
            {
                charts.SearchResultsCount = charts.Count;
            }

            return charts;
        }

        /// <summary>
        /// Produces every piece of the dated-discharge query. GetUnassignedCharts uses it to fetch
        /// rows and GetUnassignedChartsTotalCount uses it to count, so the two stay consistent.
        /// </summary>
        private void GetOldestDischargeDateUnassignedChartsJoin(
            IEnumerable<SearchField> fields,
            out bool useDistinct,
            out Join join,
            out JoinWhereClause joinWhereClause,
            out JoinTable distinctCountTable,
            out string distinctCountColumnName,
            out JoinOrderClause joinOrderClause)
        {
            useDistinct = true;

            #region Join

            var jChart = new JoinTable(typeof(chart));
            var jChartAccess = new JoinTable(typeof(chartaccess));
            var jChartAnalysis = new JoinTable(typeof(chartanalysis));
            var jChartExtension = new JoinTable(typeof(chtextension));
            var jChartXItemData = new JoinTable(typeof(chartxitemdata));
            var jConsultPhysicianAccess = new JoinTable(typeof(consltphysacc));
            var jDiagnosis = new JoinTable(typeof(diagnosis));
            var jProcedure = new JoinTable(typeof(medprocedure));
            var jChartDeficiency = new JoinTable(typeof(chartdeficiency));
            var jDocumentDeficiency = new JoinTable(typeof(docdeficiency));

            join = SearchDataAccessBase.getAdHocJoin(jChart, jChartExtension);
            // Uses the reanalysis variant of the analysis join, where GetAssignedCharts uses
            // getChartAnalysisJoin.
            join = SearchDataAccessBase.getChartReanalysisJoin(join, jChart, jChartAnalysis);
            join = GetVIPChartAccessJoin(join, jChart, jChartAccess, jConsultPhysicianAccess);

            if (fields.HasFieldValue(ChartMetaDataType.Diagnosis))
            {
                join = SearchDataAccessBase.getDiagnosisJoin(join, jChart, jDiagnosis);
            }

            if (fields.HasFieldValue(ChartMetaDataType.Procedure))
            {
                join = SearchDataAccessBase.getProcedureJoin(join, jChart, jProcedure);
            }

            BooleanField booleanField = fields.GetSubsetHasValue<BooleanField>(ChartMetaDataType.LooseSheets).FirstOrDefault();
            if (booleanField != null && booleanField.Value)
            {
                join = SearchDataAccessBase.getLooseSheetsJoin(join, jChart, jChartXItemData);
            }
            booleanField = fields.GetSubsetHasValue<BooleanField>(ChartMetaDataType.ChartItemDataSearchable).FirstOrDefault();
            if (booleanField != null && booleanField.Value)
            {
                join = SearchDataAccessBase.getChartxItemDataJoin(join, jChart, jChartXItemData);
            }

            if (fields.HasFieldValue(ChartMetaDataType.Deficiencies))
            {
                join = SearchDataAccessBase.getDocumentDeficiencyJoin(join, jChart, jDocumentDeficiency);
                join = SearchDataAccessBase.getChartDeficiencyJoin(join, jChart, jChartDeficiency);
            }

            #endregion

            #region Where

            joinWhereClause = this.GetSearchFieldConstraintsForReanalysis(fields, jChart, jChartExtension, jDiagnosis, jProcedure,
                                                              jConsultPhysicianAccess, jChartAnalysis,
                                                              jChartXItemData, jChartDeficiency, jDocumentDeficiency);

            // Only status Reanalysis qualifies here, and a reanalyst number of 0 is what makes a
            // chart unassigned in this query.
            joinWhereClause.Add(jChartAnalysis[chartanalysis.Columns.CHTSTATUS], Convert.ToInt64(ChartAnalysisStatus.Reanalysis));
            joinWhereClause.Add(jChartAnalysis[chartanalysis.Columns.REANALYSTNUM], 0);

            // Facility and unit limits come from the base class rather than from a caller-supplied
            // facility list.
            this.AddFacilityConstraint(joinWhereClause, jChart);
            this.AddUnitConstraint(joinWhereClause, jChart);
            SearchDataAccessBase.addMRControlSysConstraint(joinWhereClause, jChart);
            AddVIPChartAccessConstraint(joinWhereClause, jChart, jChartExtension, jChartAccess, jConsultPhysicianAccess);

            // Excludes charts whose discharge date is the empty-time value; the admit-date builder
            // applies the opposite constraint.
            SearchDataAccessBase.addDischargeDateIsNotOnbaseEmptyTimeConstraint(joinWhereClause, jChart);

            #endregion

            // Since useDistinct is always true here, the distinct count always targets the chart
            // number column of jChart.
            distinctCountTable = null;
            distinctCountColumnName = String.Empty;
            if (useDistinct)
            {
                distinctCountTable = jChart;
                distinctCountColumnName = chart.Columns.CHTNUM;
            }

            // Ascending, so the oldest discharges come first and are the ones kept under the
            // result cap.
            joinOrderClause = new JoinOrderClause();
            joinOrderClause.Add(jChart[chart.Columns.DISCHARGEDATE], OrderType.Ascending);
        }

        /// <summary>
        /// Builds the same query as the dated-discharge builder. It differs only by requiring the
        /// empty-time discharge date and ordering by admit date instead.
        /// </summary>
        private void GetOldestAdmitDateUnassignedChartsJoin(
            IEnumerable<SearchField> fields,
            out bool useDistinct,
            out Join join,
            out JoinWhereClause joinWhereClause,
            out JoinTable distinctCountTable,
            out string distinctCountColumnName,
            out JoinOrderClause joinOrderClause)
        {
            useDistinct = true;

            #region Join

            var jChart = new JoinTable(typeof(chart));
            var jChartAccess = new JoinTable(typeof(chartaccess));
            var jChartAnalysis = new JoinTable(typeof(chartanalysis));
            var jChartExtension = new JoinTable(typeof(chtextension));
            var jChartXItemData = new JoinTable(typeof(chartxitemdata));
            var jConsultPhysicianAccess = new JoinTable(typeof(consltphysacc));
            var jDiagnosis = new JoinTable(typeof(diagnosis));
            var jProcedure = new JoinTable(typeof(medprocedure));
            var jChartDeficiency = new JoinTable(typeof(chartdeficiency));
            var jDocumentDeficiency = new JoinTable(typeof(docdeficiency));

            join = SearchDataAccessBase.getAdHocJoin(jChart, jChartExtension);
            join = SearchDataAccessBase.getChartReanalysisJoin(join, jChart, jChartAnalysis);
            join = GetVIPChartAccessJoin(join, jChart, jChartAccess, jConsultPhysicianAccess);

            if (fields.HasFieldValue(ChartMetaDataType.Diagnosis))
            {
                join = SearchDataAccessBase.getDiagnosisJoin(join, jChart, jDiagnosis);
            }

            if (fields.HasFieldValue(ChartMetaDataType.Procedure))
            {
                join = SearchDataAccessBase.getProcedureJoin(join, jChart, jProcedure);
            }

            BooleanField booleanField = fields.GetSubsetHasValue<BooleanField>(ChartMetaDataType.LooseSheets).FirstOrDefault();
            if (booleanField != null && booleanField.Value)
            {
                join = SearchDataAccessBase.getLooseSheetsJoin(join, jChart, jChartXItemData);
            }
            booleanField = fields.GetSubsetHasValue<BooleanField>(ChartMetaDataType.ChartItemDataSearchable).FirstOrDefault();
            if (booleanField != null && booleanField.Value)
            {
                join = SearchDataAccessBase.getChartxItemDataJoin(join, jChart, jChartXItemData);
            }

            if (fields.HasFieldValue(ChartMetaDataType.Deficiencies))
            {
                join = SearchDataAccessBase.getDocumentDeficiencyJoin(join, jChart, jDocumentDeficiency);
                join = SearchDataAccessBase.getChartDeficiencyJoin(join, jChart, jChartDeficiency);
            }

            #endregion

            #region Where

            joinWhereClause = this.GetSearchFieldConstraintsForReanalysis(fields, jChart, jChartExtension, jDiagnosis, jProcedure,
                                                              jConsultPhysicianAccess, jChartAnalysis,
                                                              jChartXItemData, jChartDeficiency, jDocumentDeficiency);

            joinWhereClause.Add(jChartAnalysis[chartanalysis.Columns.CHTSTATUS], Convert.ToInt64(ChartAnalysisStatus.Reanalysis));
            joinWhereClause.Add(jChartAnalysis[chartanalysis.Columns.REANALYSTNUM], 0);

            this.AddFacilityConstraint(joinWhereClause, jChart);
            this.AddUnitConstraint(joinWhereClause, jChart);
            SearchDataAccessBase.addMRControlSysConstraint(joinWhereClause, jChart);
            AddVIPChartAccessConstraint(joinWhereClause, jChart, jChartExtension, jChartAccess, jConsultPhysicianAccess);

            // Selects only charts without a real discharge date, which is why ordering falls back
            // to the admit date.
            SearchDataAccessBase.addDischargeDateIsOnbaseEmptyTimeConstraint(joinWhereClause, jChart);

            #endregion

            distinctCountTable = null;
            distinctCountColumnName = String.Empty;
            if (useDistinct)
            {
                distinctCountTable = jChart;
                distinctCountColumnName = chart.Columns.CHTNUM;
            }

            joinOrderClause = new JoinOrderClause();
            // Oldest admissions first, so the top-up in GetUnassignedCharts takes the
            // longest-waiting undated charts.
            joinOrderClause.Add(jChart[chart.Columns.ADMITDATE], OrderType.Ascending);
        }

        /// <summary>
        /// Counts the unassigned reanalysis charts across both the dated-discharge and
        /// empty-discharge queries.
        /// </summary>
        public long GetUnassignedChartsTotalCount(IEnumerable<SearchField> fields)
        {
            Join join;
            JoinWhereClause joinWhereClause;
            bool useDistinct;
            string distinctCountColumnName;
            JoinTable distinctCountTable;
            JoinOrderClause joinOrderClause;

            GetOldestDischargeDateUnassignedChartsJoin(fields, out useDistinct, out join, out joinWhereClause, out distinctCountTable, out distinctCountColumnName,
                out joinOrderClause);

            // The chart number column is passed directly, not the distinctCountColumnName output.
            long resultCount = GetChartCount(join, joinWhereClause, useDistinct, distinctCountTable, chart.Columns.CHTNUM);

            // Cleared between the two builds, although the next call assigns every out value
            // anyway.
            distinctCountTable = null;
            distinctCountColumnName = String.Empty;
            joinOrderClause = null;

            GetOldestAdmitDateUnassignedChartsJoin(fields, out useDistinct, out join, out joinWhereClause, out distinctCountTable, out distinctCountColumnName,
                out joinOrderClause);

            // The two conditions on discharge date are opposites, so the counts are added into one
            // total.
            return resultCount + GetChartCount(join, joinWhereClause, useDistinct, distinctCountTable, chart.Columns.CHTNUM);
        }

        /// <summary>
        /// Extends the shared search-field constraints with reanalysis-specific terms on the chart
        /// analysis, deficiency and item-data tables. The aliases must match those used in the
        /// caller's join.
        /// </summary>
        private JoinWhereClause GetSearchFieldConstraintsForReanalysis(IEnumerable<SearchField> fields, JoinTable jChart, JoinTable jChartExtension, JoinTable jDiagnosis, JoinTable jProcedure, JoinTable jConsultPhysicianAccess, JoinTable jChartAnalysis, JoinTable jChartXItemData, JoinTable jChartDeficiency, JoinTable jDocumentDeficiency)
        {
            JoinWhereClause joinWhereClause = GetSearchFieldConstraints(fields, jChart, jChartExtension, jDiagnosis, jProcedure, jConsultPhysicianAccess);

            // The ReanalyzedByUser option filters on the analysis physician user number column.
            SearchDataAccessBase.addOptionFieldConstraint(joinWhereClause, fields, ChartMetaDataType.ReanalyzedByUser, jChartAnalysis[chartanalysis.Columns.PHYSUSERNUM]);

            // The DropDown option filters on the reanalyst number; it is applied only when the
            // field exists and its value is non-null.
            OptionField optionField = fields.GetSubsetHasValue<OptionField>(ChartMetaDataType.DropDown).FirstOrDefault();
            if (optionField != null)
            {
                if (optionField.Value != null)
                {
                    SearchDataAccessBase.addDropDownValueConstraint(joinWhereClause, jChartAnalysis[chartanalysis.Columns.REANALYSTNUM], optionField.Value.Value);
                }
            }

            #region Deficiencies
            optionField = fields.GetSubsetHasValue<OptionField>(ChartMetaDataType.Deficiencies).FirstOrDefault();
            if (optionField != null)
            {
                if (optionField.Value != null)
                {
                    // The option value is converted to int and then to DeficiencyStatus, so it
                    // must hold a defined status number.
                    SearchDataAccessBase.addDeficiencyStatusConstraint(joinWhereClause, jDocumentDeficiency, jChartDeficiency, (DeficiencyStatus)(int)optionField.Value.Value);
                }
            }

            // Matches the caller's loose-sheets join. The constraint is added only when the field
            // is true, and it relies on jChartXItemData having been joined.
            BooleanField booleanField = fields.GetSubsetHasValue<BooleanField>(ChartMetaDataType.LooseSheets).FirstOrDefault();
            if (booleanField != null && booleanField.Value)
            {
                SearchDataAccessBase.addLooseSheetsConstraint(joinWhereClause, jChartXItemData);
            }
            #endregion

            return joinWhereClause;
        }

        /// <summary>
        /// Hands this object's Session to the session state, leaving SessionObject untouched when
        /// there is none.
        /// </summary>
        protected internal override void OnSessionAttach(ISessionState obj)
        {
            if (Session != null)
            {
                obj.SessionObject = Session;
            }
        }
    }
}

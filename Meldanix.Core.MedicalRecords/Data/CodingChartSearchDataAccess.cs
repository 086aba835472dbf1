/*
 * Finds coding-stage charts for the session's user and returns them as lists, result sets or
 * counts, split into charts tied to a coder and charts whose code-flow user number is 0.
 * Field-driven searches create fresh JoinTable objects, build a join and a where clause over them,
 * and add optional joins only when the search fields need them. Both are then passed to the
 * base-class GetChartList, GetChartResults or GetChartCount. Unassigned charts are read in two
 * passes that share every constraint except the discharge-date test and the sort column, and lists
 * and counts merge the two passes. A separate count by coding queue runs two static prebuilt
 * queries over batches of facility and unit IDs.
 */
using Meldanix;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using OrderType = Meldanix.Data.Legacy.OrderType;
using Meldanix.Data.StaticQuery;
using Meldanix.Services;
using Meldanix.Types;

namespace Meldanix.Core.MedicalRecords.Data
{
    /// <summary>
    /// Coding-specific search data access: it combines the base class's join and constraint
    /// builders with coding filters (code-flow user, coding queue, chart status, facilities, units
    /// and VIP access).
    /// </summary>
    internal class CodingChartSearchDataAccess : SearchDataAccessBase
    {
        #region Constructor
        public CodingChartSearchDataAccess(Session session)
            : base(session)
        {
        }
        #endregion

        #region Prepare Queries
        /// <summary>
        /// Prebuilt query counting distinct chart numbers with no unit filter. Its Value
        /// placeholders are filled in the order they appear: the user number on the chartaccess
        /// join, the facility IN list, the coding queue number, the user number again, and the time
        /// that the access expiry must be at or after. The chart status, code-flow user number,
        /// MRCONTROLSYS and VIPFLAG values are fixed in the query. A chart with VIPFLAG 1 counts
        /// only if a matching chartaccess row for the user exists and has not expired.
        /// </summary>
        private static IQuery _unassignedCharts = Select.Columns(FunctionExtensions.SQLDistinctCountOf(FenteLor.chart.Columns.CHTNUM))
            .From<FenteLor.chart>()
            .InnerJoin<FenteLor.chartcodeflow>().On.Column(FenteLor.chartcodeflow.Columns.CHTNUM).Equals.Column(FenteLor.chart.Columns.CHTNUM)
            .InnerJoin<FenteLor.chartanalysis>().On.Column(FenteLor.chartanalysis.Columns.CHTNUM).Equals.Column(FenteLor.chart.Columns.CHTNUM)
            .LeftOuterJoin<FenteLor.chtextension>().On.Column(FenteLor.chtextension.Columns.CHTNUM).Equals.Column(FenteLor.chart.Columns.CHTNUM)
            .LeftOuterJoin<FenteLor.chartaccess>().On.Column(FenteLor.chartaccess.Columns.CHTNUM).Equals.Column(FenteLor.chart.Columns.CHTNUM)
                .And.Column(FenteLor.chartaccess.Columns.USERNUM).Equals.Value
            .Where
            .Column(FenteLor.chart.Columns.FACILITYNUM).In.Values
            .And.Column(FenteLor.chartcodeflow.Columns.CODINGQUEUENUM).Equals.Value
            .And.Column(FenteLor.chartanalysis.Columns.CHTSTATUS).Equals.ConstantValue(2L)
            .And.Column(FenteLor.chartcodeflow.Columns.USERNUM).Equals.ConstantValue(0)
            .And.Column(FenteLor.chart.Columns.MRCONTROLSYS).Equals.ConstantValue(205L)
            .And.BeginScope
                .Column(FenteLor.chart.Columns.VIPFLAG).Equals.ConstantValue(0)
                .Or.BeginScope
                    .Column(FenteLor.chart.Columns.VIPFLAG).Equals.ConstantValue(1)
                    .And.Column(FenteLor.chartaccess.Columns.USERNUM).Equals.Value
                    .And.Column(FenteLor.chartaccess.Columns.ACCESSEXPIREDATE).GreaterThanEquals.Value
                .EndScope
            .EndScope
            .EndQuery;

        /// <summary>
        /// Same count as _unassignedCharts plus a DEFUNITNUM IN list, which adds a placeholder
        /// after the facility list. The arguments passed to Execute must follow that order: user,
        /// facilities, units, queue, user, time.
        /// </summary>
        private static IQuery _unassignedChartsWithUnitRestrictions = Select.Columns(FunctionExtensions.SQLDistinctCountOf(FenteLor.chart.Columns.CHTNUM))
            .From<FenteLor.chart>()
            .InnerJoin<FenteLor.chartcodeflow>().On.Column(FenteLor.chartcodeflow.Columns.CHTNUM).Equals.Column(FenteLor.chart.Columns.CHTNUM)
            .InnerJoin<FenteLor.chartanalysis>().On.Column(FenteLor.chartanalysis.Columns.CHTNUM).Equals.Column(FenteLor.chart.Columns.CHTNUM)
            .LeftOuterJoin<FenteLor.chtextension>().On.Column(FenteLor.chtextension.Columns.CHTNUM).Equals.Column(FenteLor.chart.Columns.CHTNUM)
            .LeftOuterJoin<FenteLor.chartaccess>().On.Column(FenteLor.chartaccess.Columns.CHTNUM).Equals.Column(FenteLor.chart.Columns.CHTNUM)
                .And.Column(FenteLor.chartaccess.Columns.USERNUM).Equals.Value
            .Where
            .Column(FenteLor.chart.Columns.FACILITYNUM).In.Values
            .And.Column(FenteLor.chart.Columns.DEFUNITNUM).In.Values
            .And.Column(FenteLor.chartcodeflow.Columns.CODINGQUEUENUM).Equals.Value
            .And.Column(FenteLor.chartanalysis.Columns.CHTSTATUS).Equals.ConstantValue(2L)
            .And.Column(FenteLor.chartcodeflow.Columns.USERNUM).Equals.ConstantValue(0)
            .And.Column(FenteLor.chart.Columns.MRCONTROLSYS).Equals.ConstantValue(205L)
            .And.BeginScope
                .Column(FenteLor.chart.Columns.VIPFLAG).Equals.ConstantValue(0)
                .Or.BeginScope
                    .Column(FenteLor.chart.Columns.VIPFLAG).Equals.ConstantValue(1)
                    .And.Column(FenteLor.chartaccess.Columns.USERNUM).Equals.Value
                    .And.Column(FenteLor.chartaccess.Columns.ACCESSEXPIREDATE).GreaterThanEquals.Value
                .EndScope
            .EndScope
            .EndQuery;
        #endregion

        #region Overrides

        /// <summary>
        /// An override that is set by inheriting classes when they are prepared to do a search.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance can search; otherwise, <c>false</c>.
        /// </value>
        protected override Boolean CanSearch
        {
            get { return true; }
        }

        #endregion

        #region External Interface Methods

        /// <summary>
        /// Lists charts in coding status whose code flow is not completed, restricted to the given
        /// facilities, the MR control system and the VIP access rules. Unlike the unassigned
        /// searches, it does not require the code-flow user number to be 0.
        /// </summary>
        public ChartList GetAssignedCharts(IEnumerable<SearchField> fields, IEnumerable<MedicalFacility> authorizedFacilities)
        {

            // A join that matches more than one row per chart repeats that chart, so the list is
            // requested distinct.
            var useDistinct = true;
            var jChart = new JoinTable(typeof(FenteLor.chart));
            var jChartAccess = new JoinTable(typeof(FenteLor.chartaccess));
            var jChartAnalysis = new JoinTable(typeof(FenteLor.chartanalysis));
            var jChartCodeFlow = new JoinTable(typeof(FenteLor.chartcodeflow));
            var jChartExtension = new JoinTable(typeof(FenteLor.chtextension));
            var jChartxItemData = new JoinTable(typeof(FenteLor.chartxitemdata));
            var jConsultPhysicianAccess = new JoinTable(typeof(FenteLor.consltphysacc));
            var jDiagnosis = new JoinTable(typeof(FenteLor.diagnosis));
            var jProcedure = new JoinTable(typeof(FenteLor.medprocedure));

            // The same JoinTable instances go into the join and into the constraints below, so
            // every column reference points at a table that is actually joined.
            var joinClause = SearchDataAccessBase.getAdHocJoin(jChart, jChartExtension);
            joinClause = SearchDataAccessBase.getChartAnalysisJoin(joinClause, jChart, jChartAnalysis);
            joinClause = SearchDataAccessBase.getChartCodeFlowJoin(joinClause, jChart, jChartCodeFlow);
            joinClause = GetVIPChartAccessJoin(joinClause, jChart, jChartAccess, jConsultPhysicianAccess);

            // The diagnosis and procedure tables are joined only when the matching field has a
            // value, which keeps the join small for plain searches.
            if (fields.HasFieldValue(ChartMetaDataType.DIAGNOSIS))
            {
                joinClause = SearchDataAccessBase.getDiagnosisJoin(joinClause, jChart, jDiagnosis);
            }

            if (fields.HasFieldValue(ChartMetaDataType.PROCEDURE))
            {
                joinClause = SearchDataAccessBase.getProcedureJoin(joinClause, jChart, jProcedure);
            }
            // The chart-attribute join is added only when that boolean field is present and set to
            // true. A false or missing value adds no join.
            var chartAttribute = fields.GetSubsetHasValue<BooleanField>(ChartMetaDataType.CHARTATTRIBUTE).FirstOrDefault();
            if (chartAttribute != null && chartAttribute.Value)
            {
                joinClause = SearchDataAccessBase.getChartxItemDataJoin(joinClause, jChart, jChartxItemData);
            }

            var searchFieldConstraints = GetSearchFieldConstraintsForCoding(fields, jChart, jChartExtension, jDiagnosis, jProcedure, jConsultPhysicianAccess, jChartCodeFlow);
            // The status enum is converted to Int64 so it is compared as a number against the
            // status column.
            searchFieldConstraints.Add(jChartAnalysis[FenteLor.chartanalysis.Columns.CHTSTATUS], Convert.ToInt64(ChartAnalysisStatus.Coding));
            searchFieldConstraints.Add(jChartCodeFlow[FenteLor.chartcodeflow.Columns.ISCOMPLETED], 0);

            // The facilities are joined with Or into one group, then added as a single clause, so
            // the group acts as one condition among the And-ed constraints. For facilities 3 and 7
            // this gives (FACILITYNUM = 3 OR FACILITYNUM = 7).
            var facilityConstraint = new JoinWhereClause();
            foreach (MedicalFacility facility in authorizedFacilities)
            {
                facilityConstraint.Add(jChart[FenteLor.chart.Columns.FACILITYNUM], facility.ID, Connector.Or);
            }
            searchFieldConstraints.Add(facilityConstraint);

            SearchDataAccessBase.addMRControlSysConstraint(searchFieldConstraints, jChart);
            AddVIPChartAccessConstraint(searchFieldConstraints, jChart, jChartExtension, jChartAccess, jConsultPhysicianAccess);

            return GetChartList(joinClause, searchFieldConstraints, useDistinct);
        }
        /// <summary>
        /// Fills up to MaxResultsAllowed charts. It first takes charts from the discharge-date
        /// pass, oldest discharge first, and then tops up from the admit-date pass, oldest admit
        /// first.
        /// </summary>
        public ChartList GetUnassignedCharts(IEnumerable<SearchField> fields)
        {
            bool useDistinct;
            Join join;
            JoinWhereClause joinWhereClause;
            JoinTable distinctCountTable;
            JoinOrderClause joinOrderClause;

            GetOldestDischargeDateUnassignedChartsJoin(fields, out useDistinct, out join, out joinWhereClause, out distinctCountTable,
                                                    out joinOrderClause);
            var retList = GetChartList(join, joinWhereClause, joinOrderClause, useDistinct, MaxResultsAllowed);
            // The second pass runs only when the first pass left room. If the first list is
            // already full, the admit-date pass is skipped.
            if (retList.Count < MaxResultsAllowed)
            {
                joinWhereClause = null;
                distinctCountTable = null;
                joinOrderClause = null;
                GetOldestAdmitDateUnassignedChartsJoin(fields, out useDistinct, out join, out joinWhereClause, out distinctCountTable,
                                                    out joinOrderClause);
                ChartList admitDateUnassignedRetList = GetChartList(join, joinWhereClause, joinOrderClause, useDistinct,
                                                                    MaxResultsAllowed);
                // The value is always positive here because Count is below the limit. For example,
                // with a limit of 100 and 60 charts from the first pass, at most 40 admit-date
                // charts are appended.
                long nroCharts = MaxResultsAllowed - retList.Count;
                retList.AddRange(admitDateUnassignedRetList.Take(Convert.ToInt32(nroCharts)));
            }

            return retList;
        }

        /// <summary>
        /// Counts the same two passes as GetUnassignedCharts, but with no result limit, and returns
        /// the sum of both distinct counts.
        /// </summary>
        public long GetUnassignedChartsTotalCount(IEnumerable<SearchField> fields)
        {
            bool useDistinct;
            Join join;
            JoinWhereClause joinWhereClause;
            JoinTable distinctCountTable;
            JoinOrderClause joinOrderClause;

            GetOldestDischargeDateUnassignedChartsJoin(fields, out useDistinct, out join, out joinWhereClause, out distinctCountTable,
                                                    out joinOrderClause);


            // The distinct count runs over the chart number of the chart JoinTable returned by the
            // join builder, so extra joined rows do not inflate it.
            long count = GetChartCount(join, joinWhereClause, useDistinct, distinctCountTable,
                                       FenteLor.chart.Columns.CHTNUM);
            joinWhereClause = null;
            distinctCountTable = null;
            joinOrderClause = null;
            GetOldestAdmitDateUnassignedChartsJoin(fields, out useDistinct, out join, out joinWhereClause, out distinctCountTable,
                                                    out joinOrderClause);

            return (count + GetChartCount(join, joinWhereClause, useDistinct, distinctCountTable, FenteLor.chart.Columns.CHTNUM));
        }

        /// <summary>
        /// Counts unassigned charts in one coding queue through the prebuilt queries, without
        /// search fields. Facilities come from the session's authorized list, and units come into
        /// play only when unit-based security is on.
        /// </summary>
        public long GetUnassignedChartsTotalCount(Int64 codingQueueID)
        {
            IEnumerable<long> authorizedFacilities = Meldanix.EnumerableUtils.Convert(MedicalFacility.GetAuthorizedFacilities(Session), (f => f.ID));
            bool unitBasedSecurityEnabled = MedicalSystemSettings.GetMedicalSystemSettings(Session.DataSourceName).EnableUnitBasedSecurity;
            // This stays null when unit security is off. The check below reads it only when
            // security is on.
            IEnumerable<long> authorizedMedicalUnitIds = null;

            if (unitBasedSecurityEnabled)
            {
                authorizedMedicalUnitIds = Meldanix.EnumerableUtils.Convert(MedicalUnit.GetAssignedMedicalUnits(Session), (f => f.ID));
            }

            long count = 0;

            // Facility IDs are sliced into IN-list batches, one query runs per batch, and the
            // per-batch counts are added together.
            foreach (InClauseList facilities in authorizedFacilities.Slice().AsInClauseList())
            {
                // The && short-circuits, so Count() is never called on the null unit list when
                // unit security is off. When security is on but no units are assigned, the query
                // without a unit filter is used.
                if (unitBasedSecurityEnabled && authorizedMedicalUnitIds.Count() > 0)
                {
                    // With unit filtering, one query runs for every pair of facility batch and
                    // unit batch. For example, 2 facility batches and 3 unit batches run 6
                    // queries.
                    foreach (InClauseList medicalUnits in authorizedMedicalUnitIds.Slice().AsInClauseList())
                    {
                        // Session.User.ID is passed twice because it fills two separate
                        // placeholders: the chartaccess join condition and the VIP access check.
                        // DateTime.Now fills the expiry comparison.
                        count += _unassignedChartsWithUnitRestrictions.Execute(NewDataOperation(), Session.User.ID, facilities, medicalUnits,
                                                    codingQueueID, Session.User.ID, DateTime.Now).GetSqlDistinctCount(FenteLor.chart.Columns.CHTNUM).Value;
                    }
                }
                else
                {
                    count += _unassignedCharts.Execute(NewDataOperation(), Session.User.ID, facilities,
                                                codingQueueID, Session.User.ID, DateTime.Now).GetSqlDistinctCount(FenteLor.chart.Columns.CHTNUM).Value;
                }
            }

            return count;
        }

        /// <summary>
        /// Returns the first-pass result set (discharge-date constraint, ordered by discharge date)
        /// with no result limit passed.
        /// </summary>
        public ChartResults GetOldestDischargeDateUnassignedChartResults(IEnumerable<SearchField> fields)
        {
            bool useDistinct;
            Join join;
            JoinWhereClause joinWhereClause;
            JoinTable distinctCountTable;
            JoinOrderClause joinOrderClause;

            GetOldestDischargeDateUnassignedChartsJoin(fields, out useDistinct, out join, out joinWhereClause, out distinctCountTable, out joinOrderClause);

            return GetChartResults(join, joinWhereClause, joinOrderClause, useDistinct);
        }

        /// <summary>
        /// Returns the second-pass result set (the opposite discharge-date constraint, ordered by
        /// admit date) with no result limit passed.
        /// </summary>
        public ChartResults GetOldestAdmitDateUnassignedChartResults(IEnumerable<SearchField> fields)
        {
            bool useDistinct;
            Join join;
            JoinWhereClause joinWhereClause;
            JoinTable distinctCountTable;
            JoinOrderClause joinOrderClause;

            GetOldestAdmitDateUnassignedChartsJoin(fields, out useDistinct, out join, out joinWhereClause, out distinctCountTable, out joinOrderClause);

            return GetChartResults(join, joinWhereClause, joinOrderClause, useDistinct);
        }

        /// <summary>
        /// Builds every piece of the first pass through out parameters, so callers can either list
        /// or count with it. It creates its own JoinTable objects on each call, so the two passes
        /// never share table instances.
        /// </summary>
        private void GetOldestDischargeDateUnassignedChartsJoin(IEnumerable<SearchField> fields, out bool useDistinct, out Join join,
                                                              out JoinWhereClause joinWhereClause, out JoinTable distinctCountTable, out JoinOrderClause joinOrderClause)
        {
            useDistinct = true;

            var jChart = new JoinTable(typeof(FenteLor.chart));
            var jChartAccess = new JoinTable(typeof(FenteLor.chartaccess));
            var jChartAnalysis = new JoinTable(typeof(FenteLor.chartanalysis));
            var jChartCodeFlow = new JoinTable(typeof(FenteLor.chartcodeflow));
            var jChartExtension = new JoinTable(typeof(FenteLor.chtextension));
            var jChartxItemData = new JoinTable(typeof(FenteLor.chartxitemdata));
            var jConsultPhysicianAccess = new JoinTable(typeof(FenteLor.consltphysacc));
            var jDiagnosis = new JoinTable(typeof(FenteLor.diagnosis));
            var jProcedure = new JoinTable(typeof(FenteLor.medprocedure));

            join = SearchDataAccessBase.getAdHocJoin(jChart, jChartExtension);
            join = SearchDataAccessBase.getChartAnalysisJoin(join, jChart, jChartAnalysis);
            join = SearchDataAccessBase.getChartCodeFlowJoin(join, jChart, jChartCodeFlow);
            join = GetVIPChartAccessJoin(join, jChart, jChartAccess, jConsultPhysicianAccess);

            if (fields.HasFieldValue(ChartMetaDataType.DIAGNOSIS))
            {
                join = SearchDataAccessBase.getDiagnosisJoin(join, jChart, jDiagnosis);
            }

            if (fields.HasFieldValue(ChartMetaDataType.PROCEDURE))
            {
                join = SearchDataAccessBase.getProcedureJoin(join, jChart, jProcedure);
            }
            var chartAttribute = fields.GetSubsetHasValue<BooleanField>(ChartMetaDataType.CHARTATTRIBUTE).FirstOrDefault();
            if (chartAttribute != null && chartAttribute.Value)
            {
                join = SearchDataAccessBase.getChartxItemDataJoin(join, jChart, jChartxItemData);
            }

            joinWhereClause = GetSearchFieldConstraintsForCoding(fields, jChart, jChartExtension, jDiagnosis, jProcedure, jConsultPhysicianAccess, jChartCodeFlow);
            joinWhereClause.Add(jChartAnalysis[FenteLor.chartanalysis.Columns.CHTSTATUS], Convert.ToInt64(ChartAnalysisStatus.Coding));
            // A code-flow user number of 0 is what separates these charts from the assigned
            // search.
            joinWhereClause.Add(jChartCodeFlow[FenteLor.chartcodeflow.Columns.USERNUM], 0);
            // Facility, unit and coding-queue limits are taken from the session through the
            // instance helpers, not from caller arguments.
            AddFacilityConstraint(joinWhereClause, jChart);
            AddUnitConstraint(joinWhereClause, jChart);
            AddCodingQueueConstraint(joinWhereClause, jChartCodeFlow);
            SearchDataAccessBase.addMRControlSysConstraint(joinWhereClause, jChart);
            AddVIPChartAccessConstraint(joinWhereClause, jChart, jChartExtension, jChartAccess, jConsultPhysicianAccess);
            // This is the only constraint that differs from the admit-date pass, apart from the
            // sort column.
            SearchDataAccessBase.addDischargeDateIsNotOnbaseEmptyTimeConstraint(joinWhereClause, jChart);

            // Callers use the chart table as the distinct-count target, so counts are per chart
            // number.
            distinctCountTable = jChart;
            joinOrderClause = new JoinOrderClause();
            // Ascending order puts the oldest discharge dates first, so a limited list keeps the
            // oldest charts.
            joinOrderClause.Add(jChart[FenteLor.chart.Columns.DISCHARGEDATE], OrderType.Ascending);
        }

        /// <summary>
        /// Mirrors the discharge-date builder step for step. It differs only in the discharge-date
        /// constraint it adds and in ordering by admit date.
        /// </summary>
        private void GetOldestAdmitDateUnassignedChartsJoin(IEnumerable<SearchField> fields, out bool useDistinct, out Join join,
                                                              out JoinWhereClause joinWhereClause, out JoinTable distinctCountTable, out JoinOrderClause joinOrderClause)
        {
            useDistinct = true;

            var jChart = new JoinTable(typeof(FenteLor.chart));
            var jChartAccess = new JoinTable(typeof(FenteLor.chartaccess));
            var jChartAnalysis = new JoinTable(typeof(FenteLor.chartanalysis));
            var jChartCodeFlow = new JoinTable(typeof(FenteLor.chartcodeflow));
            var jChartExtension = new JoinTable(typeof(FenteLor.chtextension));
            var jChartxItemData = new JoinTable(typeof(FenteLor.chartxitemdata));
            var jConsultPhysicianAccess = new JoinTable(typeof(FenteLor.consltphysacc));
            var jDiagnosis = new JoinTable(typeof(FenteLor.diagnosis));
            var jProcedure = new JoinTable(typeof(FenteLor.medprocedure));

            join = SearchDataAccessBase.getAdHocJoin(jChart, jChartExtension);
            join = SearchDataAccessBase.getChartAnalysisJoin(join, jChart, jChartAnalysis);
            join = SearchDataAccessBase.getChartCodeFlowJoin(join, jChart, jChartCodeFlow);
            join = GetVIPChartAccessJoin(join, jChart, jChartAccess, jConsultPhysicianAccess);

            if (fields.HasFieldValue(ChartMetaDataType.DIAGNOSIS))
            {
                join = SearchDataAccessBase.getDiagnosisJoin(join, jChart, jDiagnosis);
            }

            if (fields.HasFieldValue(ChartMetaDataType.PROCEDURE))
            {
                join = SearchDataAccessBase.getProcedureJoin(join, jChart, jProcedure);
            }
            var chartAttribute = fields.GetSubsetHasValue<BooleanField>(ChartMetaDataType.CHARTATTRIBUTE).FirstOrDefault();
            if (chartAttribute != null && chartAttribute.Value)
            {
                join = SearchDataAccessBase.getChartxItemDataJoin(join, jChart, jChartxItemData);
            }

            joinWhereClause = GetSearchFieldConstraintsForCoding(fields, jChart, jChartExtension, jDiagnosis, jProcedure, jConsultPhysicianAccess, jChartCodeFlow);
            joinWhereClause.Add(jChartAnalysis[FenteLor.chartanalysis.Columns.CHTSTATUS], Convert.ToInt64(ChartAnalysisStatus.Coding));
            joinWhereClause.Add(jChartCodeFlow[FenteLor.chartcodeflow.Columns.USERNUM], 0);
            AddFacilityConstraint(joinWhereClause, jChart);
            AddUnitConstraint(joinWhereClause, jChart);
            AddCodingQueueConstraint(joinWhereClause, jChartCodeFlow);
            SearchDataAccessBase.addMRControlSysConstraint(joinWhereClause, jChart);
            AddVIPChartAccessConstraint(joinWhereClause, jChart, jChartExtension, jChartAccess, jConsultPhysicianAccess);
            // This reverses the first pass's discharge-date test, so each chart falls under one
            // pass's discharge-date rule or the other's.
            SearchDataAccessBase.addDischargeDateIsOnbaseEmptyTimeConstraint(joinWhereClause, jChart);

            distinctCountTable = jChart;
            joinOrderClause = new JoinOrderClause();
            // The oldest admit dates come first, since these rows are ordered by admit date rather
            // than discharge date.
            joinOrderClause.Add(jChart[FenteLor.chart.Columns.ADMITDATE], OrderType.Ascending);
        }

        /// <summary>
        /// Restricts charts to the coding queues the session can use.
        /// </summary>
        private void AddCodingQueueConstraint(JoinWhereClause joinWhereClause, JoinTable jChartCodeFlow)
        {
            CodingQueueList queues = CodingQueue.GetQueuesForSession(Session);
            // With no queues, the query matches only a queue number of 0, so it does not fall back
            // to all queues.
            if (queues.IsEmpty)
            {
                joinWhereClause.Add(jChartCodeFlow[FenteLor.chartcodeflow.Columns.CODINGQUEUENUM], 0);
            }
            else
            {
                // Queue IDs are Or-ed into one group and then And-ed in. Queues 4 and 9 give
                // (CODINGQUEUENUM = 4 OR CODINGQUEUENUM = 9).
                var queueJoin = new JoinWhereClause();
                foreach (CodingQueue queue in queues)
                {
                    queueJoin.Add(jChartCodeFlow[FenteLor.chartcodeflow.Columns.CODINGQUEUENUM], queue.ID, Connector.Or);
                }
                joinWhereClause.Add(queueJoin, Connector.And);
            }
        }

        /// <summary>
        /// Adds coding filters to the base search-field constraints: the coding-queue field and the
        /// coder field, both mapped onto code-flow columns.
        /// </summary>
        private JoinWhereClause GetSearchFieldConstraintsForCoding(IEnumerable<SearchField> fields, JoinTable jChart, JoinTable jChartExtension, JoinTable jDiagnosis, JoinTable jProcedure, JoinTable jConsultPhysicianAccess, JoinTable jChartCodeFlow)
        {
            JoinWhereClause searchFieldConstraints = GetSearchFieldConstraints(fields, jChart, jChartExtension, jDiagnosis, jProcedure, jConsultPhysicianAccess);

            // Under the workflow coding system, the coding-queue field filters on the code-flow
            // state number instead of the queue number.
            if (WorkflowUtility.IsWorkflowCodingSystem(Session))
            {
                SearchDataAccessBase.addOptionFieldConstraint(searchFieldConstraints, fields, ChartMetaDataType.CODINGQUEUE, jChartCodeFlow[FenteLor.chartcodeflow.Columns.STATENUM]);
                // When no queue value is given under workflow coding, rows with a state number of
                // 0 are excluded.
                if (!fields.HasFieldValue(ChartMetaDataType.CODINGQUEUE))
                {
                    searchFieldConstraints.Add(jChartCodeFlow[FenteLor.chartcodeflow.Columns.STATENUM], 0, Operator.NotEquals);
                }
            }
            else
            {
                SearchDataAccessBase.addOptionFieldConstraint(searchFieldConstraints, fields, ChartMetaDataType.CODINGQUEUE, jChartCodeFlow[FenteLor.chartcodeflow.Columns.CODINGQUEUENUM]);
            }

            // The coder constraint on the code-flow user number is added only when a coder field
            // exists and its nullable value is set. Otherwise all coders match.
            OptionField userOptionField = fields.GetSubsetHasValue<OptionField>(ChartMetaDataType.CODER).FirstOrDefault();

            if (userOptionField != null)
            {
                if (userOptionField.Value.HasValue)
                {
                    SearchDataAccessBase.addDropDownValueConstraint(searchFieldConstraints, jChartCodeFlow[FenteLor.chartcodeflow.Columns.USERNUM], userOptionField.Value.Value);
                }
            }
            return searchFieldConstraints;
        }

        #endregion

        /// <summary>
        /// Called when the session state is attached to this data access.
        /// </summary>
        protected internal override void OnSessionAttach(ISessionState obj)
        {
            // The session is copied only when one is attached. With a null session, the state
            // object's existing SessionObject is left unchanged.
            if (Session != null)
            {
                obj.SessionObject = Session;
            }
        }
    }
}

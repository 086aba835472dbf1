/*
 * Reads and updates chart analysis rows, matched by chart number, status and the physician,
 * analyst or reanalyst assigned to each row. Most writes are guarded updates: the WHERE clause
 * repeats the values the row must still hold, such as its current status, its current assignee, or
 * zero for unassigned. If the row has changed since it was read, the update matches nothing and
 * the row is left alone. Some methods build their where clauses at call time, while others run
 * static prebuilt queries. In those queries, each Value placeholder is filled from the Execute
 * arguments in order. Every call opens a new data operation, and the optional Session reaches the
 * data layer only through OnSessionAttach.
 */
using System;
using Meldanix;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Healthcare;
using FenteLor;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.Data
{
    internal class ChartAnalysisDataAccess : DataAccessBase
    {
        #region --- Private Data ---
        /// <summary>
        /// Stays null when the instance is built from a datasource name; in that case
        /// OnSessionAttach attaches nothing.
        /// </summary>
        private Session _session;
        #endregion

        public ChartAnalysisDataAccess(string datasourceName) : base(datasourceName)
        { }

        /// <summary>
        /// The session's DataSourceName is read in the base call before the body runs, so a null
        /// session throws NullReferenceException.
        /// </summary>
        public ChartAnalysisDataAccess(Session session) : base(session.DataSourceName)
        {
            this._session = session;
        }

        protected Session Session => _session;

        /// <summary>
        /// The where clause captures the object's current PhysicianID before that property is
        /// overwritten, so the update only hits the row still held by the old physician. Swapping
        /// these steps would match on the new ID and miss the row. The in-memory object is changed
        /// even when no row matches.
        /// </summary>
        internal void UpdateAssignedPhysician(ChartAnalysis analysis, long newPhysicianId)
        {
            var whereClause = new WhereClause();
            whereClause.Add(chartanalysis.Columns.CHTNUM, analysis.ChartID);
            whereClause.Add(chartanalysis.Columns.CHTSTATUS, (long)analysis.Status);
            whereClause.Add(chartanalysis.Columns.PHYSUSERNUM, analysis.PhysicianID);

            analysis.PhysicianID = newPhysicianId;
            this.NewDataOperation().Update(analysis, whereClause);
        }

        /// <summary>
        /// Here the match values come from the parameters rather than from the object. The caller
        /// can therefore write an object whose status or physician has already been changed in
        /// memory, while still locating the row by its stored status and physician.
        /// </summary>
        internal void UpdateAnalysisForPhysician(ChartAnalysis analysis, ChartAnalysisStatus status, long physID)
        {
            var updateWhere = new WhereClause();

            updateWhere.Add(chartanalysis.Columns.CHTNUM, analysis.ChartID);
            updateWhere.Add(chartanalysis.Columns.CHTSTATUS, (long)status);
            updateWhere.Add(chartanalysis.Columns.PHYSUSERNUM, physID);

            this.NewDataOperation().Update(analysis, updateWhere);
        }

        /// <summary>
        /// Chart and physician come from completionRow, but the status matched is previousStatus.
        /// The row is found by the status it held before completion, and the row's new values are
        /// then written over it.
        /// </summary>
        internal void UpdateCompletion(ChartAnalysis completionRow, ChartAnalysisStatus previousStatus)
        {
            var whereClause = new WhereClause();
            whereClause.Add(chartanalysis.Columns.CHTNUM, completionRow.ChartID);
            whereClause.Add(chartanalysis.Columns.CHTSTATUS, (long)previousStatus);
            whereClause.Add(chartanalysis.Columns.PHYSUSERNUM, completionRow.PhysicianID);

            this.NewDataOperation().Update(completionRow, whereClause);
        }

        internal void DeleteQAForAssignReanalysis(IEnumerable<long> chartIDs)
        {
            // Slice cuts the IDs into groups so each IN list stays bounded, and one delete runs
            // per group. Each delete removes rows for those charts that are in either of the two
            // QA reanalysis statuses.
            foreach (InClauseList chartIdSlice
                     in chartIDs.Slice().AsInClauseList())
            {
                _deleteQAForAssignReanalysisQuery.Execute(
                    NewDataOperation(),
                    chartIdSlice,
                    new InClauseList(new[] {
                        ChartAnalysisStatus.QAReanalysis,
                        ChartAnalysisStatus.QAPostReanalysis
                    }));
            }
        }

        internal ChartAnalysisList GetReanalysisInProgressOrReanalysisRows(long chartID)
        {
            // The arguments fill the chart number and then the two status alternatives inside the
            // query's bracketed OR scope.
            return _getReanalysisRowFromChartNumQuery.ExecuteListAs<ChartAnalysisList>(
                NewDataOperation(),
                chartID,
                ChartAnalysisStatus.ReanalysisInProgress,
                ChartAnalysisStatus.Reanalysis);
        }

        /// <summary>
        /// In order, the arguments are the new reanalyst, the chart, the current reanalyst, an
        /// inclusive lower status bound (Analysis) and an exclusive upper bound (Closed). Only a
        /// row whose status lies in that numeric range and is held by curReanalystID changes hands,
        /// so the range depends on the enum's numeric ordering.
        /// </summary>
        internal void ReassignChartForReanalyst(long chartID, long curReanalystID, long newReanalystID)
        {
            _reassignChartForReanalystQuery.Execute(
                NewDataOperation(),
                newReanalystID,
                chartID,
                curReanalystID,
                ChartAnalysisStatus.Analysis,
                ChartAnalysisStatus.Closed
            );
        }

        /// <summary>
        /// chartID is passed twice because each of the query's two OR scopes has its own chart
        /// number placeholder. The status bounds and the physician check are constants built into
        /// the query.
        /// </summary>
        internal void ReassignChartForReanalysis(long chartID, long reanalystID)
        {
            _reassignChartForReanalysisQuery.Execute(
                NewDataOperation(),
                reanalystID,
                chartID,
                chartID
            );
        }

        /// <summary>
        /// Only the chart's row in Reanalysis status receives the new reanalyst, whoever held it
        /// before.
        /// </summary>
        internal void ReassignChartForReanalysisInProgress(long chartID, long reanalystID)
        {
            _reassignChartForReanalysisInProgressQuery.Execute(
                NewDataOperation(),
                reanalystID,
                chartID,
                ChartAnalysisStatus.Reanalysis
            );
        }

        /// <summary>
        /// In order, the arguments are the status to set, the chart, the status the row must
        /// currently hold, and the reanalyst who must own it. A row owned by a different reanalyst
        /// is not moved back.
        /// </summary>
        internal void UpdateStatusReanalysisInProgressToReanalysis(long chartID, long reanalystID)
        {
            _updateStatusReanalysisInProgressToReanalysisQuery.Execute(
                NewDataOperation(),
                ChartAnalysisStatus.Reanalysis,
                chartID,
                ChartAnalysisStatus.ReanalysisInProgress,
                reanalystID
            );
        }

        /// <summary>
        /// Mirror of the previous method. The same query shape is used with the two statuses
        /// swapped, so it moves Reanalysis to ReanalysisInProgress only for the owning reanalyst.
        /// </summary>
        internal void UpdateStatusReanalysisToReanalysisInProgress(long chartID, long reanalystID)
        {
            _updateStatusReanalysisToReanalysisInProgressQuery.Execute(
                NewDataOperation(),
                ChartAnalysisStatus.ReanalysisInProgress,
                chartID,
                ChartAnalysisStatus.Reanalysis,
                reanalystID
            );
        }

        /// <summary>
        /// Uses the same range match as ReassignChartForReanalyst, but on ANALYSTNUM. The current
        /// analyst is taken from analysisRow, so that object must reflect the stored analyst or
        /// nothing is updated.
        /// </summary>
        internal void ReassignChartForAnalysis(ChartAnalysis analysisRow, long analystID)
        {
            _reassignChartForAnalysisQuery.Execute(
                NewDataOperation(),
                analystID,
                analysisRow.ChartID,
                analysisRow.AnalystID,
                ChartAnalysisStatus.Analysis,
                ChartAnalysisStatus.Closed
            );
        }

        /// <summary>
        /// Only the queue transaction number and chart are parameters. The query resets status,
        /// analyst and date analyzed to fixed values, and only for a row currently in
        /// AnalysisCompleted.
        /// </summary>
        internal void UpdateStatusAnalysisCompletedToAnalysis(long chartID, long chartQueueTxNum)
        {
            _updateStatusAnalysisCompletedToAnalysisQuery.Execute(
                NewDataOperation(),
                chartQueueTxNum,
                chartID
            );
        }

        internal void Insert(ChartAnalysis analysis)
        {
            this.NewDataOperation().Insert(analysis);
        }

        internal ChartAnalysis GetAnalysisRow(long chartID, ChartAnalysisStatus status)
        {
            // Shares its query with GetAnalysisRows; this one returns a single object, while that
            // one returns every row for the chart and status.
            return _getAnalysisRowFromChartNumQuery.ExecuteAs<ChartAnalysis>(
                NewDataOperation(),
                chartID,
                status);
        }

        internal ChartAnalysisList GetAnalysisRows(long chartID, ChartAnalysisStatus status)
        {
            return _getAnalysisRowFromChartNumQuery.ExecuteListAs<ChartAnalysisList>(
                NewDataOperation(),
                chartID,
                status);
        }

        internal void UpdateAnalysis_Status(
            long chartID, long analystID, long reanalystID,
            ChartAnalysisStatus oldStatus, ChartAnalysisStatus newStatus,
            bool resetOpenDfcy, long assignedPhysID)
        {
            // The statement is built at call time because its shape depends on the flags. When
            // resetOpenDfcy is true, the SET clause also writes OPENDFCY as the constant 1.
            var queryModifier = resetOpenDfcy
                ? Meldanix.Data.Update<chartanalysis>
                    .Set.Column(chartanalysis.Columns.CHTSTATUS).Equals.Value
                    .Column(chartanalysis.Columns.OPENDFCY).Equals.ConstantValue(1)
                    .Where
                : Meldanix.Data.Update<chartanalysis>
                    .Set.Column(chartanalysis.Columns.CHTSTATUS).Equals.Value
                    .Where;

            // Exactly three positional placeholders exist (new status, chart, old status),
            // matching the three Execute values below. The optional filters use ConstantValue, so
            // they add no positional slots.
            var modifier = queryModifier
                .Column(chartanalysis.Columns.CHTNUM).Equals.Value.And
                .Column(chartanalysis.Columns.CHTSTATUS).Equals.Value;

            // assignedPhysID is only applied when resetOpenDfcy is true; otherwise the physician
            // column is not checked.
            if (resetOpenDfcy)
                modifier = modifier.And.Column(chartanalysis.Columns.PHYSUSERNUM).Equals.ConstantValue(assignedPhysID);
            // A value of -1 or lower skips the filter, while 0 still filters and so matches only
            // unassigned rows. Example: analystID 5 and reanalystID -1 give WHERE CHTNUM=? AND
            // CHTSTATUS=? AND ANALYSTNUM=5, with no reanalyst term.
            if (analystID > -1)
                modifier = modifier.And.Column(chartanalysis.Columns.ANALYSTNUM).Equals.ConstantValue(analystID);
            if (reanalystID > -1)
                modifier = modifier.And.Column(chartanalysis.Columns.REANALYSTNUM).Equals.ConstantValue(reanalystID);

            modifier.EndQuery.Execute(
                NewDataOperation(),
                (int)newStatus,
                chartID,
                (int)oldStatus);
        }

        internal ChartAnalysis GetAnalysis(long chartID, long physicianUserID)
        {
            // Both IDs must be nonzero or the guard throws before any query runs. Status is not
            // part of this match.
            Guard.VerifyArgumentNotZero(chartID, nameof(chartID));
            Guard.VerifyArgumentNotZero(physicianUserID, nameof(physicianUserID));

            var where = new WhereClause();
            where.Add(chartanalysis.Columns.CHTNUM, chartID);
            where.Add(chartanalysis.Columns.PHYSUSERNUM, physicianUserID);

            return NewDataOperation().Select<ChartAnalysis>(where);
        }

        internal ChartAnalysisList GetAnalysisList(long chartID)
        {
            var where = new WhereClause();
            where.Add(chartanalysis.Columns.CHTNUM, chartID);

            return NewDataOperation().SelectList<ChartAnalysisList>(where);
        }

        /// <summary>
        /// A null or empty chart list returns an empty list without querying. Every chart becomes
        /// one OR term, unlike AssignCharts, which slices its IDs. Example: charts 10 and 11 under
        /// Analysis give CHTSTATUS=Analysis AND (CHTNUM=10 OR CHTNUM=11).
        /// </summary>
        internal ChartAnalysisList GetAnalysisList(ChartList chartList, MedicalRecordsPrivilegeType privilegeType)
        {
            ChartAnalysisList analysisList = new ChartAnalysisList();

            if ((chartList != null) && (chartList.Count > 0))
            {
                ChartAnalysisStatus status;

                switch (privilegeType)
                {
                    case MedicalRecordsPrivilegeType.Analysis:
                        status = ChartAnalysisStatus.Analysis;
                        break;

                    case MedicalRecordsPrivilegeType.Reanalysis:
                        status = ChartAnalysisStatus.Reanalysis;
                        break;

                    case MedicalRecordsPrivilegeType.Coding:
                        status = ChartAnalysisStatus.Coding;
                        break;

                    case MedicalRecordsPrivilegeType.QA:
                        // The QA branch below never reads status; this assignment only gives the
                        // variable a definite value on every path.
                        status = ChartAnalysisStatus.Undefined;
                        break;

                    default:
                        throw new MedicalRecordsInvalidOptionException("Invalid context. The only accepted values are Coding, Analysis, Reanalysis and QA.");
                }


                WhereClause mainClause = new WhereClause();
                WhereClause secondaryClause = new WhereClause();

                if (MedicalRecordsPrivilegeType.QA == privilegeType)
                {
                    // The three QA statuses sit in their own clause so their ORs bind together
                    // before being ANDed with the chart list.
                    WhereClause fieldClause = new WhereClause();
                    fieldClause.Add(chartanalysis.Columns.CHTSTATUS, (long)ChartAnalysisStatus.QAAnalysis, Connector.Or);
                    fieldClause.Add(chartanalysis.Columns.CHTSTATUS, (long)ChartAnalysisStatus.QAReanalysis, Connector.Or);
                    fieldClause.Add(chartanalysis.Columns.CHTSTATUS, (long)ChartAnalysisStatus.QACoding, Connector.Or);

                    mainClause.Add(fieldClause, Connector.And);
                }
                else
                {
                    mainClause.Add(chartanalysis.Columns.CHTSTATUS, (long)status, Connector.And);
                }

                for (int c = 0; c < chartList.Count; c++)
                {
                    Chart chart = chartList[c];

                    // OR-ing into a separate clause keeps the chart alternatives grouped; added
                    // straight to mainClause, they would escape the status condition.
                    secondaryClause.Add(chartanalysis.Columns.CHTNUM, chart.ID, Connector.Or);
                }

                mainClause.Add(secondaryClause, Connector.And);
                analysisList = NewDataOperation().SelectList<ChartAnalysisList>(mainClause);
            }

            return analysisList;
        }

        internal ChartAnalysisList GetAnalysisList(long chartID, MedicalRecordsPrivilegeType privilegeType)
        {
            var where = new WhereClause();
            where.Add(chartanalysis.Columns.CHTNUM, chartID);

            // The two statuses are grouped in their own clause, so the OR does not escape the
            // chart number match.
            var status = new WhereClause();
            if (privilegeType == MedicalRecordsPrivilegeType.Reanalysis)
            {
                status.Add(chartanalysis.Columns.CHTSTATUS, (long)ChartAnalysisStatus.Reanalysis);
                status.Add(chartanalysis.Columns.CHTSTATUS, (long)ChartAnalysisStatus.ReanalysisComplete, Connector.Or);
            }
            else
            {
                status.Add(chartanalysis.Columns.CHTSTATUS, (long)ChartAnalysisStatus.Reanalysis);
                status.Add(chartanalysis.Columns.CHTSTATUS, (long)ChartAnalysisStatus.ReanalysisComplete, Connector.Or);
            }

            where.Add(status, Connector.And);
            return NewDataOperation().SelectList<ChartAnalysisList>(where);
        }

        /// <summary>
        /// chartIDs and qaTypes are parallel, and qaTypes[i] picks the bucket for chartIDs[i]. The
        /// loop runs to qaTypes.Length, so a shorter chartIDs throws IndexOutOfRangeException. An
        /// unknown type throws before any update runs, because every bucket is filled first.
        /// Example: IDs {7,8,9} with types {Coding, Analysis, Coding} run one QAAnalysis update for
        /// {8} and then one QACoding update for {7,9}.
        /// </summary>
        internal void AssignCharts(long[] chartIDs, QAType[] qaTypes, long userID)
        {
            var analysisChartIDs = new ArrayList(20);
            var reanalysisChartIDs = new ArrayList(20);
            var codingChartIDs = new ArrayList(20);

            for (int i = 0; i < qaTypes.Length; i++)
            {
                switch (qaTypes[i])
                {
                    case QAType.Coding:
                        codingChartIDs.Add(chartIDs[i]);
                        break;

                    case QAType.Analysis:
                        analysisChartIDs.Add(chartIDs[i]);
                        break;

                    case QAType.Reanalysis:
                        reanalysisChartIDs.Add(chartIDs[i]);
                        break;

                    default:
                        throw new MedicalRecordsInvalidOptionException("Invalid QA type.");
                }
            }

            if (analysisChartIDs.Count > 0)
            {
                assignChartsUpdate(analysisChartIDs, ChartAnalysisStatus.QAAnalysis, userID);
            }

            if (reanalysisChartIDs.Count > 0)
            {
                assignChartsUpdate(reanalysisChartIDs, ChartAnalysisStatus.QAReanalysis, userID);
            }

            if (codingChartIDs.Count > 0)
            {
                assignChartsUpdate(codingChartIDs, ChartAnalysisStatus.QACoding, userID);
            }
        }

        /// <summary>
        /// Sets REANALYSTNUM to userID on the listed charts in the given status whose REANALYSTNUM
        /// is still 0. The whole list goes into one IN clause without slicing.
        /// </summary>
        private void assignChartsUpdate(ArrayList chartIDs, ChartAnalysisStatus chartStatus, long userID)
        {
            _assignChartsUpdateQuery.Execute(NewDataOperation(), userID, chartIDs, chartStatus);
        }

        /// <summary>
        /// A null or empty list does nothing. privilegeType chooses the status and the column to
        /// claim; under QA, qaType chooses the status and the column is REANALYSTNUM. Coding
        /// privilege reaches the default case and throws.
        /// </summary>
        internal void AssignCharts(ChartList chartList, MedicalRecordsPrivilegeType privilegeType, long userID, QAType qaType)
        {
            if ((chartList != null) && (chartList.Count > 0))
            {
                var status = ChartAnalysisStatus.Undefined;
                DatabaseColumn column;

                switch (privilegeType)
                {
                    case MedicalRecordsPrivilegeType.Analysis:
                        status = ChartAnalysisStatus.Analysis;
                        column = chartanalysis.Columns.ANALYSTNUM;
                        break;

                    case MedicalRecordsPrivilegeType.Reanalysis:
                        status = ChartAnalysisStatus.Reanalysis;
                        column = chartanalysis.Columns.REANALYSTNUM;
                        break;

                    case MedicalRecordsPrivilegeType.QA:
                        switch (qaType)
                        {
                            case QAType.Coding:
                                status = ChartAnalysisStatus.QACoding;
                                break;

                            case QAType.Analysis:
                                status = ChartAnalysisStatus.QAAnalysis;
                                break;

                            case QAType.Reanalysis:
                                status = ChartAnalysisStatus.QAReanalysis;
                                break;

                            default:
                                throw new MedicalRecordsInvalidOptionException("Invalid QA type.  The only accepted values are QAAnalysis, QACoding and QAReanalysis.");
                        }
                        column = chartanalysis.Columns.REANALYSTNUM;
                        break;

                    default:
                        throw new MedicalRecordsInvalidOptionException("Invalid context. The only accepted values are Coding, Analysis and Reanalysis.");
                }

                var ids = chartList.Convert(c => c.ID);
                // The update only claims rows whose assignment column is still 0, so charts
                // already held by a user keep that user. The status is the only positional value
                // besides the IN list.
                var query = Meldanix.Data.Update<chartanalysis>
                    .Set.Column(column).Equals.ConstantValue(userID)
                    .Where
                    .Column(chartanalysis.Columns.CHTNUM).In.Values.And
                    .Column(chartanalysis.Columns.CHTSTATUS).Equals.Value.And
                    .Column(column).Equals.ConstantValue(0)
                    .EndQuery;

                // Each slice runs on its own, and Execute returns the affected-row count. Under
                // Reanalysis, once any row in a slice is claimed, QA reanalysis rows are deleted
                // for every chart in that slice, not only the claimed ones.
                foreach (IEnumerable<long> idSlice in ids.Slice())
                {
                    var chartIds = new InClauseList(idSlice);

                    if (query.Execute(NewDataOperation(), chartIds, (int)status) > 0)
                    {
                        if (MedicalRecordsPrivilegeType.Reanalysis == privilegeType)
                            DeleteQAForAssignReanalysis(idSlice);
                    }
                }
            }
        }

        public bool AssignAnalyst(ChartAnalysis analysis)
        {
            // psID fills the last placeholder, the current ANALYSTNUM, so only a row with no
            // analyst yet can be claimed. The method returns true when at least one row changed
            // and false when the row was already taken or did not match.
            long psID = 0;

            return (_assignAnalyst.Execute(
                this.NewDataOperation(),
                analysis.AnalystID,
                analysis.ChartID,
                analysis.Status,
                psID) > 0);
        }

        public bool AssignReanalyst(ChartAnalysis analysis)
        {
            // This works like AssignAnalyst, setting REANALYSTNUM to ReanalystID on rows with no reanalyst yet.
            long psID = 0;

            // The same zero placeholder limits the claim to unassigned rows, so false means the
            // row already had a reanalyst or matched no chart and status.
            return (_assignReanalyst.Execute(
                this.NewDataOperation(),
                analysis.ReanalystID,
                analysis.ChartID,
                analysis.Status,
                psID) > 0);
        }

        /// <summary>
        /// Hands the constructor's session to the session state. With no session, the state's
        /// object is left as it was.
        /// </summary>
        protected internal override void OnSessionAttach(ISessionState obj)
        {
            if (_session != null)
            {
                obj.SessionObject = _session;
            }
        }

        #region --- Static Queries ---

        /// <summary>
        /// Static queries are built once and shared by every instance. Each Value is a positional
        /// slot filled from the Execute arguments in order, while ConstantValue is fixed when the
        /// query is built.
        /// </summary>
        static IQuery _getAnalysisRowFromChartNumQuery =
            Select
                .From<chartanalysis>()
                .Where.Column(chartanalysis.Columns.CHTNUM).Equals.Value
                    .And.Column(chartanalysis.Columns.CHTSTATUS).Equals.Value
                .EndQuery;

        /// <summary>
        /// The BeginScope and EndScope pair brackets the two status alternatives, so the OR binds
        /// inside the scope and the chart number condition applies to both.
        /// </summary>
        static IQuery _getReanalysisRowFromChartNumQuery =
            Select
                .From<chartanalysis>()
                .Where.Column(chartanalysis.Columns.CHTNUM).Equals.Value
                    .And.BeginScope
                        .Column(chartanalysis.Columns.CHTSTATUS).Equals.Value
                        .Or.Column(chartanalysis.Columns.CHTSTATUS).Equals.Value
                    .EndScope
                .EndQuery;

        /// <summary>
        /// Placeholder order is new analyst, chart, status, then current analyst; AssignAnalyst
        /// passes 0 for that last slot to require an unassigned row.
        /// </summary>
        static IModifierQuery<chartanalysis> _assignAnalyst =
            Meldanix.Data.Update<chartanalysis>
                .Set.Column(chartanalysis.Columns.ANALYSTNUM).Equals.Value
                .Where
                    .Column(chartanalysis.Columns.CHTNUM).Equals.Value.And
                    .Column(chartanalysis.Columns.CHTSTATUS).Equals.Value.And
                    .Column(chartanalysis.Columns.ANALYSTNUM).Equals.Value
                .EndQuery;

        static IModifierQuery<chartanalysis> _assignReanalyst =
            Meldanix.Data.Update<chartanalysis>
                .Set.Column(chartanalysis.Columns.REANALYSTNUM).Equals.Value
                .Where
                    .Column(chartanalysis.Columns.CHTNUM).Equals.Value.And
                    .Column(chartanalysis.Columns.CHTSTATUS).Equals.Value.And
                    .Column(chartanalysis.Columns.REANALYSTNUM).Equals.Value
                .EndQuery;

        /// <summary>
        /// Shared by assignChartsUpdate for all three QA statuses, so every QA bucket writes the
        /// user into REANALYSTNUM. The zero filter is a build-time constant.
        /// </summary>
        static IModifierQuery<chartanalysis> _assignChartsUpdateQuery =
            Meldanix.Data.Update<chartanalysis>
                .Set.Column(chartanalysis.Columns.REANALYSTNUM).Equals.Value
                .Where
                    .Column(chartanalysis.Columns.CHTNUM).In.Values.And
                    .Column(chartanalysis.Columns.CHTSTATUS).Equals.Value.And
                    .Column(chartanalysis.Columns.REANALYSTNUM).Equals.ConstantValue(0)
                .EndQuery;

        /// <summary>
        /// Placeholder order is new reanalyst, chart, current reanalyst, inclusive low status,
        /// exclusive high status.
        /// </summary>
        static IModifierQuery<chartanalysis> _reassignChartForReanalystQuery =
            Meldanix.Data.Update<chartanalysis>
            .Set.Column(chartanalysis.Columns.REANALYSTNUM).Equals.Value
            .Where
                .Column(chartanalysis.Columns.CHTNUM).Equals.Value.And
                .Column(chartanalysis.Columns.REANALYSTNUM).Equals.Value.And
                .Column(chartanalysis.Columns.CHTSTATUS).GreaterThanEquals.Value.And
                .Column(chartanalysis.Columns.CHTSTATUS).LessThan.Value
            .EndQuery;

        /// <summary>
        /// Matches either a row in the numeric range from ChartCompletion up to but not including
        /// ReanalysisComplete, or a ReanalysisComplete row with a physician above 0. Each scope
        /// needs its own chart number value.
        /// </summary>
        static IModifierQuery<chartanalysis> _reassignChartForReanalysisQuery =
            Meldanix.Data.Update<chartanalysis>
            .Set.Column(chartanalysis.Columns.REANALYSTNUM).Equals.Value
                .Where
                .BeginScope
                    .Column(chartanalysis.Columns.CHTNUM).Equals.Value.And
                    .Column(chartanalysis.Columns.CHTSTATUS).GreaterThanEquals.ConstantValue(ChartAnalysisStatus.ChartCompletion).And
                    .Column(chartanalysis.Columns.CHTSTATUS).LessThan.ConstantValue(ChartAnalysisStatus.ReanalysisComplete)
                .EndScope.Or
                .BeginScope
                    .Column(chartanalysis.Columns.CHTNUM).Equals.Value.And
                    .Column(chartanalysis.Columns.CHTSTATUS).Equals.ConstantValue(ChartAnalysisStatus.ReanalysisComplete).And
                    .Column(chartanalysis.Columns.PHYSUSERNUM).GreaterThan.ConstantValue(0)
                .EndScope
            .EndQuery;

        /// <summary>
        /// Only the new reanalyst and chart are placeholders, alongside the status passed in; no
        /// check is made on who held the row before.
        /// </summary>
        static IModifierQuery<chartanalysis> _reassignChartForReanalysisInProgressQuery =
            Meldanix.Data.Update<chartanalysis>
            .Set.Column(chartanalysis.Columns.REANALYSTNUM).Equals.Value
                .Where
                .Column(chartanalysis.Columns.CHTNUM).Equals.Value.And
                .Column(chartanalysis.Columns.CHTSTATUS).Equals.Value
            .EndQuery;

        /// <summary>
        /// Four columns are set, and only CHTQUEUETXNUM takes a placeholder. The Execute arguments
        /// are therefore the queue transaction number followed by the chart number.
        /// </summary>
        static IModifierQuery<chartanalysis> _updateStatusAnalysisCompletedToAnalysisQuery =
            Meldanix.Data.Update<chartanalysis>
            .Set
                .Column(chartanalysis.Columns.CHTSTATUS).Equals.ConstantValue(ChartAnalysisStatus.Analysis)
                .Column(chartanalysis.Columns.ANALYSTNUM).Equals.ConstantValue(0)
                .Column(chartanalysis.Columns.DATEANALYZED).Equals.ConstantValue(BelviZaEmptyTime.Value)
                .Column(chartanalysis.Columns.CHTQUEUETXNUM).Equals.Value
                .Where
                .Column(chartanalysis.Columns.CHTNUM).Equals.Value.And
                .Column(chartanalysis.Columns.CHTSTATUS).Equals.ConstantValue(ChartAnalysisStatus.AnalysisCompleted)
            .EndQuery;

        /// <summary>
        /// Same shape as the next query; the direction of the status change is set entirely by the
        /// values the caller passes.
        /// </summary>
        static IModifierQuery<chartanalysis> _updateStatusReanalysisInProgressToReanalysisQuery =
            Meldanix.Data.Update<chartanalysis>
                .Set.Column(chartanalysis.Columns.CHTSTATUS).Equals.Value
                .Where
                    .Column(chartanalysis.Columns.CHTNUM).Equals.Value.And
                    .Column(chartanalysis.Columns.CHTSTATUS).Equals.Value.And
                    .Column(chartanalysis.Columns.REANALYSTNUM).Equals.Value
                .EndQuery;

        static IModifierQuery<chartanalysis> _updateStatusReanalysisToReanalysisInProgressQuery =
            Meldanix.Data.Update<chartanalysis>
                .Set.Column(chartanalysis.Columns.CHTSTATUS).Equals.Value
                .Where
                    .Column(chartanalysis.Columns.CHTNUM).Equals.Value.And
                    .Column(chartanalysis.Columns.CHTSTATUS).Equals.Value.And
                    .Column(chartanalysis.Columns.REANALYSTNUM).Equals.Value
                .EndQuery;

        /// <summary>
        /// Placeholder order is new analyst, chart, current analyst, inclusive low status,
        /// exclusive high status.
        /// </summary>
        static IModifierQuery<chartanalysis> _reassignChartForAnalysisQuery =
            Meldanix.Data.Update<chartanalysis>
                .Set.Column(chartanalysis.Columns.ANALYSTNUM).Equals.Value
                .Where
                    .Column(chartanalysis.Columns.CHTNUM).Equals.Value.And
                    .Column(chartanalysis.Columns.ANALYSTNUM).Equals.Value.And
                    .Column(chartanalysis.Columns.CHTSTATUS).GreaterThanEquals.Value.And
                    .Column(chartanalysis.Columns.CHTSTATUS).LessThan.Value
                .EndQuery;

        /// <summary>
        /// Both IN lists are supplied per call, the chart slice first and the statuses second, so
        /// one statement removes every matching status for the whole slice.
        /// </summary>
        static IModifierQuery<chartanalysis> _deleteQAForAssignReanalysisQuery =
            Meldanix.Data.Delete<chartanalysis>
                .Where
                    .Column(chartanalysis.Columns.CHTNUM).In.Values.And
                    .Column(chartanalysis.Columns.CHTSTATUS).In.Values
                .EndQuery;

        #endregion
    }
}

/*
 * Reads and changes correction task rows, joining each task row to its chart row so that loaded
 * tasks carry the chart's facility number and, for single lookups, its chart number. Most reads
 * run prebuilt static queries, passing positional parameters through a new data operation for each
 * call. GetAvailableCorrectionTasks instead builds a join whose where clause depends on the
 * current user's privileges. Writes assign, unassign, delete and save tasks, and a delete removes
 * the task's journal entries before the task row. The session given to the constructor supplies
 * the data source and the current user ID, and is set on tasks as they load.
 */
using System;
using Meldanix;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Core.Healthcare;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Common.MedicalRecords;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Data.Legacy.Extensions;
using FenteLor;
using Select = Meldanix.Data.StaticQuery.Select;

namespace Meldanix.Core.MedicalRecords.Data
{
    /// <summary>
    /// Data access for correction tasks, bound to the data source of the session it is built with.
    /// </summary>
    internal class CorrectionTaskDataAccess : DataAccessBase
    {
        /// <summary>
        /// Assigned only in the constructor. GetPendingTasksCount and GetAvailableCorrectionTasks
        /// read its user ID directly, while the mapping callbacks check it for null before setting
        /// it on a task.
        /// </summary>
        private Session _session;

        /// <summary>
        /// The base is given the session's data source name, so every query in this class runs
        /// against that session's data source.
        /// </summary>
        public CorrectionTaskDataAccess(Session session) : base(session.DataSourceName)
        {
            _session = session;
        }

        /// <summary>
        /// Inner join on chart number, so a task whose chart row is missing returns no row. The
        /// single parameter is the task number (CHTCORRECTIONNUM).
        /// </summary>
        private static readonly IQuery _getCorrectionTask = Select.Columns
                                                                  (
                                                                    chart.Columns.All,
                                                                    chtcorrection.Columns.All
                                                                  )
                                                            .From<chtcorrection>()
                                                            .InnerJoin<chart>()
                                                            .On(chtcorrection.Columns.CHTNUM)
                                                            .Equals(chart.Columns.CHTNUM)
                                                            .Where.Column(chtcorrection.Columns.CHTCORRECTIONNUM)
                                                            .Equals.Value
                                                            .EndQuery;
        /// <summary>
        /// Returns null when no row matches, through the null-conditional operator. Otherwise
        /// loadChartDataObject fills FacilityNumber and ChartNumber from the joined chart row.
        /// </summary>
        public CorrectionTask GetCorrectionTask(long taskID)
        {
            var correctionTaskData = _getCorrectionTask.Execute(this.NewDataOperation(), taskID);
            return correctionTaskData?.As<chtcorrection, CorrectionTask>(loadChartDataObject);
        }

        /// <summary>
        /// Only the chart's facility number is selected from the chart table. Rows come back
        /// ordered by status and then by creation date, and that order reaches the returned list.
        /// </summary>
        private static readonly IQuery _getCorrectionTasksByChartID = Select.Columns
                                                       (
                                                          chart.Columns.FACILITYNUM,
                                                          chtcorrection.Columns.All
                                                       )
                                                 .From<chtcorrection>()
                                                 .InnerJoin<chart>()
                                                 .On(chtcorrection.Columns.CHTNUM)
                                                 .Equals(chart.Columns.CHTNUM)
                                                 .Where.Column(chtcorrection.Columns.CHTNUM)
                                                 .Equals.Value
                                                 .OrderAscendingBy.Column(chtcorrection.Columns.STATUS)
                                                 .OrderAscendingBy.Column(chtcorrection.Columns.DATECREATED)
                                                 .EndQuery;
        /// <summary>
        /// Lists every task on one chart. Unlike GetCorrectionTask, each task here gets
        /// FacilityNumber but not ChartNumber.
        /// </summary>
        public CorrectionTaskList GetCorrectionTasks(long chartID)
        {
            var correctionTaskList = new CorrectionTaskList();
            var correctionTaskData = _getCorrectionTasksByChartID.ExecuteList(this.NewDataOperation(), chartID);
            correctionTaskList.AddRange(
                correctionTaskData.As<chtcorrection, CorrectionTask>(
                    (aggregateDateObject, correctionTask) =>
                    {
                        // The aggregate row holds both joined data objects, and the chart object
                        // is taken out by its type.
                        var chart = aggregateDateObject.GetDataObject<FenteLor.chart>();
                        correctionTask.FacilityNumber = chart.facilitynum;

                        if (_session != null) correctionTask.SessionObject = _session;
                    }));
            return correctionTaskList;
        }

        /// <summary>
        /// Counts note rows whose ITEMNUM equals the parameter; no other column is filtered.
        /// </summary>
        private static readonly IQuery _getTaskDocumentNotesCount = Select.Columns(notetable.Columns.NOTENUM.SQLCountOf())
                                                                         .From<notetable>()
                                                                         .Where.Column(notetable.Columns.ITEMNUM)
                                                                         .Equals.Value
                                                                         .EndQuery;
        /// <summary>
        /// True only when at least one note row references the ID. For example, a count of 0 gives
        /// false and a count of 3 gives true.
        /// </summary>
        public bool HasNotes(long documentID)
        {
            return _getTaskDocumentNotesCount.Execute(this.NewDataOperation(), documentID).GetSqlCount(notetable.Columns.NOTENUM).Value > 0;
        }

        /// <summary>
        /// The two parameters are given in this order: assigned user, then status.
        /// </summary>
        private static readonly IQuery _getInProgressTaskCountByUserID = Select.Columns
                                                                  (
                                                                    chtcorrection.Columns.CHTCORRECTIONNUM.SQLCountOf()
                                                                  )
                                                            .From<chtcorrection>()
                                                            .Where.Column(chtcorrection.Columns.USERASSIGNED)
                                                            .Equals.Value
                                                            .And.Column(chtcorrection.Columns.STATUS)
                                                            .Equals.Value
                                                            .EndQuery;


        /// <summary>
        /// Counts the tasks assigned to the session's user whose status is
        /// CorrectionStatus.assigned. The user ID comes from _session without a null check.
        /// </summary>
        public long GetPendingTasksCount()
        {
            return _getInProgressTaskCountByUserID.Execute(
                                                                this.NewDataOperation(),
                                                                _session.User.ID, (long)CorrectionStatus.assigned).GetSqlCount(chtcorrection.Columns.CHTCORRECTIONNUM).Value;
        }

        /// <summary>
        /// Same join and columns as the by-chart query, filtered by assigned user and status, with
        /// no ordering clause.
        /// </summary>
        private static readonly IQuery _getUnassignedTasks = Select.Columns
                                                                    (
                                                                        chart.Columns.FACILITYNUM,
                                                                        chtcorrection.Columns.All
                                                                    )   
                                                         .From<chtcorrection>()
                                                         .InnerJoin<chart>()
                                                         .On(chtcorrection.Columns.CHTNUM)
                                                         .Equals(chart.Columns.CHTNUM)
                                                         .Where.Column(chtcorrection.Columns.USERASSIGNED)
                                                         .Equals.Value
                                                         .And.Column(chtcorrection.Columns.STATUS)
                                                         .Equals.Value
                                                         .EndQuery;
        /// <summary>
        /// Unassigned here means USERASSIGNED is 0 and status is pending. This matches the values
        /// that UnassignMultiple writes.
        /// </summary>
        public CorrectionTaskList GetUnassignedTasks()
        {
            var correctionTaskList = new CorrectionTaskList();
            var correctionTaskData = _getUnassignedTasks.ExecuteList(this.NewDataOperation(), 0, (long)CorrectionStatus.pending);
            correctionTaskList.AddRange(correctionTaskData.As<chtcorrection, CorrectionTask>(
                                                                    (ado, task) =>
                                                                        {
                                                                            var chart = ado.GetDataObject<FenteLor.chart>();
                                                                            task.FacilityNumber = chart.facilitynum;

                                                                            if (_session != null) task.SessionObject = _session;
                                                                        }));
            return correctionTaskList;
        }

        /// <summary>
        /// Status pending or status assigned. No chart filter is in the SQL, so the query returns
        /// active tasks for every chart.
        /// </summary>
        private static readonly IQuery _getActiveTasks = Select.Columns
                                                                    (
                                                                        chart.Columns.FACILITYNUM,
                                                                        chtcorrection.Columns.All
                                                                    )
                                                         .From<chtcorrection>()
                                                         .InnerJoin<chart>()
                                                         .On(chtcorrection.Columns.CHTNUM)
                                                         .Equals(chart.Columns.CHTNUM)
                                                         .Where.Column(chtcorrection.Columns.STATUS)
                                                         .Equals.Value
                                                         .Or.Column(chtcorrection.Columns.STATUS)
                                                         .Equals.Value
                                                         .EndQuery;
        /// <summary>
        /// Loads every active task and then keeps only those whose ChartID is in chartIDs. An empty
        /// chartIDs gives an empty list. The larger the table, the more rows are read and thrown
        /// away.
        /// </summary>
        public CorrectionTaskList GetActiveTasks(IEnumerable<long> chartIDs)
        {
            var correctionTaskList = new CorrectionTaskList();
            // The statuses are passed as int here, while the other queries in this class pass them
            // as long.
            var correctionTaskData = _getActiveTasks.ExecuteList(this.NewDataOperation(), (int)CorrectionStatus.pending, (int)CorrectionStatus.assigned);
            correctionTaskList.AddRange(correctionTaskData .As<chtcorrection, CorrectionTask>(
                                                                    (aggregateDateObject, correctionTask) =>
                                                                        {
                                                                            var chart = aggregateDateObject.GetDataObject<FenteLor.chart>();
                                                                            correctionTask.FacilityNumber = chart.facilitynum;

                                                                            if (_session != null) correctionTask.SessionObject = _session;
                                                            }));


            // Contains on a plain IEnumerable may walk chartIDs once for each task, so the caller
            // may want to pass a set for many IDs.
            return new CorrectionTaskList(correctionTaskList.Where(correctionTask => chartIDs.Contains(correctionTask.ChartID)).ToList());
        }

        /// <summary>
        /// Builds a filter for tasks the current user may work: (status assigned OR pending) AND
        /// (unassigned OR assigned to this user) AND (request type allowed by the user's
        /// privileges). For example, a user holding only the DocCorrect privilege gets request type
        /// equal to DocCorrect as the last group.
        /// </summary>
        public CorrectionTaskList GetAvailableCorrectionTasks()
        {
            var chart = new JoinTable(typeof(Chart));
            var tasks = new JoinTable(typeof(CorrectionTask));

            // Joins tasks to chart, selecting all task columns plus the five chart columns added
            // below.
            var join = new Join(tasks, chart);
            join.AddSelectColumns(tasks.Columns);
            // The chart side is indexed with chtcorrection's CHTNUM column definition, not
            // chart's.
            join.Condition.Add(tasks[chtcorrection.Columns.CHTNUM], chart[FenteLor.chtcorrection.Columns.CHTNUM]);
            join.AddSelectColumn(chart[FenteLor.chart.Columns.CHTIDNUMBER]);
            join.AddSelectColumn(chart[FenteLor.chart.Columns.FACILITYNUM]);
            join.AddSelectColumn(chart[FenteLor.chart.Columns.ADMITDATE]);
            join.AddSelectColumn(chart[FenteLor.chart.Columns.DISCHARGEDATE]);
            join.AddSelectColumn(chart[FenteLor.chart.Columns.MEDRECNUMBER]);

            // The members of each group use the Or connector, and each group is added to the outer
            // clause with And, which gives the parenthesized form described above.
            JoinWhereClause recentClause = new JoinWhereClause();
            recentClause.Add(tasks[chtcorrection.Columns.STATUS], (long)CorrectionStatus.assigned, Connector.Or);
            recentClause.Add(tasks[chtcorrection.Columns.STATUS], (long)CorrectionStatus.pending, Connector.Or);

            JoinWhereClause whereClause = new JoinWhereClause();

            whereClause.Add(recentClause, Connector.And);

            // The variable is reused for the second group, which matches unassigned tasks (user 0)
            // or tasks held by the session's user.
            recentClause = new JoinWhereClause();
            recentClause.Add(tasks[chtcorrection.Columns.USERASSIGNED], 0L, Connector.Or);
            recentClause.Add(tasks[chtcorrection.Columns.USERASSIGNED], _session.User.ID, Connector.Or);

            whereClause.Add(recentClause, Connector.And);

            JoinWhereClause recentClauseType = new JoinWhereClause();

            // The privilege checks are independent, so the allowed request types add up. A user
            // with both FQCorrect and VisitCorrect matches the seven FQ and payor/CSN types plus
            // the two visit types.
            if (Privilege.HasPrivilege(_session, MedicalRecordsPrivilegeType.FQCorrect))
            {
                recentClauseType.Add(tasks[chtcorrection.Columns.REQUESTTYPE], (long)CorrectionType.FQCorrect, Connector.Or);
                recentClauseType.Add(tasks[chtcorrection.Columns.REQUESTTYPE], (long)CorrectionType.PayorCSNLink, Connector.Or);
                recentClauseType.Add(tasks[chtcorrection.Columns.REQUESTTYPE], (long)CorrectionType.PayorCSNLinkOverride, Connector.Or);
                recentClauseType.Add(tasks[chtcorrection.Columns.REQUESTTYPE], (long)CorrectionType.PayorIDLink, Connector.Or);
                recentClauseType.Add(tasks[chtcorrection.Columns.REQUESTTYPE], (long)CorrectionType.CSNCorrection, Connector.Or);
                recentClauseType.Add(tasks[chtcorrection.Columns.REQUESTTYPE], (long)CorrectionType.CSNUpdateRequest, Connector.Or);
                recentClauseType.Add(tasks[chtcorrection.Columns.REQUESTTYPE], (long)CorrectionType.PayorCSNUpdateRequest, Connector.Or);

            }

            if (Privilege.HasPrivilege(_session, MedicalRecordsPrivilegeType.VisitCorrect))
            {
                recentClauseType.Add(tasks[chtcorrection.Columns.REQUESTTYPE], (long)CorrectionType.VisitCorrect, Connector.Or);
                recentClauseType.Add(tasks[chtcorrection.Columns.REQUESTTYPE], (long)CorrectionType.OrphanedVisitCorrect, Connector.Or);
            }

            if (Privilege.HasPrivilege(_session, MedicalRecordsPrivilegeType.DocCorrect))
            {
                recentClauseType.Add(tasks[chtcorrection.Columns.REQUESTTYPE], (long)CorrectionType.DocCorrect, Connector.Or);
            }

            if (Privilege.HasPrivilege(_session, MedicalRecordsPrivilegeType.RejectedCorrection))
            {
                recentClauseType.Add(tasks[chtcorrection.Columns.REQUESTTYPE], (long)CorrectionType.RejectedCorrection, Connector.Or);
            }

            // Empty when the user holds none of the four privileges checked above.
            var hasClause = !recentClauseType.IsEmpty;

            // Without the else branch, a user with no matching privilege would get no type filter
            // and would see tasks of every request type. The branch requires request type -1
            // instead.
            if (hasClause)
                whereClause.Add(recentClauseType, Connector.And);
            else
                whereClause.Add(tasks[chtcorrection.Columns.REQUESTTYPE], -1L);

            // The filtered join is selected straight into a CorrectionTaskList. No mapping
            // callback runs here, so this method sets neither FacilityNumber nor SessionObject
            // itself.
            return NewDataOperation().SelectList<CorrectionTaskList>(join, whereClause);
        }

        /// <summary>
        /// Selects task columns only, with no chart join. ITEMNUM is the document, and REQUESTTYPE
        /// must be in a value list.
        /// </summary>
        private static readonly IQuery _getTasksByDocID = Select.From<chtcorrection>()
                                                                .Where.Column(chtcorrection.Columns.ITEMNUM).Equals.Value
                                                                .And.Column(chtcorrection.Columns.REQUESTTYPE).In.Values
                                                                .EndQuery;
        /// <summary>
        /// Request types are limited to CorrectionTask.DocumentLevelCorrectionTypes, wrapped as an
        /// InClauseList for the In.Values slot.
        /// </summary>
        internal CorrectionTaskList GetTasksByDocID(long docID)
        {
            return _getTasksByDocID.ExecuteListAs<CorrectionTaskList>(this.NewDataOperation(),
                                                                      docID,
                                                                      new InClauseList(CorrectionTask.DocumentLevelCorrectionTypes));
        }

        private static readonly IModifierQuery<chtcorrection> _deleteTask = Meldanix.Data.Delete<chtcorrection>.Where.Column(chtcorrection.Columns.CHTCORRECTIONNUM).Equals.Value
                                                       .EndQuery;
        /// <summary>
        /// Journal rows whose OBJECTID equals the task ID are deleted first, and then the task row.
        /// Each delete runs through its own new data operation.
        /// </summary>
        internal void Delete(CorrectionTask task)
        {
          _deleteJournalEntriesForTask.Execute(this.NewDataOperation(), task.ID);
          _deleteTask.Execute(this.NewDataOperation(), task.ID);
        }

        /// <summary>
        /// Deletes every journal row whose OBJECTID equals the given value.
        /// </summary>
        private static readonly IModifierQuery<mrjournal> _deleteJournalEntriesForTask = Meldanix.Data.Delete<mrjournal>.Where.Column(mrjournal.Columns.OBJECTID).Equals.Value
                                               .EndQuery;


        /// <summary>
        /// Status is fixed to the constant 1 in the query rather than passed in. The parameters are
        /// chart number, request type and item type, in that order.
        /// </summary>
        private static readonly IQuery _getPendingCorrectionTasksByChartAndTypeAndDocumentType = Select.From<chtcorrection>()
                                                                        .Where.Column(chtcorrection.Columns.CHTNUM).Equals.Value
                                                                        .And.Column(chtcorrection.Columns.REQUESTTYPE).Equals.Value
                                                                        .And.Column(chtcorrection.Columns.STATUS).Equals.ConstantValue(1)
                                                                        .And.Column(chtcorrection.Columns.ITEMTYPENUM).Equals.Value
                                                                        .EndQuery;

        /// <summary>
        /// Writes the given user value and pending status to every task whose number is in the
        /// supplied list.
        /// </summary>
        private static readonly IModifierQuery<chtcorrection> _unassignTasks = Meldanix.Data.Update<chtcorrection>.Set.Column(chtcorrection.Columns.USERASSIGNED).Equals.Value
                                                               .Column(chtcorrection.Columns.STATUS).Equals.ConstantValue(CorrectionStatus.pending)
                                                               .Where.Column(chtcorrection.Columns.CHTCORRECTIONNUM).In.Values
                                                               .EndQuery;

        /// <summary>
        /// The IDs are split into slices, and each slice becomes its own in-clause list and its own
        /// update, which keeps each IN list bounded. Every slice sets the user to 0, which is the
        /// value GetUnassignedTasks looks for.
        /// </summary>
        internal void UnassignMultiple(IEnumerable<long> taskIDs)
        {
            foreach (var sliced in taskIDs.Slice().AsInClauseList())
            {
                _unassignTasks.Execute(this.NewDataOperation(), 0, sliced);
            }
        }

        /// <summary>
        /// Sets the user and assigned status on one task, matched by its number.
        /// </summary>
        private static readonly IModifierQuery<chtcorrection> _assignTasks = Meldanix.Data.Update<chtcorrection>.Set.Column(chtcorrection.Columns.USERASSIGNED).Equals.Value
                                                             .Column(chtcorrection.Columns.STATUS).Equals.ConstantValue(CorrectionStatus.assigned)
                                                             .Where.Column(chtcorrection.Columns.CHTCORRECTIONNUM).Equals.Value
                                                             .EndQuery;

        /// <summary>
        /// correctorID fills the Set value and taskID fills the Where value, in query order, so
        /// swapping the arguments would update the wrong row.
        /// </summary>
        internal void Assign(long correctorID, long taskID)
        {
            _assignTasks.Execute(this.NewDataOperation(), correctorID, taskID);
        }

        /// <summary>
        /// Arguments are reordered to match the query: chartID, then the request type cast to long,
        /// then documentTypeID for ITEMTYPENUM.
        /// </summary>
        internal CorrectionTaskList GetPendingCorrectionsTasksForChartByTypeAndDocumentType(long chartID, long documentTypeID, CorrectionType type)
        {

            return _getPendingCorrectionTasksByChartAndTypeAndDocumentType.ExecuteListAs<CorrectionTaskList>(this.NewDataOperation(),
                                                                      chartID, (long)type, documentTypeID);
        }

        /// <summary>
        /// Mapping callback used only by GetCorrectionTask. It copies the facility and chart
        /// numbers from the joined chart row and sets the session when there is one.
        /// </summary>
        private void loadChartDataObject(AggregateDataObject ado, CorrectionTask correctionTask)
        {
            var chart = ado.GetDataObject<FenteLor.chart>();
            correctionTask.FacilityNumber = chart.facilitynum;
            correctionTask.ChartNumber = chart.chtidnumber;
            if (_session != null) correctionTask.SessionObject = _session;
        }

        /// <summary>
        /// Gives the attached object this instance's session when one is held, and leaves it
        /// unchanged otherwise.
        /// </summary>
        protected internal override void OnSessionAttach(ISessionState obj)
        {
            if (_session != null)
                obj.SessionObject = _session;
        }

        /// <summary>
        /// Passes the task to the base class's generic Save with CorrectionTask as the type
        /// argument.
        /// </summary>
        internal void Save(CorrectionTask data)
        {
            this.Save<CorrectionTask>(data);
        }
    }
}

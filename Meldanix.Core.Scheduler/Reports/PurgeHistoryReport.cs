using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Meldanix.Common.Core.Scheduler;
using Meldanix.Common.Core.Scheduler.ProgressInfo;
using Meldanix.Core.Scheduler;
using Meldanix.Core.Scheduler.Data;
using Meldanix.Localization;
using Meldanix.Types;

namespace Meldanix.Core.Scheduler.Reports
{
    /// <summary> Report on the results of a purge of the Execution History for tasks in the task group. </summary>
    public class PurgeHistoryReport
    {
        private readonly Session _session;
        private readonly TimeZoneInfo _timeZoneInfo;

        private readonly AdminDataAccess _dataAccess;
        private readonly AdminDataAccess.TaskContext _dataAccessContext;

        /// <summary> Constructor </summary>
        /// <param name="session"> The session to use.  </param>
        /// <param name="timeZoneInfoIdString"> The id for the time zone to use. </param>
        public PurgeHistoryReport(Session session, string timeZoneInfoIdString)
        {
            _session = session;
            _timeZoneInfo = TimeZoneInfo.FindSystemTimeZoneById(timeZoneInfoIdString);

            _dataAccess = new AdminDataAccess(session);
            _dataAccessContext = new AdminDataAccess.TaskContext(_dataAccess);
        }

        /// <summary> Create Report Core </summary>
        /// <param name="taskGroupID">ID of the task group of which this Schedule is a member. If 0, the report is created for all task group unassigned schedules. If -1, the report is created for all schedules regardless of task group.</param>
        /// <param name="purgeAll">If true, purge all Execution History table entries.</param>
        /// <param name="fromDateTime">The beginning of the date range to create the report for, in UTC.</param>
        /// <param name="toDateTime"> The end of the date range to create this report for, in UTC.</param>
        /// <param name="cancellation">The cancellation token for this operation.</param>
        /// <param name="progress">A progress object that will have its Report method called to report progress.</param>
        /// <returns> The created report of results. </returns>
        public Stream CreateReport(long taskGroupID, bool purgeAll, DateTime fromDateTime, DateTime toDateTime,
            System.Threading.CancellationToken cancellation, IProgress<TaskReportProgressInfo> progress)
        {
            var reportItems = new List<ReportItemBase>();


            string purgeString;
            // purgeAll takes precedence over the dates. A from value of DateTime.MinValue means
            // the range has no start, so the text reads "up to".
            if (purgeAll)
                purgeString = Strings.GetString("STR_RC_ALL");
            else if (fromDateTime == DateTime.MinValue)
                purgeString = (toDateTime.Hour == 0 && toDateTime.Minute == 0)
                    ? Strings.GetString("STR_SC_UP_TO_PARAM", toDateTime.ToShortDateString())
                    : Strings.GetString("STR_SC_UP_TO_PARAM", toDateTime.ToString());
            else
                purgeString = Strings.GetString("STR_SC_FROM_PARAM_TO_PARAM",
                    (fromDateTime.Hour == 0 && fromDateTime.Minute == 0) ? fromDateTime.ToShortDateString() : fromDateTime.ToString(),
                    (toDateTime.Hour == 0 && toDateTime.Minute == 0) ? toDateTime.ToShortDateString() : toDateTime.ToString());

            var valueLine = ReportItemNameValue.Create(Strings.GetString("STR_RC_PURGING_RECORDS_FROM_TO"), purgeString);
            reportItems.Add(valueLine);
            // This is assigned in every branch of the query selection below.
            ElementList elements;
            // Create task report
            if (taskGroupID == 0)
            {
                reportItems.Add(ReportItemNameValue.Create(Strings.GetString("STR_RC_TASKGROUP"),
                    Strings.GetString("STR_RC_UNASSIGNED_IN_BRACKETS")));
            }
            else if (taskGroupID == -1)
            {
                reportItems.Add(ReportItemNameValue.Create(Strings.GetString("STR_RC_TASKGROUP"),
                    Strings.GetString("STR_RC_WVC_ALL")));
            }
            else
            {
                var adminAPI = new AdminAPI(_session);
                var taskGroup = adminAPI.GetTaskGroup(taskGroupID);
                reportItems.Add(ReportItemNameValue.Create(Strings.GetString("STR_RC_TASKGROUP"),
                    taskGroup != null ? taskGroup.Name : string.Empty));
            }

            // get the tasks
            if (purgeAll)
                elements = _dataAccess.GetAllTaskExecHistory(taskGroupID);
            else if (fromDateTime.Year < 1900)
                elements = _dataAccess.GetTaskExecHistoryBeforeDate(_timeZoneInfo, taskGroupID, toDateTime);
            else
                elements = _dataAccess.GetTaskExecHistoryForDateRange(_timeZoneInfo, taskGroupID, fromDateTime,
                    toDateTime);

            // Values are read by key from each Element. The keys must match the names the data
            // access methods put in the rows.
            var columnHeadings = new List<ReportItemTableColumn>
            {
                new ReportItemTableColumn(Strings.GetString("STR_RC_ID"), (o) => { return ((Element) o)["ID"].ToString(); }),
                new ReportItemTableColumn(Strings.GetString("STR_RC_SCHEDULE_ID"),
                    (o) => { return ((Element) o)["ScheduleID"].ToString(); }),
                new ReportItemTableColumn(Strings.GetString("STR_RC_SCHEDULE_NAME"),
                    (o) => { return ((Element) o)["ScheduleName"].ToString(); }),
                new ReportItemTableColumn(Strings.GetString("STR_RC_TASK_ID"),
                    (o) => { return ((Element) o)["TaskID"].ToString(); }),
                new ReportItemTableColumn(Strings.GetString("STR_RC_TASK_NAME"),
                    (o) => { return ((Element) o)["TaskName"].ToString(); }),
                new ReportItemTableColumn(Strings.GetString("STR_RC_START"), (o) =>
                {
                    var startDateStart = (DateTime) ((Element) o)["StartTime"];
                    // Years before 2000 are treated as unset and printed blank. Later values are
                    // stored in UTC and converted before printing.
                    if (startDateStart.Year < 2000)
                        return string.Empty;

                    // Convert this UTC date to the user's local date
                    startDateStart = startDateStart.UTCToLocalDateTime(_timeZoneInfo);

                    return startDateStart.ToString();
                }),
                new ReportItemTableColumn(Strings.GetString("STR_RC_END"), (o) =>
                {
                    var startDateEnd = (DateTime) ((Element) o)["EndTime"];
                    // This is the same rule as the start column: end times before year 2000 print
                    // blank.
                    if (startDateEnd.Year < 2000)
                        return string.Empty;

                    // Convert this UTC date to the user's local date
                    startDateEnd = startDateEnd.UTCToLocalDateTime(_timeZoneInfo);

                    return Convert.ToString(startDateEnd);
                })
            };

            // One table row is written per history record the query returned.
            var tableItem = new ReportItemTable(columnHeadings, elements);
            reportItems.Add(tableItem);

            var textReportGen = new TextReportGenerator(_session, _timeZoneInfo,
                Strings.GetString("STR_RC_PURGE_LOG_FOR_TASK_EXEC_HISTORY"));
            return textReportGen.Create(reportItems, cancellation, progress);
        }

        /// <summary>
        /// Create Filter Report Group
        /// </summary>
        /// <param name="taskGroupId">The task group id that is used.</param>
        /// <param name="taskIds">The collection of task ids that are used.</param>
        /// <param name="fromDateTime">The from date time.</param>
        /// <param name="toDateTime">The to date time.</param>
        /// <returns></returns>
        private ReportItemGroup CreateFilterReportGroup(long taskGroupId, IEnumerable<long> taskIds, DateTime fromDateTime, DateTime toDateTime)
        {
            // This builds the same filter header as the execution history report: the group line,
            // one line per task, then a nested date range group.
            var filterGroup = ReportItemGroup.Create();

            if (taskGroupId == -1)
            {
                filterGroup.Add(ReportItemNameValue.Create(Strings.GetString("STR_RC_TASK_GROUP"), Strings.GetString("STR_RC_UNASSIGNED_IN_BRACKETS")));
            }
            else if (taskGroupId > 0)
            {
                _dataAccess.TryGetTaskGroupName(taskGroupId, out var taskGroupName);
                filterGroup.Add(ReportItemNameValue.Create(Strings.GetString("STR_RC_TASK_GROUP"), taskGroupName));
            }

            if (taskIds.Any())
            {
                foreach (var taskId in taskIds)
                {
                    _dataAccess.TryGetTaskName(taskId, out var taskName);
                    filterGroup.Add(ReportItemNameValue.Create(Strings.GetString("STR_RC_TASK"), taskName));
                }
            }

            var dateRangeGroup = filterGroup.Add(ReportItemGroup.Create());
            dateRangeGroup.Add(ReportItemNameValue.Create(Strings.GetString("STR_RC_FROM"), fromDateTime.ToString("g")));
            dateRangeGroup.Add(ReportItemNameValue.Create(Strings.GetString("STR_RC_TO"), toDateTime.ToString("g")));

            return filterGroup;
        }
    }
}

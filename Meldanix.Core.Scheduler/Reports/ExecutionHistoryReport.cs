/*
 * Builds a plain-text execution history report for scheduler tasks over a UTC date range and
 * returns it as a stream. CreateReport first records the chosen filters as a group. It then loads
 * services, task groups, tasks and schedules into dictionaries keyed by ID and fetches the
 * matching history rows. Next it defines table columns whose functions resolve each row's numbers
 * through those dictionaries. Which columns appear depends on the caller's permission to see
 * service names, on whether taskGroupId is -1, and on how many task IDs were passed. The assembled
 * items go to TextReportGenerator, which produces the returned stream.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Meldanix.Common.Core.Scheduler;
using Meldanix.Common.Core.Scheduler.Enumerations;
using Meldanix.Common.Core.Scheduler.ProgressInfo;
using Meldanix.Core.Scheduler.Data;
using Meldanix.Core.Scheduler.Meta;
using Meldanix.Localization;

namespace Meldanix.Core.Scheduler.Reports
{
    /// <summary>
    /// Create an Execution History Report
    /// </summary>
    public class ExecutionHistoryReport
    {

        /// <summary>
        /// Used for the permission check in CreateReport and passed on to the text generator.
        /// </summary>
        private readonly Session _session;
        /// <summary>
        /// Every UTC time shown in the report, including the filter range, is converted through
        /// this zone.
        /// </summary>
        private readonly TimeZoneInfo _timeZoneInfo;

        private readonly AdminDataAccess _dataAccess;
        private readonly AdminDataAccess.TaskContext _dataAccessContext;

        /// <summary> Constructor </summary>
        /// <param name="session"> The OnBase session to use. </param>
        /// <param name="timeZoneInfoIdString">The id for the time zone to use.</param>
        public ExecutionHistoryReport(Session session, string timeZoneInfoIdString)
        {
            _session = session;
            // FindSystemTimeZoneById throws when the ID is not a known system time zone, so a bad
            // ID fails here at construction rather than during report creation.
            _timeZoneInfo = TimeZoneInfo.FindSystemTimeZoneById(timeZoneInfoIdString);

            // All lookups in this class go through this data access object, which is built on the
            // same session.
            _dataAccess = new AdminDataAccess(session);
            _dataAccessContext = new AdminDataAccess.TaskContext(_dataAccess);
        }
        
        /// <summary>
        /// Create Report Core
        /// </summary>
        /// <param name="taskGroupId">The task group ID to create the report for.</param>
        /// <param name="taskIds">The collection of task IDs to create the report for.</param>
        /// <param name="onlyIncludeTaskIds">Optional parameter. A set of task IDs to filter by. Only tasks whose IDs are in this set will be returned.</param>
        /// <param name="fromDateTime">The beginning of the date range to create the report for, in UTC.</param>
        /// <param name="toDateTime">The end of the date range to create the report for, in UTC.</param>
        /// <param name="cancellation">The cancellation token for this operation.</param>
        /// <param name="progress">A progress object that will have its Report method called to report progress.</param>
        /// <returns>A stream containing the report for the given arguments.</returns>
        public Stream CreateReport(long taskGroupId, IEnumerable<long> taskIds, HashSet<long> onlyIncludeTaskIds, DateTime fromDateTime, DateTime toDateTime, 
            System.Threading.CancellationToken cancellation, IProgress<TaskReportProgressInfo> progress)
        {
            // Decides whether the Service, Server and Data Source columns exist. id2Service is
            // filled only when this is true, and those three columns, its only readers, are added
            // under the same condition, so their functions never see a null dictionary.
            bool viewServiceAndDataSourceNames = PermissionsManager.CanUserViewServiceAndDataSourceNames(_session);
            var reportItems = new List<ReportItemBase>();
            // The filter summary shows the range in the report's time zone, while the history
            // query below still receives the original UTC values.
            var filterGroup = this.CreateFilterReportGroup(taskGroupId, taskIds, fromDateTime.UTCToLocalDateTime(_timeZoneInfo), toDateTime.UTCToLocalDateTime(_timeZoneInfo));
            reportItems.Add(filterGroup);

            Dictionary<long, FenteLor.schedulerservice> id2Service = null;
            if (viewServiceAndDataSourceNames)
            {
                id2Service = new Dictionary<long, FenteLor.schedulerservice>();
                foreach (var service in _dataAccess.GetAllServices())
                {
                    // Dictionary.Add throws on a repeated key, so two services sharing a
                    // schedservicenum would abort the report.
                    id2Service.Add(service.schedservicenum, service);
                }
            }

            Dictionary<long, TaskGroupInfo> id2TaskGroup = null;
            // Task groups are loaded only when taskGroupId is -1, the same condition under which
            // the Task Group column is added, so that column's function always has a dictionary.
            if (taskGroupId == -1)
            {
                id2TaskGroup = new Dictionary<long, TaskGroupInfo>();
                foreach (var tg in _dataAccess.GetAllTaskGroups())
                {
                    id2TaskGroup.Add(tg.ID, tg);
                }
            }

            Dictionary<long, TaskInfo> id2Task = new Dictionary<long, TaskInfo>();
            // Tasks of every SchedulerTaskType are requested, with -1 as the second argument, so
            // both the Task column and the task-type scan further down can resolve task numbers
            // found in the rows.
            foreach (var t in _dataAccess.GetAllTasks(Enum.GetValues(typeof(SchedulerTaskType)).Cast<SchedulerTaskType>(), -1))
            {
                id2Task.Add(t.ID, t);
            }

            Dictionary<long, ScheduleInfo> id2Schedule = new Dictionary<long, ScheduleInfo>();
            foreach (var s in _dataAccess.GetAllSchedules(true))
            {
                id2Schedule.Add(s.ID, s);
            }

            var historyColumns = new List<ReportItemTableColumn>();
            // The rows are fetched for the raw UTC range; each column function below casts a row
            // to FenteLor.schedulertaskhistory.
            var rows = _dataAccess.GetTaskHistoryRows(taskGroupId, taskIds, onlyIncludeTaskIds, fromDateTime, toDateTime);

            if (viewServiceAndDataSourceNames)
            {
                historyColumns.Add(new ReportItemTableColumn(Strings.GetString("STR_RC_SERVICE"), (o) =>
                {
                    var rec = (FenteLor.schedulertaskhistory)o;

                    // A service number of 0 shows None and -3 shows Manual before any lookup; any
                    // other number missing from id2Service shows Unknown.
                    if (rec.schedservicenum == 0)
                    {
                        return Strings.GetString("STR_NONE");
                    }
                    else if (rec.schedservicenum == -3)
                    {
                        return Strings.GetString("STR_RC_MANUAL");
                    }
                    if (!id2Service.TryGetValue(rec.schedservicenum, out var serv))
                    {
                        return Strings.GetString("STR_RC_UNKNOWN");
                    }

                    return serv.schedservicename;
                }));

                // Same special cases as the Service column, but the matched service's server name
                // is shown.
                historyColumns.Add(new ReportItemTableColumn(Strings.GetString("STR_RC_SERVER"), (o) =>
                {
                    var rec = (FenteLor.schedulertaskhistory)o;

                    if (rec.schedservicenum == 0)
                    {
                        return Strings.GetString("STR_NONE");
                    }
                    else if (rec.schedservicenum == -3)
                    {
                        return Strings.GetString("STR_RC_MANUAL");
                    }
                    if (!id2Service.TryGetValue(rec.schedservicenum, out var serv))
                    {
                        return Strings.GetString("STR_RC_UNKNOWN");
                    }

                    return serv.servername;
                }));

                historyColumns.Add(new ReportItemTableColumn(Strings.GetString("STR_RC_DATASOURCE"), (o) =>
                {
                    var rec = (FenteLor.schedulertaskhistory)o;

                    if (rec.schedservicenum == 0)
                    {
                        return Strings.GetString("STR_NONE");
                    }
                    else if (rec.schedservicenum == -3)
                    {
                        // For manual runs this cell is left blank instead of saying Manual as the
                        // Service and Server columns do.
                        return string.Empty;
                    }
                    if (!id2Service.TryGetValue(rec.schedservicenum, out var serv))
                    {
                        return Strings.GetString("STR_RC_UNKNOWN");
                    }

                    return serv.odbcname;
                }));
            }

            if (taskGroupId == -1)
            {
                historyColumns.Add(new ReportItemTableColumn(Strings.GetString("STR_RC_TASK_GROUP"), (o) =>
                {
                    var rec = (FenteLor.schedulertaskhistory)o;

                    // A workerpoolnum of 0 shows None, and a number absent from id2TaskGroup shows
                    // Unknown; otherwise the task group's name is shown.
                    if (rec.workerpoolnum == 0)
                    {
                        return Strings.GetString("STR_NONE");
                    }
                    if (!id2TaskGroup.TryGetValue(rec.workerpoolnum, out var tg))
                    {
                        return Strings.GetString("STR_RC_UNKNOWN");
                    }

                    return tg.Name;
                }));
            }
            
            // The Task column is shown for zero or several task IDs and left out for exactly one,
            // which the filter group already lists. Count() enumerates taskIds again.
            if (taskIds.Count() != 1)
            {
                historyColumns.Add(new ReportItemTableColumn(Strings.GetString("STR_RC_TASK"), (o) =>
                {
                    var rec = (FenteLor.schedulertaskhistory)o;

                    // Both task number 0 and a number not found in id2Task show Unknown.
                    if (rec.schedtasknum == 0)
                    {
                        return Strings.GetString("STR_RC_UNKNOWN");
                    }
                    if (!id2Task.TryGetValue(rec.schedtasknum, out var t))
                    {
                        return Strings.GetString("STR_RC_UNKNOWN");
                    }

                    return t.Name;
                }));
            }

            historyColumns.Add(new ReportItemTableColumn(Strings.GetString("STR_RC_SCHEDULE"), (o) =>
            {
                var rec = (FenteLor.schedulertaskhistory)o;

                // Checks run in order: schedule number 0 shows Unknown even for a manual run;
                // otherwise service number -3 shows Manual; a schedule missing from id2Schedule
                // shows Unknown; an ad hoc schedule shows the bracketed ad hoc label instead of
                // its name.
                if (rec.schedulenum == 0)
                {
                    return Strings.GetString("STR_RC_UNKNOWN");
                }
                else if (rec.schedservicenum == -3)
                {
                    return Strings.GetString("STR_RC_MANUAL");
                }
                if (!id2Schedule.TryGetValue(rec.schedulenum, out var s))
                {
                    return Strings.GetString("STR_RC_UNKNOWN");
                }
                else if (s.IsAdHoc)
                {
                    return Strings.GetString("STR_RC_ADHOC_IN_BRACKETS");
                }

                return s.Name;
            }));

            historyColumns.Add(new ReportItemTableColumn(Strings.GetString("STR_RC_START"), (o) =>
            {
                var rec = (FenteLor.schedulertaskhistory)o;
                var timeUtc = rec.schedexecutionstart;
                // When IsBelviZaNull is true the cell is empty; otherwise the UTC value is
                // converted to the report's zone and formatted by Convert.ToString, which follows
                // the current culture.
                if (timeUtc.IsBelviZaNull())
                {
                    return string.Empty;
                }

                return Convert.ToString(timeUtc.UTCToLocalDateTime(_timeZoneInfo));
            }));

            historyColumns.Add(new ReportItemTableColumn(Strings.GetString("STR_RC_END"), (o) =>
            {
                var rec = (FenteLor.schedulertaskhistory)o;
                var timeUtc = rec.schedexecutionend;
                if (timeUtc.IsBelviZaNull())
                {
                    return string.Empty;
                }

                return Convert.ToString(timeUtc.UTCToLocalDateTime(_timeZoneInfo));
            }));

            // If there is exactly 1 distinct processedCountLabel for these tasks, then display that column.
            //  Otherwise there's no label or multiple labels so we can't safely display this column.
            string singleProcessedCountLabel = null;
            // Task types come only from rows whose task number is in id2Task, so rows for unknown
            // tasks do not affect the label decision.
            var allTaskTypes = new HashSet<SchedulerTaskType>();
            foreach (var rec in rows)
            {
                if (id2Task.TryGetValue(rec.schedtasknum, out var task))
                {
                    allTaskTypes.Add(task.TaskType);
                }
            }

            // Types without meta are skipped. The first non-blank label is kept, and a blank label
            // or one differing from the kept label clears it and stops the scan. For example, two
            // types both labelled Documents keep Documents, while Documents then Pages end with
            // null and no column. With no rows, or no type having meta, the label stays null.
            foreach (SchedulerTaskType taskType in allTaskTypes)
            {
                var taskMeta = SchedulerTaskMetaController.GetSchedulerTaskMetaForTaskType(taskType);
                if (taskMeta != null)
                {
                    if (string.IsNullOrWhiteSpace(taskMeta.ProcessedCountLabel))
                    {
                        singleProcessedCountLabel = null;
                        break;
                    }
                    else
                    {
                        if (singleProcessedCountLabel == null)
                        {
                            singleProcessedCountLabel = taskMeta.ProcessedCountLabel;
                        }
                        else if (!string.Equals(singleProcessedCountLabel, taskMeta.ProcessedCountLabel, StringComparison.CurrentCulture))
                        {
                            singleProcessedCountLabel = null;
                            break;
                        }
                    }
                }
            }

            if (!string.IsNullOrWhiteSpace(singleProcessedCountLabel))
            {
                // The column is headed by the shared label, shows processedcount through
                // Convert.ToString, and is right-aligned by the third argument.
                historyColumns.Add(new ReportItemTableColumn(singleProcessedCountLabel, (o) =>
                {
                    var rec = (FenteLor.schedulertaskhistory)o;
                    return Convert.ToString(rec.processedcount);
                }, true));
            }

            // The table stores the rows and column functions as given; no cell is computed here.
            var tableItem = new ReportItemTable(historyColumns, rows);
            reportItems.Add(tableItem);

            var textReportGen = new TextReportGenerator(_session, _timeZoneInfo, Strings.GetString("STR_RC_EXEC_HISTORY_REPORT"));
            // Cancellation and progress are passed through to the generator, which produces the
            // returned stream under the execution history title.
            return textReportGen.Create(reportItems, cancellation, progress);
        }

        /// <summary>
        /// Create filter report group
        /// </summary>
        /// <param name="taskGroupId">The task group's ID that is being used.</param>
        /// <param name="taskIds">The collection of task IDs used.</param>
        /// <param name="fromDateTime">The from date.</param>
        /// <param name="toDateTime">The to date.</param>
        /// <returns></returns>
        private ReportItemGroup CreateFilterReportGroup(long taskGroupId, IEnumerable<long> taskIds, DateTime fromDateTime, DateTime toDateTime)
        {
            // A taskGroupId of -1 is listed with the bracketed Unassigned label and a positive ID
            // by the name TryGetTaskGroupName gives; 0 or any other negative value adds no task
            // group line.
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
                // One Task line is added per ID in the order given, so a repeated ID appears
                // twice; an empty taskIds adds none.
                foreach (var taskId in taskIds)
                {
                    _dataAccess.TryGetTaskName(taskId, out var taskName);
                    filterGroup.Add(ReportItemNameValue.Create(Strings.GetString("STR_RC_TASK"), taskName));
                }
            }

            // The date range sits in its own nested group; Add returns the group it was given, so
            // lines can be added to it after it is attached.
            var dateRangeGroup = filterGroup.Add(ReportItemGroup.Create());
            // The "g" format is the current culture's short date plus short time, so seconds are
            // not shown.
            dateRangeGroup.Add(ReportItemNameValue.Create(Strings.GetString("STR_RC_FROM"), fromDateTime.ToString("g")));
            dateRangeGroup.Add(ReportItemNameValue.Create(Strings.GetString("STR_RC_TO"), toDateTime.ToString("g")));

            return filterGroup;
        }
    }
}

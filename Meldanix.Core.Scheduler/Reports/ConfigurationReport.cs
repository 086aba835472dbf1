/*
 * Builds a configuration report for a chosen set of scheduler tasks and returns it as a stream.
 * Callers first add task IDs with AddTask and then call CreateReport. CreateReport stores the
 * include flags in fields, runs BuildReport to turn each task into a tree of report items
 * (sections, groups, name/value pairs and lists), and passes that tree to TextReportGenerator for
 * rendering. Task groups and user groups are loaded once per run. Named schedules and execution
 * windows are fetched on first use and cached for the rest of the run. Created, updated and run
 * timestamps are shown in the time zone given at construction.
 */
using Meldanix.Common.Core.Scheduler.ProgressInfo;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using static Meldanix.Workflow.Shared.ItemEnumerableExtensions;
using System.Text;
using Meldanix.Core.BusinessCalendars;
using Meldanix.Types;
using Meldanix.Localization;
using Meldanix.Core.Scheduler.Data;
using Meldanix.Core.Scheduler.Interfaces;
using Meldanix.Core.Scheduler.Meta;
using Meldanix.Common.Core.Scheduler;
using Meldanix.Common.Core.Scheduler.Enumerations;
using Meldanix.Common.Core.Scheduler.Flags;
using ProgressInfo = Meldanix.Common.Core.Scheduler.ProgressInfo;
using System.Threading;

namespace Meldanix.Core.Scheduler.Reports
{
    /// <summary>
    /// Holds one session, one display time zone and one data-access context, and every lookup made
    /// while building the report goes through them.
    /// </summary>
    public class ConfigurationReport
    {
        private readonly Session _session;
        private readonly TimeZoneInfo _timeZoneInfo;
        private readonly AdminDataAccess _dataAccess;
        /// <summary>
        /// Created once in the constructor, so every AddTask call passes the same context to
        /// GetTaskByID.
        /// </summary>
        private readonly AdminDataAccess.TaskContext _dataAccessContext;

        /// <summary>
        /// The four include flags stay false until CreateReport sets them, and BuildReport reads
        /// them only through these fields.
        /// </summary>
        private bool _includeUserGroups;
        private bool _includeSchedules;
        private bool _includeExecutionWindows;
        private bool _includeLastNextExecution;

        /// <summary>
        /// Keeps tasks in the order they were added, and that order becomes the section order of
        /// the report. Duplicates are not filtered, so a task added twice is reported twice.
        /// </summary>
        private readonly List<TaskInfo> _taskList = new List<TaskInfo>();

        public ConfigurationReport(Session session, string timeZoneInfoIdString)
        {
            this._session = session;
            // FindSystemTimeZoneById throws TimeZoneNotFoundException for an unknown id, so a bad
            // time zone string fails here rather than while the report is being built.
            this._timeZoneInfo = TimeZoneInfo.FindSystemTimeZoneById(timeZoneInfoIdString);
            this._dataAccess = new AdminDataAccess(session);
            this._dataAccessContext = new AdminDataAccess.TaskContext(this._dataAccess);
        }

        public void AddTask(long taskId)
        {
            // When the lookup returns null the id is dropped silently, so an unknown or
            // inaccessible task adds nothing to the report.
            var taskInfo = this._dataAccess.GetTaskByID(taskId, true, this._dataAccessContext);
            if (taskInfo != null)
            {
                this._taskList.Add(taskInfo);
            }
        }

        /// <summary>
        /// Produces one top-level section per task and fills the whole list eagerly. Cancellation
        /// and progress reporting therefore finish before the text generator sees any item. The
        /// sections added depend on the include flags set by CreateReport.
        /// </summary>
        private IEnumerable<ReportItemBase> BuildReport(CancellationToken cancellation, IProgress<TaskReportProgressInfo>? progress)
        {
            var items = new List<ReportItemBase>();

            // Pre-load as much info as needed
            var taskgroupById = new Dictionary<long, TaskGroupInfo>();
            // All task groups are loaded once into a dictionary keyed by ID, so each task needs
            // only an in-memory lookup. Dictionary.Add throws if two groups share an ID.
            foreach (var tgInfo in this._dataAccess.GetAllTaskGroups())
            {
                taskgroupById.Add(tgInfo.ID, tgInfo);
            }
            // User groups come from a cache keyed by the session's data source. Ids that Find
            // cannot resolve are skipped when the list is built below.
            var usergroupById = CachedUserGroupInfoProvider.GetCachedUserInfoGroups(this._session.DataSourceName);
            // These two caches start empty and are filled as tasks reference named schedules and
            // windows. Tasks that share one are fetched from the data access only once per run.
            var scheduleById = new Dictionary<long, ScheduleInfo>();
            var execWindowById = new Dictionary<long, ExecutionWindowInfo>();

            foreach (var taskInfo in this._taskList)
            {
                // Checked before each task. A cancel request throws OperationCanceledException and
                // the sections built so far are discarded.
                cancellation.ThrowIfCancellationRequested();

                if (progress != null)
                    progress.Report(new TaskReportProgressInfo(taskInfo.Name));

                // The section is added to the result before it is filled. Later items are added to
                // this same object, so they still appear in the output.
                var taskSection = ReportItemSection.Create(Strings.GetString("STR_RC_TASK_COLON_PARAM", taskInfo.Name)); 
                items.Add(taskSection);

                #region Created, Last Updated
                // Both dates are converted from UTC to the report time zone and shown as "date
                // (user name)".
                taskSection.Add(ReportItemNameValue.Create(Strings.GetString("STR_RC_CREATED2"),
                    string.Format("{0} ({1})", SchedulerCommonUtils.UTCToLocalDateTime(taskInfo.CreatedDate, this._timeZoneInfo), taskInfo.CreatedUserName)));
                taskSection.Add(ReportItemNameValue.Create(Strings.GetString("STR_RC_LAST_UPDATED2"),
                    string.Format("{0} ({1})", SchedulerCommonUtils.UTCToLocalDateTime(taskInfo.LastUpdatedDate, this._timeZoneInfo), taskInfo.LastUpdatedUserName)));
                #endregion

                #region Description, Task Group
                // Add returns the item it receives, so taskGroup points at the new group and the
                // next entries go inside it.
                var taskGroup = taskSection.Add(ReportItemGroup.Create());

                // Description
                if (!string.IsNullOrWhiteSpace(taskInfo.Description))
                {
                    taskGroup.Add(ReportItemNameValue.Create(Strings.GetString("STR_RC_DESCRIPTION"), taskInfo.Description));
                }

                // Task group
                if (taskInfo.TaskGroupID == 0)
                {
                    taskGroup.Add(ReportItemNameValue.Create(Strings.GetString("STR_RC_TASK_GROUP"), Strings.GetString("STR_RC_NONE")));
                }
                else
                {
                    // An id missing from the preloaded groups gives an empty value instead of an
                    // error.
                    taskgroupById.TryGetValue(taskInfo.TaskGroupID, out var groupInfo);
                    taskGroup.Add(ReportItemNameValue.Create(Strings.GetString("STR_RC_TASK_GROUP"), groupInfo != null ? groupInfo.Name : string.Empty));
                }
                #endregion

                #region Task Configuration
                taskGroup = taskSection.Add(ReportItemGroup.Create());

                // The task-type metadata decides how the type is named and which configuration
                // lines follow. Without it only an "unknown" type line is written.
                var taskMeta = SchedulerTaskMetaController.GetSchedulerTaskMetaForTaskType(taskInfo.TaskType);
                if (taskMeta != null)
                {

                    taskGroup.Add(ReportItemNameValue.Create(Strings.GetString("STR_RC_TYPE"), taskMeta.GetLocalizedTaskTypeName()));
                    // The metadata writes its type-specific items straight into the current group,
                    // using the session and the task ID.
                    taskMeta.WriteTaskConfigurationToReport(this._session, taskInfo.ID, taskGroup);
                }
                else
                {
                    taskGroup.Add(ReportItemNameValue.Create(Strings.GetString("STR_RC_TYPE"), Strings.GetString("STR_RC_UNKNONW")));
                }
                #endregion

                #region User groups
                // Written only when user groups were requested and the task has at least one
                // assigned id. Ids not found in the cache are left out of the list.
                if (this._includeUserGroups && taskInfo.AsignedUserGroupIDs.Any())
                {
                    taskGroup = taskSection.Add(ReportItemGroup.Create());

                    var userItemList = taskSection.Add(ReportItemList.Create(Strings.GetString("STR_RC_USERGROUPS")));

                    foreach (var id in taskInfo.AsignedUserGroupIDs)
                    {
                        var userGroup = usergroupById.Find(id);
                        if (userGroup != null)
                        {
                            userItemList.Items.Add(userGroup.Name);
                        }
                    }
                }
                #endregion

                #region Start/Expire
                // A group is created only when a start or an expiry is set. "Finish processing
                // immediately" is shown only together with an expiry, because it appears inside
                // the expiry branch.
                if (!BelviZaEmptyTime.IsBelviZaNull(taskInfo.StartDateTime) || !BelviZaEmptyTime.IsBelviZaNull(taskInfo.EndDateTime))
                {
                    taskGroup = taskSection.Add(ReportItemGroup.Create());
                    if (!BelviZaEmptyTime.IsBelviZaNull(taskInfo.StartDateTime))
                    {
                        taskGroup.Add(ReportItemNameValue.Create(Strings.GetString("STR_RC_STARTS"), Convert.ToString(taskInfo.StartDateTime)));
                    }
                    if (!BelviZaEmptyTime.IsBelviZaNull(taskInfo.EndDateTime))
                    {
                        taskGroup.Add(ReportItemNameValue.Create(Strings.GetString("STR_RC_EXPIRES"), Convert.ToString(taskInfo.EndDateTime)));
                        taskGroup.Add(ReportItemNameValue.Create(Strings.GetString("STR_RC_FINISH_PROCESSING_IMMEDIATELY"), taskInfo.FinishProcessingImmediately ? Strings.GetString("STR_RC_YES") : Strings.GetString("STR_RC_NO")));
                    }
                } 
                #endregion

                #region Last/Next execution
                // Opens a new group whenever the flag is on, even if no runtime entries follow.
                if (this._includeLastNextExecution)
                {
                    taskGroup = taskSection.Add(ReportItemGroup.Create());

                    if (taskInfo.RuntimeInfoList.Length != 0)
                    {
                        // The task may run under several schedules. Last executed is the latest
                        // LastExecutionStart across all of them, and next execution is the
                        // earliest NextExecution. For example, next runs at 10:00 and 14:00 give
                        // 10:00.
                        var dt = taskInfo.RuntimeInfoList.Max(o => o.LastExecutionStart);
                        if (!BelviZaEmptyTime.IsBelviZaNull(dt))
                        {
                            taskGroup.Add(ReportItemNameValue.Create(Strings.GetString("STR_RC_LASTEXECUTED"),
                                Convert.ToString(SchedulerCommonUtils.UTCToLocalDateTime(dt, this._timeZoneInfo))));
                        }

                        dt = taskInfo.RuntimeInfoList.Min(o => o.NextExecution);
                        if (!BelviZaEmptyTime.IsBelviZaNull(dt))
                        {
                            taskGroup.Add(ReportItemNameValue.Create(Strings.GetString("STR_RC_NEXTEXECUTION"),
                                Convert.ToString(SchedulerCommonUtils.UTCToLocalDateTime(dt, this._timeZoneInfo))));
                        }
                    }
                } 
                #endregion

                #region Schedules
                if (this._includeSchedules)
                {
                    // Ad hoc schedules come first, sorted by schedule type. Named schedules follow
                    // in the order of NamedScheduleIDs.
                    foreach(var item in BuildScheduleSections(taskInfo, taskInfo.AdhocSchedules))
                    {
                        taskSection.Add(item);
                    }

                    foreach(var schedId in taskInfo.NamedScheduleIDs)
                    {
                        // On a cache miss the schedule is read from the data access. A null result
                        // is not cached, so an unresolved id is queried again by every task that
                        // references it, and it adds no section.
                        if(!scheduleById.TryGetValue(schedId, out var schedInfo))
                        {
                            schedInfo = this._dataAccess.GetScheduleByID(schedId);
                            if(schedInfo != null)
                            {
                                scheduleById.Add(schedId, schedInfo);
                            }
                        }
                        if(schedInfo != null)
                        {
                            taskSection.Add(BuildScheduleSection(taskInfo, schedInfo));
                        }
                    }
                }
                #endregion

                #region Execution Windows
                if (this._includeExecutionWindows)
                {
                    // A non-zero named window id takes precedence. The ad hoc window is reported
                    // only when no named window id is set.
                    if (taskInfo.NamedExecutionWindowID != 0)
                    {
                        // Uses the same per-run caching as named schedules: fetched on first use,
                        // and null results are neither cached nor reported.
                        if(!execWindowById.TryGetValue(taskInfo.NamedExecutionWindowID, out var execWndInfo))
                        {
                            execWndInfo = this._dataAccess.GetExecutionWindowByID(taskInfo.NamedExecutionWindowID);
                            if(execWndInfo != null)
                            {
                                execWindowById.Add(taskInfo.NamedExecutionWindowID, execWndInfo);
                            }
                        }

                        if(execWndInfo != null)
                        {
                            taskSection.Add(BuildExecutionWindowSection(taskInfo, execWndInfo));
                        }
                    }
                    else if(taskInfo.AdhocExecutionWindow != null)
                    {
                        taskSection.Add(BuildExecutionWindowSection(taskInfo, taskInfo.AdhocExecutionWindow));
                    }
                }
                #endregion
            }

            return items;
        }

        /// <summary>
        /// OrderBy is a stable sort, so schedules of the same type keep their input order.
        /// </summary>
        private List<ReportItemSection> BuildScheduleSections(TaskInfo task, IEnumerable<ScheduleInfo> scheduleList)
        {
            var result = new List<ReportItemSection>();

            foreach (var sched in scheduleList.OrderBy(o => o.ScheduleType))
            {
                result.Add(BuildScheduleSection(task, sched));
            }

            return result;
        }

        /// <summary>
        /// Builds one schedule's section: type-specific detail lines, then an optional run-info
        /// group, wrapped in a section whose header and layout depend on whether the schedule is ad
        /// hoc.
        /// </summary>
        private ReportItemSection BuildScheduleSection(TaskInfo task, ScheduleInfo schedule)
        {
            var typeAsString = string.Empty;
            var list = new List<ReportItemBase>();

            // Picks the header label and the detail builder. The four interval kinds share one
            // builder. A type not listed leaves the label empty and adds no detail lines.
            switch (schedule.ScheduleType)
            {
                case ScheduleType.Minutely:
                case ScheduleType.Hourly:
                case ScheduleType.Daily:
                case ScheduleType.WeekDay:
                    typeAsString = Strings.GetString("STR_RC_INTERVAL");
                    list.AddRange(BuildScheduleSection_Interval(schedule));
                    break;
                case ScheduleType.Weekly:
                    typeAsString = Strings.GetString("STR_RC_WEEKLY");
                    list.AddRange(BuildScheduleSection_Weekly(schedule));
                    break;
                case ScheduleType.Monthly:
                    typeAsString = Strings.GetString("STR_RC_MONTHLY");
                    list.AddRange(BuildScheduleSection_Monthly(schedule));
                    break;
                case ScheduleType.MonthlyDayRelative:
                    typeAsString = Strings.GetString("STR_RC_MONTHLYDAYREL");
                    list.AddRange(BuildScheduleSection_MonthlyDayRelative(schedule));
                    break;
                case ScheduleType.Annual:
                    typeAsString = Strings.GetString("STR_RC_ANNUAL");
                    list.AddRange(BuildScheduleSection_Annual(schedule));
                    break;
                case ScheduleType.FullCalendar:
                    typeAsString = Strings.GetString("STR_RC_FULLCALENDAR");
                    list.AddRange(BuildScheduleSection_FullCalendar(schedule));
                    break;
            }

            // Runtime info is matched by schedule ID, and only the first matching entry is used.
            var taskSchedInfo = task.RuntimeInfoList.FirstOrDefault(o => o.ScheduleID == schedule.ID);
            if (taskSchedInfo != null)
            {
                var runInfoGroup = ReportItemGroup.Create();
                if (!BelviZaEmptyTime.IsBelviZaNull(taskSchedInfo.LastExecutionStart))
                {
                    // When the last run has no end time only its start is shown. Otherwise the
                    // value is "start - end", both converted to the report time zone.
                    if (BelviZaEmptyTime.IsBelviZaNull(taskSchedInfo.LastExecutionEnd))
                    {
                        runInfoGroup.Add(ReportItemNameValue.Create(Strings.GetString("STR_RC_LASTEXECUTED"),
                            Convert.ToString(SchedulerCommonUtils.UTCToLocalDateTime(taskSchedInfo.LastExecutionStart, this._timeZoneInfo))));
                    }
                    else
                    {
                        runInfoGroup.Add(ReportItemNameValue.Create(Strings.GetString("STR_RC_LASTEXECUTED"),
                            Convert.ToString(SchedulerCommonUtils.UTCToLocalDateTime(taskSchedInfo.LastExecutionStart, this._timeZoneInfo)) +
                            " - " + Convert.ToString(SchedulerCommonUtils.UTCToLocalDateTime(taskSchedInfo.LastExecutionEnd, this._timeZoneInfo))));
                    }
                }

                if (!BelviZaEmptyTime.IsBelviZaNull(taskSchedInfo.NextExecution))
                {
                    runInfoGroup.Add(ReportItemNameValue.Create(Strings.GetString("STR_RC_NEXTEXECUTION"), Convert.ToString(SchedulerCommonUtils.UTCToLocalDateTime(taskSchedInfo.NextExecution, this._timeZoneInfo))));
                }

                // The run-info group is added only when it holds at least one line, so a schedule
                // that has never run and has no next time gets no empty group.
                if (runInfoGroup.Items.Any())
                {
                    list.Add(runInfoGroup);
                }
            }

            ReportItemSection taskSchedulessection;

            // An ad hoc schedule has no name, so its header carries the type label and the detail
            // items go directly into the section.
            if (schedule.IsAdHoc)
            {
                taskSchedulessection = ReportItemSection.Create(Strings.GetString("STR_RC_ADHOC_SCHEDULE_PARAM_IN_BRACKETS", typeAsString), list);
            }
            else
            {
                // A named schedule's header carries its name. When it has a description, that
                // comes first and the details are nested in a group below it.
                taskSchedulessection = ReportItemSection.Create(Strings.GetString("STR_RC_SCHEDULE_PARAM_IN_BRACKETS", schedule.Name));

                if (string.IsNullOrWhiteSpace(schedule.Description))
                {
                    taskSchedulessection.Items.AddRange(list);
                }
                else
                {
                    taskSchedulessection.Items.Add(ReportItemNameValue.Create(Strings.GetString("STR_RC_DESCRIPTION"), schedule.Description));
                    taskSchedulessection.Items.Add(ReportItemGroup.Create(list));
                }
            }

            return taskSchedulessection;
        }

        /// <summary>
        /// The type line is emitted only for named schedules, because an ad hoc header already
        /// shows the type. Only the first schedule item is examined.
        /// </summary>
        private IEnumerable<ReportItemBase> BuildScheduleSection_Interval(ScheduleInfo schedule)
        {
            if (!schedule.IsAdHoc)
            {
                yield return ReportItemNameValue.Create(Strings.GetString("STR_RC_TYPE"), Strings.GetString("STR_RC_INTERVAL"));
            }

            // The item is tested against each interval item type. A cast that does not match
            // yields null, and that branch is skipped.
            var firstItem = schedule.Items.FirstOrDefault();

            var entryMinutely = firstItem as ScheduleItemEveryNMinutesInfo;
            var entryHourly = firstItem as ScheduleItemEveryNHoursInfo;
            var entryDaily = firstItem as ScheduleItemEveryNDaysInfo;
            var entryWeekday = firstItem as ScheduleItemEveryNBusinessDaysInfo;

            if (firstItem != null)
            {
                if (entryMinutely != null)
                {
                    // An interval of 1 uses the singular label. Any other value goes into the
                    // parameterized label; for example, 15 fills STR_RC_PARAM_MINUTES with 15.
                    yield return ReportItemNameValue.Create(Strings.GetString("STR_RC_INTERVAL"),
                        (entryMinutely.Interval == 1 ? Strings.GetString("STR_RC_ONE_MINUTE") : Strings.GetString("STR_RC_PARAM_MINUTES", entryMinutely.Interval)));
                }
                if (entryHourly != null)
                {
                    yield return ReportItemNameValue.Create(Strings.GetString("STR_RC_INTERVAL"),
                        (entryHourly.Interval == 1 ? Strings.GetString("STR_RC_ONE_HOUR") : Strings.GetString("STR_RC_PARAM_HOURS", entryHourly.Interval)));
                }
                if (entryDaily != null)
                {
                    yield return ReportItemNameValue.Create(Strings.GetString("STR_RC_INTERVAL"),
                       (entryDaily.Interval == 1 ? Strings.GetString("STR_RC_ONE_DAY") : Strings.GetString("STR_RC_PARAM_DAYS", entryDaily.Interval)));
                }
                if (entryWeekday != null)
                {
                    yield return ReportItemNameValue.Create(Strings.GetString("STR_RC_INTERVAL"),
                       (entryWeekday.Interval == 1 ? Strings.GetString("STR_RC_ONE_BUSINESSDAY") : Strings.GetString("STR_RC_PARAM_BUSINESSDAYS", entryWeekday.Interval)));

                    // The calendar is resolved by ID within the session's data source. If it
                    // cannot be found, the calendar line is shown with an empty value.
                    var businessCalendar = BusinessCalendar.FromID(this._session.DataSourceName, entryWeekday.CalendarID);

                    yield return ReportItemNameValue.Create(Strings.GetString("STR_RC_CALENDAR"), businessCalendar != null ? businessCalendar.Name : string.Empty);
                }
            }

            // Only day and business-day intervals carry a time of day. Minute and hour intervals
            // end without an "at" line.
            if (entryDaily != null)
            {
                yield return ReportItemNameValue.Create(Strings.GetString("STR_RC_AT_TIME"), entryDaily.ExecuteAt.ToShortTimeString());
            }
            else if (entryWeekday != null)
            {
                yield return ReportItemNameValue.Create(Strings.GetString("STR_RC_AT_TIME"), entryWeekday.ExecuteAt.ToShortTimeString());
            }
        }

        /// <summary>
        /// Lists the chosen weekdays under localized names, followed by the execution time. If the
        /// first item is not a days-of-week item, only the type line, if any, is produced.
        /// </summary>
        private IEnumerable<ReportItemBase> BuildScheduleSection_Weekly(ScheduleInfo schedule)
        {
            if (!schedule.IsAdHoc)
            {
                yield return ReportItemNameValue.Create(Strings.GetString("STR_RC_TYPE"), Strings.GetString("STR_RC_WEEKLY"));
            }

            var daysOfWeekInfo = schedule.Items.FirstOrDefault() as ScheduleItemDaysOfWeekInfo;
            if (daysOfWeekInfo != null)
            {
                var list = ReportItemList.Create(Strings.GetString("STR_RC_DAYS_OF_WEEK"));

                foreach (var dow in daysOfWeekInfo.GetDaysOfWeek())
                {
                    // Each DayOfWeek is mapped to its localized name, keeping the order that
                    // GetDaysOfWeek returns.
                    switch (dow)
                    {
                        case DayOfWeek.Sunday:
                            list.Items.Add(Strings.GetString("STR_RC_SUNDAY"));
                            break;
                        case DayOfWeek.Monday:
                            list.Items.Add(Strings.GetString("STR_RC_MONDAY"));
                            break;
                        case DayOfWeek.Tuesday:
                            list.Items.Add(Strings.GetString("STR_RC_TUESDAY"));
                            break;
                        case DayOfWeek.Wednesday:
                            list.Items.Add(Strings.GetString("STR_RC_WEDNESDAY"));
                            break;
                        case DayOfWeek.Thursday:
                            list.Items.Add(Strings.GetString("STR_RC_THURSDAY"));
                            break;
                        case DayOfWeek.Friday:
                            list.Items.Add(Strings.GetString("STR_RC_FRIDAY"));
                            break;
                        case DayOfWeek.Saturday:
                            list.Items.Add(Strings.GetString("STR_RC_SATURDAY"));
                            break;
                    }
                }

                yield return list;

                yield return ReportItemNameValue.Create(Strings.GetString("STR_RC_AT_TIME"), daysOfWeekInfo.ExecuteAt.ToShortTimeString());
            }
        }

        /// <summary>
        /// Joins the selected days of the month into one comma-separated value and places the
        /// last-day label at the end. For example, days 1 and 15 plus last day give "1, 15, "
        /// followed by the last-day label.
        /// </summary>
        private IEnumerable<ReportItemBase> BuildScheduleSection_Monthly(ScheduleInfo schedule)
        {
            if (!schedule.IsAdHoc)
            {
                yield return ReportItemNameValue.Create(Strings.GetString("STR_RC_TYPE"), Strings.GetString("STR_RC_MONTHLY"));
            }

            var daysOfMonthInfo = schedule.Items.FirstOrDefault() as ScheduleItemDaysOfMonthInfo;
            if (daysOfMonthInfo != null)
            {
                var hasLastDayOfMonth = false;
                var sb = new StringBuilder();

                // GetDaysOfMonth reports the last-day-of-month choice through its out parameter
                // instead of in the returned days, so that choice is appended separately below.
                foreach (var day in daysOfMonthInfo.GetDaysOfMonth(out hasLastDayOfMonth))
                {
                    if (sb.Length > 0)
                    {
                        sb.Append(", ");
                    }
                    sb.Append(day);
                }

                // The separator is needed only when numbered days were already written. A
                // last-day-only schedule shows just the label.
                if (hasLastDayOfMonth)
                {
                    if (sb.Length > 0)
                    {
                        sb.Append(", ");
                    }
                    sb.Append(Strings.GetString("STR_RC_LAST_DAY_OF_MONTH"));
                }

                yield return ReportItemNameValue.Create(Strings.GetString("STR_RC_DAYS"), sb.ToString());
                yield return ReportItemNameValue.Create(Strings.GetString("STR_RC_AT_TIME"), daysOfMonthInfo.ExecuteAt.ToShortTimeString());
            }
        }

        /// <summary>
        /// Writes one line per weekday, Sunday through Saturday, listing which occurrences in the
        /// month are selected, and finishes with the execution time.
        /// </summary>
        private IEnumerable<ReportItemBase> BuildScheduleSection_MonthlyDayRelative(ScheduleInfo schedule)
        {
            if (!schedule.IsAdHoc)
            {
                yield return ReportItemNameValue.Create(Strings.GetString("STR_RC_TYPE"), Strings.GetString("STR_RC_MONTHLYDAYREL"));
            }

            var weekdaysOfMonthInfo = schedule.Items.FirstOrDefault() as ScheduleItemWeekdaysOfMonthInfo;
            if (weekdaysOfMonthInfo != null)
            {
                var dows = new[] {
                    new { DayOfWeek = DayOfWeek.Sunday, Label = Strings.GetString("STR_RC_SUNDAY") },
                    new { DayOfWeek = DayOfWeek.Monday, Label = Strings.GetString("STR_RC_MONDAY") },
                    new { DayOfWeek = DayOfWeek.Tuesday, Label = Strings.GetString("STR_RC_TUESDAY") },
                    new { DayOfWeek = DayOfWeek.Wednesday, Label = Strings.GetString("STR_RC_WEDNESDAY") },
                    new { DayOfWeek = DayOfWeek.Thursday, Label = Strings.GetString("STR_RC_THURSDAY") },
                    new { DayOfWeek = DayOfWeek.Friday, Label = Strings.GetString("STR_RC_FRIDAY") },
                    new { DayOfWeek = DayOfWeek.Saturday, Label = Strings.GetString("STR_RC_SATURDAY") } };
                var relInfoList = new[] {
                    new { RelNumber = 1, Label = Strings.GetString("STR_RC_FIRST_NUM") },
                    new { RelNumber = 2, Label = Strings.GetString("STR_RC_SECOND_NUM") },
                    new { RelNumber = 3, Label = Strings.GetString("STR_RC_THIRD_NUM") },
                    new { RelNumber = 4, Label = Strings.GetString("STR_RC_FOURTH_NUM") },
                    new { RelNumber = 5, Label = Strings.GetString("STR_RC_FIFTH_NUM") } };

                foreach (var dowInfo in dows)
                {
                    var sb = new StringBuilder();
                    foreach (var relInfo in relInfoList)
                    {
                        // Occurrences 1 to 5 are checked in order, and "last" is appended after
                        // them. For example, Monday with the first and third occurrences plus the
                        // last set gives the first, third and last labels joined by commas.
                        if (weekdaysOfMonthInfo.IsRelativeSet(dowInfo.DayOfWeek, relInfo.RelNumber))
                        {
                            if (sb.Length > 0)
                            {
                                sb.Append(", ");
                            }
                            sb.Append(relInfo.Label);
                        }
                    }

                    if (weekdaysOfMonthInfo.IsLastSet(dowInfo.DayOfWeek))
                    {
                        if (sb.Length > 0)
                        {
                            sb.Append(", ");
                        }
                        sb.Append(Strings.GetString("STR_RC_LAST"));
                    }

                    // Weekdays with no selected occurrence produce no line at all.
                    if (sb.Length > 0)
                    {
                        yield return ReportItemNameValue.Create(dowInfo.Label, sb.ToString());
                    }
                }

                yield return ReportItemNameValue.Create(Strings.GetString("STR_RC_AT_TIME"), weekdaysOfMonthInfo.ExecuteAt.ToShortTimeString());
            }
        }

        /// <summary>
        /// Lists each annual date in stored order and then one execution time.
        /// </summary>
        private IEnumerable<ReportItemBase> BuildScheduleSection_Annual(ScheduleInfo schedule)
        {
            if (!schedule.IsAdHoc)
            {
                yield return ReportItemNameValue.Create(Strings.GetString("STR_RC_TYPE"), Strings.GetString("STR_RC_ANNUAL"));
            }

            var listOfDates = ReportItemList.Create(Strings.GetString("STR_RC_DATES"));
            DateTime? executeAt = null;

            foreach (var item in schedule.Items.OfType<ScheduleItemAnnualDateInfo>())
            {
                // The last day of February gets its own label because it has no fixed day number.
                // Other dates use the culture's "M" month-day pattern.
                if (item.IsLastDayOfFeb)
                {
                    listOfDates.Items.Add(Strings.GetString("STR_RC_LASTDAYOFFEB"));
                }
                else
                {
                    listOfDates.Items.Add(item.DateTime.ToString("M"));
                }

                // The time shown is taken from the first annual item only.
                if (!executeAt.HasValue)
                {
                    executeAt = item.DateTime;
                }
            }

            // The dates list and the time line are emitted only when at least one annual item
            // exists. Otherwise the builder yields at most the type line.
            if (listOfDates.Items.Any())
                yield return listOfDates;

            if (executeAt.HasValue)
                yield return ReportItemNameValue.Create(Strings.GetString("STR_RC_AT_TIME"), executeAt.Value.ToShortTimeString());
        }

        /// <summary>
        /// Lists specific calendar dates in ascending order as short dates, followed by one
        /// execution time.
        /// </summary>
        private IEnumerable<ReportItemBase> BuildScheduleSection_FullCalendar(ScheduleInfo schedule)
        {
            if (!schedule.IsAdHoc)
            {
                yield return ReportItemNameValue.Create(Strings.GetString("STR_RC_TYPE"), Strings.GetString("STR_RC_FULLCALENDAR"));
            }

            var listOfDates = ReportItemList.Create(Strings.GetString("STR_RC_DATES"));
            DateTime? executeAt = null;

            foreach (var item in schedule.Items.OfType<ScheduleItemSpecificDateInfo>().OrderBy(o => o.DateTime))
            {
                listOfDates.Items.Add(item.DateTime.ToShortDateString());

                // Because the items are sorted, the time shown comes from the earliest date.
                if (!executeAt.HasValue)
                {
                    executeAt = item.DateTime;
                }
            }

            if (listOfDates.Items.Any())
                yield return listOfDates;

            if (executeAt.HasValue)
                yield return ReportItemNameValue.Create(Strings.GetString("STR_RC_AT_TIME"), executeAt.Value.ToShortTimeString());
        }

        /// <summary>
        /// Builds an execution-window section. Each window item becomes one text line, and the
        /// "stop immediately at end" setting is added last.
        /// </summary>
        private ReportItemSection BuildExecutionWindowSection(TaskInfo task, ExecutionWindowInfo execWndInfo)
        {
            var section = execWndInfo.IsAdHoc ?
                ReportItemSection.Create(Strings.GetString("STR_RC_ADHOC_EXEC_WINDOW")) :
                ReportItemSection.Create(Strings.GetString("STR_RC_EXEC_WIND_COLON_PARAM", execWndInfo.Name));

            // The flag values are checked in Sunday-to-Saturday order, so the day names in each
            // line always appear in that order.
            var dows = new[] {
                new { DayOfWeek = DayOfWeekFlags.Sunday, Label = Strings.GetString("STR_RC_SUNDAY") },
                new { DayOfWeek = DayOfWeekFlags.Monday, Label = Strings.GetString("STR_RC_MONDAY") },
                new { DayOfWeek = DayOfWeekFlags.Tuesday, Label = Strings.GetString("STR_RC_TUESDAY") },
                new { DayOfWeek = DayOfWeekFlags.Wednesday, Label = Strings.GetString("STR_RC_WEDNESDAY") },
                new { DayOfWeek = DayOfWeekFlags.Thursday, Label = Strings.GetString("STR_RC_THURSDAY") },
                new { DayOfWeek = DayOfWeekFlags.Friday, Label = Strings.GetString("STR_RC_FRIDAY") },
                new { DayOfWeek = DayOfWeekFlags.Saturday, Label = Strings.GetString("STR_RC_SATURDAY") } };

            var listOfWindows = ReportItemList.Create(Strings.GetString("STR_RC_EXECUTION_WINDOWS"));

            foreach (var item in execWndInfo.Items)
            {
                var sb = new StringBuilder();
                // Each line reads "start - end : days". For example, an item from 8:00 to 17:00
                // set for Monday and Tuesday gives the two short times followed by ": Monday,
                // Tuesday" in localized names.
                sb.AppendFormat("{0} - {1} : ", item.StartTime.ToShortTimeString(), item.EndTime.ToShortTimeString());

                // Tracks whether a day name has been written yet, so the comma goes only between
                // names. An item with no days set ends with the colon.
                var first = true;
                foreach (var dowInfo in dows)
                {
                    if (item.IsDayOfWeekSet(dowInfo.DayOfWeek))
                    {
                        if (!first)
                        {
                            sb.Append(", ");
                        }
                        first = false;

                        sb.Append(dowInfo.Label);
                    }
                }

                listOfWindows.Items.Add(sb.ToString());
            }

            var stopImmediatelyAtEnd = ReportItemNameValue.Create(Strings.GetString("STR_RC_STOP_IMMEDIATELY_AT_END"), execWndInfo.StopImmediatelyAtEnd ? Strings.GetString("STR_RC_YES") : Strings.GetString("STR_RC_NO"));

            // Ad hoc windows and named windows without a description get the list directly. A
            // named window with a description gets the description first and the list nested in a
            // group below it.
            if (execWndInfo.IsAdHoc)
            {
                section.Add(listOfWindows);
            }
            else if (!string.IsNullOrWhiteSpace(execWndInfo.Description))
            {
                section.Add(ReportItemNameValue.Create(Strings.GetString("STR_RC_DESCRIPTION"), execWndInfo.Description));
                section.Add(ReportItemGroup.Create(listOfWindows.AsEnumerable<ReportItemBase>()));
            }
            else
            {
                section.Add(listOfWindows);
            }

            // The stop-at-end setting always goes last, in its own group, for both ad hoc and
            // named windows.
            section.Add(ReportItemGroup.Create(stopImmediatelyAtEnd.AsEnumerable<ReportItemBase>()));

            return section;
        }

        /// <summary>
        /// The include flags are instance state, so each call replaces those of the previous call
        /// while reusing the same task list. The same cancellation token and progress sink are
        /// passed on to the text generator, so both building and rendering can be cancelled and can
        /// report progress.
        /// </summary>
        public Stream CreateReport(bool includeUserGroups, bool includeSchedules, bool includeExecutionWindows, bool includeLastNextExecution, CancellationToken cancellation, IProgress<TaskReportProgressInfo>? progress)
        {
            this._includeUserGroups = includeUserGroups;
            this._includeSchedules = includeSchedules;
            this._includeExecutionWindows = includeExecutionWindows;
            this._includeLastNextExecution = includeLastNextExecution;

            var reportItems = BuildReport(cancellation, progress);

            // The generator receives the same session and time zone used for building, along with
            // the localized report title.
            var textReportGenerator = new TextReportGenerator(this._session, this._timeZoneInfo, Strings.GetString("STR_RC_CONFIGURATION_REPORT"));
            return textReportGenerator.Create(reportItems, cancellation, progress);
        }
    }
}

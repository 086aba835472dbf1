/*
 * Registers a fixed set of built-in scheduler tasks when the type loads and writes any missing
 * ones into the database. It also wraps a stored scheduler task row with the timing rules used to
 * run it. The static constructor fills a shared dictionary through AddSystemSchedulerTask and the
 * chained Execute* calls. EnsureDatabaseUpdated then ensures the system group exists and creates
 * each absent task, logging failures per task. SchedulerTask reads effective dates, an optional
 * execution window template and a time zone from its row, and Execute runs the matching
 * schedulable implementation under one lock while Abort, using a second lock, can cancel it from
 * another thread.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Meldanix.Data;
using Meldanix.Localization;
using Meldanix.Logging;
using DayOfWeek = System.DayOfWeek;

namespace Meldanix.Core.Scheduler
{
  public class SchedulerSystemTasks
  {
    /// <summary>
    /// Keyed by task ID and filled only by the static constructor. Dictionary.Add throws on a
    /// repeated ID, which makes type initialization fail. It is read afterwards by
    /// EnsureDatabaseUpdated and GetLocalizedNameAndDescription.
    /// </summary>
    private static readonly Dictionary<SchedulerSystemTaskID, SystemSchedulerTaskInfo> _systemSchedulerTaskId2InfoList = new Dictionary<SchedulerSystemTaskID, SystemSchedulerTaskInfo>();

    /// <summary>
    /// Chaining surface returned by AddSystemSchedulerTask so a registration can add schedules in
    /// one expression; every method returns the same instance it was called on.
    /// </summary>
    private interface ISystemSchedulerTaskInfo
    {
      ISystemSchedulerTaskInfo ExecuteEveryXMinutes(long minutes);

      ISystemSchedulerTaskInfo ExecuteEveryXHours(long hours);

      ISystemSchedulerTaskInfo ExecuteEveryXDays(long daysInterval, int atHour, int atMinute);

      ISystemSchedulerTaskInfo ExecuteOnDaysOfWeek(int atHour, int atMinute, params DayOfWeek[] daysOfWeek);

      ISystemSchedulerTaskInfo ExecuteOnDaysOfMonth(int atHour, int atMinute, bool lastDayOfMonth, params long[] daysOfMonth);
    }

    /// <summary>
    /// One built-in task definition. The name and description are resource keys that are resolved
    /// through Strings.GetString only when the task is written to the database or looked up.
    /// </summary>
    private class SystemSchedulerTaskInfo : ISystemSchedulerTaskInfo
    {
      private readonly SchedulerSystemTaskID _id;

      private readonly string _localizedName;

      private readonly string _localizedDescription;

      private readonly Common.Core.Scheduler.Enumerations.SchedulerTaskType _taskType;

      private readonly Common.Core.Scheduler.ISchedulerTaskConfiguration _taskConfiguration;

      /// <summary>
      /// Each Execute* call appends its own ScheduleInfo holding a single item, so chaining two
      /// calls gives the task two separate schedules.
      /// </summary>
      private readonly List<Common.Core.Scheduler.ScheduleInfo> _scheduleList = new List<Common.Core.Scheduler.ScheduleInfo>();

      public SchedulerSystemTaskID ID
      {
        get { return _id; }
      }

      public string LocalizedName
      {
        get { return _localizedName; }
      }

      public string LocalizedDescription
      {
        get { return _localizedDescription; }
      }

      public Common.Core.Scheduler.Enumerations.SchedulerTaskType TaskType
      {
        get { return _taskType; }
      }

      public Common.Core.Scheduler.ISchedulerTaskConfiguration TaskConfiguration
      {
        get { return _taskConfiguration; }
      }

      public IEnumerable<Common.Core.Scheduler.ScheduleInfo> Schedules
      {
        get { return _scheduleList; }
      }

      public SystemSchedulerTaskInfo(SchedulerSystemTaskID id, string localizedName, string localizedDescription, Common.Core.Scheduler.Enumerations.SchedulerTaskType taskType, Common.Core.Scheduler.ISchedulerTaskConfiguration taskConfiguration)
      {
        _id = id;
        _localizedName = localizedName;
        _localizedDescription = localizedDescription;
        _taskType = taskType;
        _taskConfiguration = taskConfiguration;
      }

      public ISystemSchedulerTaskInfo ExecuteEveryXMinutes(long minutes)
      {
        var scheduleInfo = new Common.Core.Scheduler.ScheduleInfo(true);
        scheduleInfo.AddItem(new Common.Core.Scheduler.ScheduleItemEveryNMinutesInfo(minutes));
        _scheduleList.Add(scheduleInfo);
        return this;
      }

      public ISystemSchedulerTaskInfo ExecuteEveryXHours(long hours)
      {
        var scheduleInfo = new Common.Core.Scheduler.ScheduleInfo(true);
        scheduleInfo.AddItem(new Common.Core.Scheduler.ScheduleItemEveryNHoursInfo(hours));
        _scheduleList.Add(scheduleInfo);
        return this;
      }

      public ISystemSchedulerTaskInfo ExecuteEveryXDays(long daysInterval, int atHour, int atMinute)
      {
        var scheduleInfo = new Common.Core.Scheduler.ScheduleInfo(true);
        scheduleInfo.AddItem(new Common.Core.Scheduler.ScheduleItemEveryNDaysInfo(daysInterval, atHour, atMinute));
        _scheduleList.Add(scheduleInfo);
        return this;
      }

      /// <summary>
      /// daysOfWeek is a params array, so the days are listed directly after the time arguments;
      /// SetDaysOfWeek is applied before the item is added to the schedule.
      /// </summary>
      public ISystemSchedulerTaskInfo ExecuteOnDaysOfWeek(int atHour, int atMinute, params DayOfWeek[] daysOfWeek)
      {
        var scheduleInfo = new Common.Core.Scheduler.ScheduleInfo(true);
        var scheduleItemDaysOfWeekInfo = new Common.Core.Scheduler.ScheduleItemDaysOfWeekInfo(atHour, atMinute);
        scheduleItemDaysOfWeekInfo.SetDaysOfWeek(daysOfWeek);
        scheduleInfo.AddItem(scheduleItemDaysOfWeekInfo);
        _scheduleList.Add(scheduleInfo);
        return this;
      }

      /// <summary>
      /// lastDayOfMonth is passed to SetDaysOfMonth together with the explicit day numbers, so one
      /// item can carry specific days, the last-day option, or both.
      /// </summary>
      public ISystemSchedulerTaskInfo ExecuteOnDaysOfMonth(int atHour, int atMinute, bool lastDayOfMonth, params long[] daysOfMonth)
      {
        var scheduleInfo = new Common.Core.Scheduler.ScheduleInfo(true);
        var scheduleItemDaysOfMonthInfo = new Common.Core.Scheduler.ScheduleItemDaysOfMonthInfo(atHour, atMinute);
        scheduleItemDaysOfMonthInfo.SetDaysOfMonth(daysOfMonth, lastDayOfMonth);
        scheduleInfo.AddItem(scheduleItemDaysOfMonthInfo);
        _scheduleList.Add(scheduleInfo);
        return this;
      }
    }

    /// <summary>
    /// _dataAccess handles the existence checks and creation of the system group; new task rows are
    /// written through _adminDataAccess instead.
    /// </summary>
    private readonly Data.SchedulerSystemTasksDataAccess _dataAccess;

    private readonly Data.AdminDataAccess _adminDataAccess;

    /// <summary>
    /// Runs once before the type is first used and registers nine tasks. The purge task runs every
    /// 24 hours and session cleanup runs every 5 minutes. The other seven use a 1-day interval at
    /// hour 2, minute 0. An exception here, such as a key without the STR_ prefix or a duplicate
    /// ID, leaves the type unusable for the rest of the process.
    /// </summary>
    static SchedulerSystemTasks()
    {
      // The -2L passed to the purge configuration is the same value that
      // EnsureSystemSchedulerTaskExists assigns as TaskGroupID to every system task; the purge
      // type is WholeGroup.
      AddSystemSchedulerTask(SchedulerSystemTaskID.PurgeSystemTasksExecutionHistory, "STR_SC_PURGE_SYS_EXEC_HISTORY", "STR_SC_PURGE_SYS_EXEC_HISTORY_DESC", Common.Core.Scheduler.Enumerations.SchedulerTaskType.PurgeExecutionHistoryTask, Common.Core.Scheduler.SchedulerTasks.PurgeExecutionHistoryTaskConfiguration.Create(-2L, Common.Core.Scheduler.SchedulerTasks.PurgeExecutionHistoryTaskConfiguration.PurgeTypeEnum.WholeGroup)).ExecuteEveryXHours(24);
      // Tasks registered with a null configuration are later stored with a null
      // ProviderTypeConfiguration.
      AddSystemSchedulerTask(SchedulerSystemTaskID.RemoveExpiredSessionInformation, "STR_SC_REMOVE_EXPIRED_SESSION_INFO", "STR_SC_REMOVE_EXPIRED_SESSION_INFO_DESC", Common.Core.Scheduler.Enumerations.SchedulerTaskType.RemoveExpiredSessionInfoTask, null).ExecuteEveryXMinutes(5);
      AddSystemSchedulerTask(SchedulerSystemTaskID.ImportOrphanedCustomScanQueueDocs, "STR_SC_IMPORT_ORPHANED_CUSTOMSQ_DOCS", "STR_SC_IMPORT_ORPHANED_CUSTOMSQ_DOCS_DESC", Common.Core.Scheduler.Enumerations.SchedulerTaskType.ImportOrphanedCustomScanQueueDocsTask, null).ExecuteEveryXDays(1, 2, 0);
      AddSystemSchedulerTask(SchedulerSystemTaskID.RemoveOrphanedStatusSteps, "STR_SC_REMOVE_ORPHANED_STATUS_STEPS", "STR_SC_REMOVE_ORPHANED_STATUS_STEPS_DESC", Common.Core.Scheduler.Enumerations.SchedulerTaskType.RemoveOrphanedStatusStepsTask, null).ExecuteEveryXDays(1, 2, 0);
      AddSystemSchedulerTask(SchedulerSystemTaskID.RemoveOrphanedCustomBatches, "STR_SC_REMOVE_ORPHANED_CUSTOM_BATCHES", "STR_SC_REMOVE_ORPHANED_CUSTOM_BATCHES_DESC", Common.Core.Scheduler.Enumerations.SchedulerTaskType.RemoveOrphanedCustomBatchesTask, null).ExecuteEveryXDays(1, 2, 0);
      AddSystemSchedulerTask(SchedulerSystemTaskID.RemoveOrphanedCustomScanQueueDocs, "STR_SC_REMOVE_ORPHANED_CUSTOMSQ_DOCS", "STR_SC_REMOVE_ORPHANED_CUSTOMSQ_DOCS_DESC", Common.Core.Scheduler.Enumerations.SchedulerTaskType.RemoveOrphanedCustomScanQueueDocsTask, null).ExecuteEveryXDays(1, 2, 0);
      AddSystemSchedulerTask(SchedulerSystemTaskID.RemoveOrphanedScanBatches, "STR_SC_REMOVE_ORPHANED_SCAN_BATCHES", "STR_SC_REMOVE_ORPHANED_SCAN_BATCHES_DESC", Common.Core.Scheduler.Enumerations.SchedulerTaskType.RemoveOrphanedScanBatchesTask, null).ExecuteEveryXDays(1, 2, 0);
      AddSystemSchedulerTask(SchedulerSystemTaskID.PurgeWorkstationMonitorTable, "STR_ST_PURGEWKSTMONITOR_INFO", "STR_ST_PURGEWKSTMONITOR_INFO_DESC", Common.Core.Scheduler.Enumerations.SchedulerTaskType.PurgeWorkstationMonitorTask, null).ExecuteEveryXDays(1, 2, 0);
      AddSystemSchedulerTask(SchedulerSystemTaskID.PMS3UploadCacheProcessing, "STR_PM_S3_UPLOAD_CACHE_NAME", "STR_PM_S3_UPLOAD_CACHE_DESC", Common.Core.Scheduler.Enumerations.SchedulerTaskType.PMS3UploadCacheProcessing, null).ExecuteEveryXDays(1, 2, 0);
    }

    /// <summary>
    /// Both data access objects target the session's data source: one through a new DatabaseContext
    /// built from its name, the other from the session directly.
    /// </summary>
    public SchedulerSystemTasks(Session session)
    {

      var databaseContext = new DatabaseContext(session.DataSourceName);
      _dataAccess = new Data.SchedulerSystemTasksDataAccess(databaseContext);
      _adminDataAccess = new Data.AdminDataAccess(session);
    }

    /// <summary>
    /// The group check runs before the task loop. A failure for one task is logged and the loop
    /// continues, so one bad definition does not stop the others. Tasks already in the database are
    /// left untouched, so later changes to the schedules in the static constructor are not applied
    /// to existing rows.
    /// </summary>
    public void EnsureDatabaseUpdated()
    {

      EnsureSystemTaskGroupExists();

      foreach (var systemSchedulerTaskInfo in _systemSchedulerTaskId2InfoList.Values)
      {
        try
        {
          EnsureSystemSchedulerTaskExists(systemSchedulerTaskInfo);
        }
        catch (Exception e)
        {

          ErrorViewerWriter.Write(0, "Failed to create system wide task '" + Strings.GetString(systemSchedulerTaskInfo.LocalizedName) + " in the database", Microsoft.Extensions.Logging.LogLevel.Error);
          ErrorViewerWriter.Write(e, (string)null, Microsoft.Extensions.Logging.LogLevel.Error);
        }
      }
    }

    /// <summary>
    /// Creation is attempted only when the existence check reports the group missing. Any exception
    /// from the creation is caught and discarded, and EnsureDatabaseUpdated goes on to the tasks.
    /// </summary>
    private void EnsureSystemTaskGroupExists()
    {

      if (!_dataAccess.DoesSystemTaskGroupExist())
      {
        try
        {
          _dataAccess.CreateSystemTaskGroup();
        }
        catch
        {
        }
      }
    }

    /// <summary>
    /// Existence is checked with the enum value cast to int, and the new row is given that same
    /// value as its long ID. Name and description are resolved through Strings.GetString at
    /// creation time and stored as text, not as keys.
    /// </summary>
    private void EnsureSystemSchedulerTaskExists(SystemSchedulerTaskInfo info)
    {

      if (!_dataAccess.DoesSystemTaskExist((int)info.ID))
      {
        try
        {
          var taskInfo = new Common.Core.Scheduler.TaskInfo();
          taskInfo.TaskGroupID = -2L;
          taskInfo.ID = (long)info.ID;
          taskInfo.Name = Strings.GetString(info.LocalizedName);
          taskInfo.Description = Strings.GetString(info.LocalizedDescription);
          taskInfo.TaskType = info.TaskType;
          // ToElement serializes the configuration only when one was registered; otherwise null is
          // stored.
          taskInfo.ProviderTypeConfiguration = info.TaskConfiguration == null ? null : info.TaskConfiguration.ToElement();
          // Every chained schedule is copied into AdhocSchedules.
          foreach (var schedule in info.Schedules)
          {
            taskInfo.AdhocSchedules.Add(schedule);
          }
          _adminDataAccess.CreateSystemSchedulerTask(taskInfo);
        }
        catch (Exception e)
        {

          // Errors are logged here with the task ID and not rethrown, so the outer catch in
          // EnsureDatabaseUpdated only receives exceptions from the existence check.
          ErrorViewerWriter.Write(0, string.Format("Failed to create system task [{0}] {1}", info.ID, Strings.GetString(info.LocalizedName)), Microsoft.Extensions.Logging.LogLevel.Error);
          ErrorViewerWriter.Write(e, (string)null, Microsoft.Extensions.Logging.LogLevel.Error);
        }
      }
    }

    /// <summary>
    /// Rejects any name or description that does not start with STR_ (case-sensitive, invariant
    /// culture), because both are later resolved as resource keys. Returns the stored entry through
    /// the chaining interface so the caller's Execute* calls modify the registered object.
    /// </summary>
    private static ISystemSchedulerTaskInfo AddSystemSchedulerTask(SchedulerSystemTaskID id, string localizedName, string localizedDescription, Common.Core.Scheduler.Enumerations.SchedulerTaskType taskType, Common.Core.Scheduler.ISchedulerTaskConfiguration taskConfiguration)
    {
      if (!localizedName.StartsWith("STR_", false, CultureInfo.InvariantCulture) || !localizedDescription.StartsWith("STR_", false, CultureInfo.InvariantCulture))
      {
        throw new Exception("Localized strings must be LRM constants");
      }
      var systemSchedulerTaskInfo = new SystemSchedulerTaskInfo(id, localizedName, localizedDescription, taskType, taskConfiguration);
      _systemSchedulerTaskId2InfoList.Add(systemSchedulerTaskInfo.ID, systemSchedulerTaskInfo);
      return systemSchedulerTaskInfo;
    }

    /// <summary>
    /// The id is cast to the enum and looked up in the registry. Any value that was not registered
    /// gets the STR_RC_UNKNOWN text for both outputs.
    /// </summary>
    public static void GetLocalizedNameAndDescription(long id, out string name, out string description)
    {
      SystemSchedulerTaskInfo systemSchedulerTaskInfo;
      if (_systemSchedulerTaskId2InfoList.TryGetValue((SchedulerSystemTaskID)id, out systemSchedulerTaskInfo))
      {
        name = Strings.GetString(systemSchedulerTaskInfo.LocalizedName);
        description = Strings.GetString(systemSchedulerTaskInfo.LocalizedDescription);
      }
      else
      {

        name = Strings.GetString("STR_RC_UNKNOWN");
        description = Strings.GetString("STR_RC_UNKNOWN");
      }
    }
  }

  /// <summary>
  /// Wraps one stored schedulertask row. ID, name, type, pool and dates are read from that row on
  /// each access.
  /// </summary>
  public class SchedulerTask : IEquatable<SchedulerTask>
  {
    /// <summary>
    /// Set by Abort and never cleared in this class, so after an abort every later Execute call on
    /// this instance skips its work.
    /// </summary>
    private bool _abortProcessing;

    /// <summary>
    /// _lock serializes Execute and guards the lazy loading of the window template and time zone.
    /// _abortLock guards the abort flag and _schedulableTask, so Abort can run while Execute holds
    /// _lock.
    /// </summary>
    private readonly object _lock = new object();

    private readonly object _abortLock = new object();

    /// <summary>
    /// Non-null only while Execute is running a task. It is set inside _lock and cleared under
    /// _abortLock so Abort never cancels a finished run.
    /// </summary>
    private Interfaces.ISchedulable _schedulableTask;

    private ExecutionWindowTemplate _executionWindowTemplate;

    private TimeZoneInfo _timeZoneInfo;

    private readonly global::FenteLor.schedulertask dataObject;

    private readonly DatabaseContext _dbContext;

    public long ID
    {

      get { return dataObject.schedtasknum; }
    }

    public Common.Core.Scheduler.Enumerations.SchedulerTaskType SchedulerTaskType
    {

      get { return (Common.Core.Scheduler.Enumerations.SchedulerTaskType)dataObject.schedtasktype; }
    }

    public string Name
    {

      get { return dataObject.schedtaskname; }
    }

    public long WorkerPoolID
    {

      get { return dataObject.workerpoolnum; }
    }

    public bool Aborted
    {
      get
      {
        var ret = false;
        lock (_abortLock)
        {
          ret = _abortProcessing;
        }
        return ret;
      }
    }

    /// <summary>
    /// Loads the template on first use with a double-checked lock. A missing template throws
    /// InvalidOperationException and leaves the field null, so the next access queries again. When
    /// windows are off it returns the cached field, normally null, so callers test
    /// UseExecutionWindows before using it.
    /// </summary>
    private ExecutionWindowTemplate executionWindowTemplate
    {
      get
      {
        if (UseExecutionWindows && _executionWindowTemplate == null)
        {
          lock (_lock)
          {
            if (_executionWindowTemplate == null)
            {
              _executionWindowTemplate = ExecutionWindowTemplate.FromID(_dbContext, dataObject.execwindtemplnum);
              if (_executionWindowTemplate == null)
              {

                throw new InvalidOperationException(string.Format("No Execution Window Template for ID {0}", dataObject.execwindtemplnum));
              }
            }
          }
        }
        return _executionWindowTemplate;
      }
    }

    /// <summary>
    /// A template number of 0 or below means the task has no execution windows.
    /// </summary>
    internal bool UseExecutionWindows
    {

      get { return dataObject.execwindtemplnum > 0L; }
    }

    /// <summary>
    /// A date equal to BelviZaEmptyTime.Value counts as unset. The Has* properties, the Effective*
    /// getters and the Is*EffectiveDate tests all treat it as no limit.
    /// </summary>
    internal bool HasEffectiveStartDate
    {
      get
      {
        return dataObject.effectivedatestart != BelviZaEmptyTime.Value;
      }
    }

    internal bool HasEffectiveEndDate
    {
      get
      {
        return dataObject.effectivedateend != BelviZaEmptyTime.Value;
      }
    }

    internal DateTime EffectiveStartDate
    {
      get
      {
        return HasEffectiveStartDate ? dataObject.effectivedatestart : BelviZaEmptyTime.Value;
      }
    }

    internal DateTime EffectiveEndDate
    {
      get
      {
        return HasEffectiveEndDate ? dataObject.effectivedateend : BelviZaEmptyTime.Value;
      }
    }

    public bool finishProcessingImmediately
    {
      get
      {
        // EndProcessingImmediately only matters together with an effective end date; see
        // TryGetHardStopTime.
        return Meldanix.Common.FlagUtility.IsFlagSet(dataObject.flags, Common.Core.Scheduler.Flags.SchedulerTaskFlags.EndProcessingImmediately);
      }
    }

    /// <summary>
    /// Resolves tzidstring once. A blank ID skips the lookup, and a lookup exception is logged. In
    /// both cases the finally block falls back to TimeZoneInfo.Local with a warning, so the getter
    /// never returns null.
    /// </summary>
    public TimeZoneInfo TimeZoneInfo
    {
      get
      {
        if (_timeZoneInfo == null)
        {
          lock (_lock)
          {
            if (_timeZoneInfo == null)
            {
              try
              {
                if (!string.IsNullOrWhiteSpace(dataObject.tzidstring))
                {
                  _timeZoneInfo = TimeZoneInfo.FindSystemTimeZoneById(dataObject.tzidstring);
                }
              }
              catch (Exception e)
              {
                AdvancedAdmin.Common.Utilities.Log(Microsoft.Extensions.Logging.LogLevel.Error,
                  "SchedulerTask {0}: TimeZoneInfo '{1}' TimeZoneInfo.FindSystemTimeZoneById Exception '{2}'", ToString(),
                  dataObject.tzidstring, e.GetType());
              }
              finally
              {
                if (_timeZoneInfo == null)
                {
                  _timeZoneInfo = TimeZoneInfo.Local;

                  AdvancedAdmin.Common.Utilities.Log(Microsoft.Extensions.Logging.LogLevel.Warning,
                    "SchedulerTask {0}: missing or invalid TimeZoneInfo '{1}' - using Local Time Zone '{2}'",
                    this.ToString(), dataObject.tzidstring, _timeZoneInfo.StandardName);
                }
              }
            }
          }
        }

        return _timeZoneInfo;
      }
    }

    public DateTime LastUpdated
    {

      get { return dataObject.updateddate; }
    }

    internal global::FenteLor.schedulertask DataObject
    {

      get { return dataObject; }
    }

    /// <summary>
    /// Opens a new DatabaseContext for the named data source and loads the task by ID through
    /// SchedulerDataAccess.
    /// </summary>
    public static SchedulerTask FromID(string datasourcename, long id)
    {
      Meldanix.Common.Guard.StringIsNotNullOrEmpty(datasourcename, "datasourcename");
      var schedulerDataAccess = new Data.SchedulerDataAccess(new DatabaseContext(datasourcename));
      return schedulerDataAccess.GetSchedulerTask(id);
    }

    internal SchedulerTask(DatabaseContext context, global::FenteLor.schedulertask dataObject)
    {
      Meldanix.Common.Guard.VerifyArgumentNotNull(context, "context");
      Meldanix.Common.Guard.VerifyArgumentNotNull(dataObject, "dataObject");
      _dbContext = context;
      this.dataObject = dataObject;
    }

    /// <summary>
    /// Cancels the running schedulable, if any. It sets the abort flag even when nothing is
    /// running, so an Execute that has not started yet will skip its work. It takes only
    /// _abortLock, so it does not wait for a running Execute to finish.
    /// </summary>
    public void Abort()
    {

      lock (_abortLock)
      {
        if (_schedulableTask != null)
        {

          AdvancedAdmin.Common.Utilities.Log(Microsoft.Extensions.Logging.LogLevel.Trace, "*** SchedulerTask {0} abort {1} '{2}'", ToString(), ID, this.Name);
          _schedulableTask.OnCancel();
        }

        _abortProcessing = true;
      }
    }

    /// <summary>
    /// Moves the requested time up to the effective start date if it is earlier, then to the next
    /// window start when windows are used. Example: scheduled 08:00, start date 09:00 and next
    /// window opening at 10:00 give an item at 10:00. Returns false when no window start is found
    /// or the template cannot be loaded. A result after the end date still yields an item and true;
    /// only a warning is logged.
    /// </summary>
    internal bool TryGetNextExecution(DateTime schedulednextexecution, out EffectiveDateItem nextexecutionitem)
    {
      nextexecutionitem = null;
      DateTime? startDateTime = schedulednextexecution;
      if (IsBeforeEffectiveStartDate(schedulednextexecution))
      {

        AdvancedAdmin.Common.Utilities.Log(Microsoft.Extensions.Logging.LogLevel.Warning, "Task {0}: Start '{1}' is Before Start Date '{2}'", this.ToString(), schedulednextexecution, this.EffectiveStartDate);
        startDateTime = EffectiveStartDate;
      }
      bool nextStartOfExecutionWindow;
      try
      {
        // The window search starts from the start-date-adjusted time computed above.
        nextStartOfExecutionWindow = !UseExecutionWindows || executionWindowTemplate.TryGetNextExecutionStart(startDateTime.Value, out startDateTime);
      }
      catch (InvalidOperationException)
      {
        nextStartOfExecutionWindow = false;
      }
      if (nextStartOfExecutionWindow)
      {
        nextexecutionitem = new EffectiveDateItem(startDateTime.Value, this);
        if (nextexecutionitem.IsAfterEffectiveEndDate)
        {
          AdvancedAdmin.Common.Utilities.Log(Microsoft.Extensions.Logging.LogLevel.Warning, "Task {0}: Next '{1}' is After End Date '{2}'", this.ToString(), nextexecutionitem.DateTimeValue, nextexecutionitem.EffectiveEndDate);
        }
      }
      return nextStartOfExecutionWindow;
    }

    /// <summary>
    /// Combines two optional hard stops: the end of the current window when the template stops at
    /// window end, and the effective end date when EndProcessingImmediately is set. With both, the
    /// earlier one wins, so a window end of 18:00 and an end date of 17:30 give 17:30. Returns
    /// false when neither applies.
    /// </summary>
    internal bool TryGetHardStopTime(DateTime starttime, out DateTime? hardstoptime)
    {
      hardstoptime = null;
      DateTime? endOfCurrentExecutionWindow = null;
      var hasWithinWindowsHardStopTime = false;
      if (UseExecutionWindows && executionWindowTemplate.StopImmediatelyAtEnd)
      {
        hasWithinWindowsHardStopTime = executionWindowTemplate.TryGetEndOfCurrentExecutionWindow(starttime, out endOfCurrentExecutionWindow);
      }
      var hasEffectiveEndHardStopTime = HasEffectiveEndDate && finishProcessingImmediately;
      if (hasWithinWindowsHardStopTime && hasEffectiveEndHardStopTime)
      {
        hardstoptime = endOfCurrentExecutionWindow.Value < dataObject.effectivedateend ? endOfCurrentExecutionWindow : dataObject.effectivedateend;
      }
      else if (hasWithinWindowsHardStopTime)
      {
        hardstoptime = endOfCurrentExecutionWindow;
      }
      else if (hasEffectiveEndHardStopTime)
      {
        hardstoptime = dataObject.effectivedateend;
      }
      return hardstoptime.HasValue;
    }

    internal bool IsBeforeEffectiveStartDate(DateTime datetime)
    {
      return HasEffectiveStartDate && datetime < dataObject.effectivedatestart;
    }

    internal bool IsAfterEffectiveEndDate(DateTime datetime)
    {
      return HasEffectiveEndDate && datetime > dataObject.effectivedateend;
    }

    /// <summary>
    /// Checks in order: before the start date, after the end date, then whether the time falls
    /// inside an execution window. The first failed check is logged and false is returned. Without
    /// windows, only the date range is checked.
    /// </summary>
    internal bool IsValidExecutionTime(DateTime datetime)
    {
      bool flag = false;
      if (IsBeforeEffectiveStartDate(datetime))
      {

        AdvancedAdmin.Common.Utilities.Log(Microsoft.Extensions.Logging.LogLevel.Warning, "Task {0} - '{1}' is before Start Date '{2}'", this.ToString(), datetime, this.EffectiveStartDate);
      }
      else if (IsAfterEffectiveEndDate(datetime))
      {

        AdvancedAdmin.Common.Utilities.Log(Microsoft.Extensions.Logging.LogLevel.Warning, "Task {0} - '{1}' is after End Date '{2}'", this.ToString(), datetime, this.EffectiveEndDate);
      }
      else if (!UseExecutionWindows)
      {
        flag = true;
      }
      else
      {
        DateTime? nullable;
        if (!executionWindowTemplate.TryGetEndOfCurrentExecutionWindow(datetime, out nullable))
        {

          AdvancedAdmin.Common.Utilities.Log(Microsoft.Extensions.Logging.LogLevel.Warning, "Task {0} - '{1}' is not within an Execution Window", this.ToString(), datetime);
        }
        else
        {
          flag = true;
        }
      }
      return flag;
    }

    /// <summary>
    /// Runs under _lock, so two Execute calls on the same instance never overlap. Returns the item
    /// count reported by the schedulable, or 0 when aborted or when no implementation is found. The
    /// finally block always logs the count and clears _schedulableTask. Any exception is logged for
    /// the data source and rethrown.
    /// </summary>
    internal long Execute(Session session, IProgress<Common.Core.Scheduler.ExecuteTaskProgressInfo> progress)
    {
      global::Meldanix.Common.Guard.VerifyArgumentNotNull<Session>(session, "session");

      bool flag = false;
      long num = 0L;

      try
      {
        lock (_lock)
        {
          try
          {
            if (Aborted)
            {

              AdvancedAdmin.Common.Utilities.Log(Microsoft.Extensions.Logging.LogLevel.Warning, "Datasource '{0}' Task {1}: Aborting Execution", _dbContext.DataSourceName, this.ToString());
            }
            else
            {

              AdvancedAdmin.Common.Utilities.Log(Microsoft.Extensions.Logging.LogLevel.Trace, "In Worker thread {0}: Task {1}", System.Threading.Thread.CurrentThread.ManagedThreadId, this.ToString());
              // The implementation is looked up by task type and ID on every run and stored in the
              // field so Abort can reach it.
              _schedulableTask = Core.Scheduler.Meta.SchedulerTaskMetaController.FindSchedulableTask(session, SchedulerTaskType, ID);
              if (_schedulableTask == null)
              {

                AdvancedAdmin.Common.Utilities.Log(Microsoft.Extensions.Logging.LogLevel.Error, "Invalid Task {0}", this.ToString());
              }
              else
              {
                flag = true;
                num += _schedulableTask.Execute(session, progress);
              }
            }
          }
          finally
          {

            AdvancedAdmin.Common.Utilities.Log(Microsoft.Extensions.Logging.LogLevel.Trace, "Datasource '{0}' Task {1}: End Executing ({2} Items processed)", _dbContext.DataSourceName, this.ToString(), num);
            lock (_abortLock)
            {
              _schedulableTask = null;
            }
          }
        }
        // Runs only when a schedulable was found and its Execute returned without throwing, and it
        // runs after _lock has been released.
        if (flag)
        {
          this.postExecutionProcessing();
        }
      }
      catch (Exception e)
      {

        AdvancedAdmin.Common.Utilities.LogException(_dbContext.DataSourceName, e, true, true);
        throw;
      }
      return num;
    }

    /// <summary>
    /// Equality is by ID only, so two instances loaded separately for the same row are equal.
    /// </summary>
    public bool Equals(SchedulerTask other)
    {

      return ID.Equals(other.ID);
    }

    public override string ToString()
    {

      return string.Format("{0} '{1}' ({2})", ID, Name, SchedulerTaskType);
    }

    private void postExecutionProcessing()
    {
    }
  }
}

/*
 * Converts a list of workflow timers to the scheduler format and can create an ad hoc scheduler
 * task for each one. Convert walks the IDs in order, and ConvertTimer loads each timer. It skips
 * missing, rule queue and already-converted timers, and throws when the user cannot configure the
 * timer's life cycle. Otherwise it rewrites the timer's flag bits and then asks
 * CreateSchedulerTaskInfoForTimer for a TaskInfo. That method picks a unique name, a schedule
 * taken from the timer's type flags, optional execution windows and the user groups of the queues
 * holding the timer. Every step writes to the shared ConversionReport, and one context caches
 * lookups for the whole run.
 */
namespace Meldanix.Workflow.Core.Scheduler.Conversion {

  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Threading;

  using Common.Core.Configuration.Repository;
  using Common.Core.Scheduler;
  using Common.Core.Scheduler.Enumerations;
  using Common.Core.Scheduler.Workflow;

  using Localization;

  using Workflow;
  using Workflow.Core.Timers;
  using Workflow.Data;
  using Workflow.Services;
  using Workflow.Shared;

  using Meldanix.Core;

  using FenteLor;

  using ExecutionWindowItemInfo = Common.Core.Scheduler.ExecutionWindowItemInfo;
  using FlagUtility = Meldanix.Common.FlagUtility;
  using Guard = Meldanix.Workflow.Shared.Guard;
  using TimerFlags = Meldanix.Workflow.DatabaseFlags.TimerFlags;
  using Meldanix.Common.Core;
  using Meldanix.Common.Core.Workflow;

  
  /// <summary>
  /// An instance is bound to one session, one report and a fixed list of timer IDs. Convert resets
  /// the progress counter each time it runs over that list.
  /// </summary>
  public class WFTimerToSchedulerTaskConverter {

    /* ================================================================ */
    #region Public methods
    /* ================================================================ */

    public WFTimerToSchedulerTaskConverter(Session session, ConversionReport report, IEnumerable<long> timerIdsToConvert, bool createSchedulerTasks) {
      Guard.DoNotVerify(session);
      Guard.DoNotVerify(report);
      Guard.DoNotVerify(timerIdsToConvert);

      _session = session;
      _report = report;
      // ToArray takes a snapshot of the IDs, so the sequence is enumerated once and its length is
      // available for progress reporting.
      _timerIds = timerIdsToConvert.ToArray();
      _createSchedulerTasks = createSchedulerTasks;
      // The data access is resolved once from the service provider and used by every conversion
      // step of this instance.
      _dataAccess = Common.Core.ServiceProvider.GetRequiredService<IWFTimerSchedulerConversionDataAccess>();
    }

    /// <summary>
    /// Converts all of the timers and user groups in the list passed into the constructor
    /// </summary>
    public long Convert(CancellationToken cancellation, IProgress<TimerConversionProgressInfo> progress) {
      Guard.DoNotVerify(progress);
      // A fresh context on each call means that life cycle names, calendar IDs and queue user
      // groups are cached only for this run.
      var context = new WFTimerToSchedulerTaskConverterContext(_session);

      // The heading states whether scheduler tasks will be created, so the report can be read
      // without knowing the constructor argument.
      _report.WriteLevel1Heading(Strings.GetString("STR_RC_WFTIME_TO_UNITYTASKS_CONV_REP_HEADER") + ": (" + (_createSchedulerTasks ? Strings.GetString("STR_RC_TASKS_WILL_BE_CREATED") : Strings.GetString("STR_RC_TASKS_WILL_BE_NOT_CREATED")));

      _processedCount = 0;
      long convertedCount = 0;
      foreach (long id in _timerIds) {
        // Cancellation is checked only between timers. A timer already being converted finishes,
        // and earlier timers keep their changes when the exception is thrown.
        cancellation.ThrowIfCancellationRequested();

        // ConvertTimer returns false for timers that are skipped or fail. It throws when the user
        // lacks life cycle rights, and that exception ends the whole loop.
        if (ConvertTimer(context, id, progress)) {
          convertedCount += 1;
          _report.WriteLine(Strings.GetString("STR_RC_TIMER_CONVERTED"));
        }

        _report.WriteLine();

        // The counter advances for every timer, converted or not, so ConvertTimer can report its
        // position as _processedCount + 1 of the total.
        _processedCount++;
      }

      // Only timers for which ConvertTimer returned true are counted; skipped and failed ones are
      // left out.
      return convertedCount;
    }

    #endregion

    /* ================================================================ */
    #region Timer conversion
    /* ================================================================ */

    private bool ConvertTimer(WFTimerToSchedulerTaskConverterContext context, long timerId, IProgress<TimerConversionProgressInfo> progress) {
      Guard.DoNotVerify(context);
      Guard.DoNotVerify(timerId);
      Guard.DoNotVerify(progress);

      var timer = _dataAccess.GetTimer(_session.DataSourceName, timerId);
      var dbTimer = (timer as global::Meldanix.Workflow.Core.Timer)?.DataObject;

      // A missing timer is reported and counted as not converted rather than raising an error.
      if (timer == null) {
        _report.WriteLine(Strings.GetString("STR_RC_UNABLE_CONVTIMER_NOT_EXISTS", timerId));
        return false;
      }

      if (timer.IsRuleQueueTimer) {
        _report.WriteLine(Strings.GetString("A RuleQueue Timer {0} will not be converted", timerId));
        return false;
      }

      // Missing configuration rights are not treated as a skip: the exception stops the remaining
      // timers as well.
      if (!Common.Core.ServiceProvider.GetRequiredService<IPermissionService>().CanConfigureLifeCycle(_session, timer.LifeCycleID)) {
        throw new Exception(string.Format("Unable to convert timer {0}, the user does not have configuration rights to the containing life cycle", timerId));
      }

      var lifeCycleName = context.GetLifeCycleName(timer.LifeCycleID);

      // Example: timer 12 named Nightly, in life cycle 3 named Claims, gives "[12] Nightly (<life
      // cycle label>: [3] Claims)".
      _report.WriteLevel2Heading(string.Format("[{0}] {1} ({2}: [{3}] {4})", dbTimer.timernum, dbTimer.timername, Strings.GetString("STR_RC_LIFECYCLE"), dbTimer.scope, lifeCycleName));

      if (progress != null) {
        // With ten IDs and two already processed, this reports item 3 of 10 together with the
        // timer's name.
        progress.Report(new TimerConversionProgressInfo(_processedCount + 1, _timerIds.Length, dbTimer.timername));
      }

      // if it's already a scheduler timer
      if (timer.IsSchedulerTimer) {
        _report.WriteLine(Strings.GetString("STR_RC_TIMERNOTCONV_ALREADY_SCHED"));
        return false;
      }

      // update the timer to new format
      var setFlagsValue = 0x14000000L;
      // The 0x08000000 bit ends up in exactly one of the two masks: set for after-doc-in-queue
      // timers and cleared for all others.
      var notSetFlagsValue = (long)0;

      // is it after a doc in its queue?
      if (timer.IsAfterDocInQueueTimer) {
        setFlagsValue |= 0x08000000L; // we don't care about after time here since it's already set, just task to set it
      }
      else {
        notSetFlagsValue |= 0x08000000L;
      }

      // Only the result of the set call is checked. A false return is reported as the timer not
      // existing, and no task is created.
      if (!_dataAccess.UpdateTimerFlagsBit(_session.DataSourceName, timerId, setFlagsValue, true, _session.User.ID)) {
        _report.WriteLine(Strings.GetString("STR_RC_UNABLE_CONVTIMER_NOT_EXISTS2"));
        return false;
      }

      // For after-doc-in-queue timers the clear mask stays zero, so the second update is skipped.
      if (notSetFlagsValue != 0) {
        _dataAccess.UpdateTimerFlagsBit(_session.DataSourceName, timerId, notSetFlagsValue, false, _session.User.ID);
      }


      // create our associated task
      if (_createSchedulerTasks) {
        // The flags are already updated at this point. A null TaskInfo comes only from a failed
        // unique name, and it makes the timer count as not converted even though its flags
        // changed.
        var taskInfo = CreateSchedulerTaskInfoForTimer(context, dbTimer);
        if (taskInfo != null) {
          // The new task's ID and name are written to the report.
          var createdId = context.SchedulerAPI.CreateTaskForWFTimerConversion(taskInfo, timerId);
          _report.WriteLine(Strings.GetString("STR_RC_TASK_IDPARAM_NAMEPARAM_CREATED", createdId, taskInfo.Name));
        }
        else {
          return false;
        }
      }

      return true;
    }

    #endregion

    /* ================================================================ */
    #region private methods
    /* ================================================================ */

    private TaskInfo CreateSchedulerTaskInfoForTimer(WFTimerToSchedulerTaskConverterContext context, 
      lctimer dbTimer) {
      Guard.DoNotVerify(context);
      Guard.DoNotVerify(dbTimer);

      // we create a name for the task based on the trigger and lifecycle with a (x) on it for uniqueness
      if (!TryCreateTaskName(context, dbTimer, out var taskName)) {
        _report.WriteLine(Strings.GetString("STR_RC_UNABLE_UNIQUE_SCHEDTASK_NAME"));
        return null;
      }

      // we create a description
      var taskDescription = Strings.GetString("STR_RC_CONV_TO_UNITYSCHED_TIMER_DESC", Meldanix.Core.DataSource.GetDataSourceTime(_session.DataSourceName), _session.User.DisplayName);
      // Descriptions longer than 255 characters keep only their first 255.
      if (taskDescription.Length > 255) {
        taskDescription = taskDescription.Substring(0, 255);
      }

      // Only the name, description, task type and timer ID configuration are set here. The helpers
      // below add schedules, the execution window and user groups to this same object.
      var taskInfo = new TaskInfo {
        Name = taskName,
        Description = taskDescription,
        TaskType = SchedulerTaskType.AdHoc, // all converted to adhoc schedules

        ProviderTypeConfiguration = new WFSchedulerTaskConfiguration {
          TimerID = dbTimer.timernum
        }.ToElement()
      };
      
      // set information based on flags
      var foundTimerType = false;

      // The type flags are tested in this order and the first one set wins. A timer with both the
      // AtCertainTime and Every flags is therefore converted as at-certain-time.
      if (FlagUtility.IsFlagSet(dbTimer.flags, TimerFlags.AtCertainTimeTimer)) {
        foundTimerType = ConvertAtCertainTimeTimer(context, dbTimer, taskInfo);
      }
      else if (FlagUtility.IsFlagSet(dbTimer.flags, TimerFlags.EveryTimer)) {
        foundTimerType = ConvertEveryTimer(context, dbTimer, taskInfo);
      }
      else if (FlagUtility.IsFlagSet(dbTimer.flags, TimerFlags.AfterTimeInQueueTimer)) {
        foundTimerType = ConvertAfterTimeInQueueTimer(context, dbTimer, taskInfo);
      }
      else {
        _report.WriteLine(Strings.GetString("STR_RC_UNABLE_TODET_TIMER_TYPE"));
      }

      // A failed schedule conversion is only reported. The TaskInfo is still returned and the task
      // is still created, without an ad hoc schedule, because every helper returns false before
      // adding one.
      if (!foundTimerType) {
        _report.WriteLine(Strings.GetString("STR_RC_FAILED_CONV_TIMER_CONFIG"));
      }

      // execution window
      if (!ConvertExecutionWindows(context, dbTimer, taskInfo)) {
        _report.WriteLine(Strings.GetString("STR_RC_FAILED_CONV_TIMER_EXECWND_CONFIG"));
      }

      // assign user groups
      if (!AssignUserGroups(context, dbTimer, taskInfo)) {
        _report.WriteLine(Strings.GetString("STR_RC_FAILED_CONV_TIMER_UGROUPS"));
      }

      // The result is non-null whenever a unique name was found, whatever the later steps
      // reported.
      return taskInfo;
    }

    private bool ConvertAtCertainTimeTimer(WFTimerToSchedulerTaskConverterContext context, lctimer dbTimer, TaskInfo toTaskInfo) {
      Guard.DoNotVerify(context);
      Guard.DoNotVerify(dbTimer);
      Guard.DoNotVerify(toTaskInfo);

      // The stored hours and minutes become the time of day of the single schedule item.
      var hours = dbTimer.hours;
      var minutes = dbTimer.minutes;

      var scheduleItemInfo = new ScheduleItemDaysOfWeekInfo((int)hours, (int)minutes);

      // Maps each weekday bit in the timer flags to a DayOfWeek. For a timer with the Monday and
      // Friday bits set, the list becomes [Monday, Friday].
      var daysOfWeekFlagsMap = new[] {
        new { Flag = Timer_AtCertainTime.ExecutesOnFlags.Monday,   DOW = DayOfWeek.Monday },
        new { Flag = Timer_AtCertainTime.ExecutesOnFlags.Tuesday,  DOW = DayOfWeek.Tuesday },
        new { Flag = Timer_AtCertainTime.ExecutesOnFlags.Wednesday,DOW = DayOfWeek.Wednesday },
        new { Flag = Timer_AtCertainTime.ExecutesOnFlags.Thursday, DOW = DayOfWeek.Thursday },
        new { Flag = Timer_AtCertainTime.ExecutesOnFlags.Friday,   DOW = DayOfWeek.Friday },
        new { Flag = Timer_AtCertainTime.ExecutesOnFlags.Saturday, DOW = DayOfWeek.Saturday },
        new { Flag = Timer_AtCertainTime.ExecutesOnFlags.Sunday,   DOW = DayOfWeek.Sunday }
      };

      var daysOfWeek = new List<DayOfWeek>();
      foreach (var dowInfo in daysOfWeekFlagsMap) {
        if (FlagUtility.IsFlagSet(dbTimer.flags, dowInfo.Flag)) {
          daysOfWeek.Add(dowInfo.DOW);
        }
      }

      // When no weekday bit is set, no schedule is added and false is returned.
      if (!daysOfWeek.Any()) {
        _report.WriteLine(Strings.GetString("STR_RC_UNABLE_CONVTIMER_NODAYSOFWEEK"));
        return false;
      }

      scheduleItemInfo.SetDaysOfWeek(daysOfWeek.ToArray());

      // Each successful conversion adds exactly one ad hoc ScheduleInfo that holds one item.
      var adHocScheduleInfo = new ScheduleInfo(true);
      adHocScheduleInfo.AddItem(scheduleItemInfo);

      toTaskInfo.AdhocSchedules.Add(adHocScheduleInfo);

      return true;
    }

    private bool ConvertEveryTimer(WFTimerToSchedulerTaskConverterContext context, lctimer dbTimer, TaskInfo toTaskInfo) {
      Guard.DoNotVerify(context);
      Guard.DoNotVerify(dbTimer);
      Guard.DoNotVerify(toTaskInfo);

      ScheduleItemBaseInfo scheduleItemInfo = null;

      // Only one interval kind is used, checked in the order minutes, hours, days, business days.
      // The interval comes from the matching field, and a zero value rejects the timer.
      if (FlagUtility.IsFlagSet(dbTimer.flags, TimerFlags.EveryNMinutesTimer)) {
        if (dbTimer.minutes == 0) {
          _report.WriteLine(Strings.GetString("STR_RC_UNABLE_CONVTIMER_NO_INTERVAL"));
          return false;
        }

        scheduleItemInfo = new ScheduleItemEveryNMinutesInfo(dbTimer.minutes);
      }
      else if (FlagUtility.IsFlagSet(dbTimer.flags, TimerFlags.EveryNHoursTimer)) {
        if (dbTimer.hours == 0) {
          _report.WriteLine(Strings.GetString("STR_RC_UNABLE_CONVTIMER_NO_INTERVAL"));
          return false;
        }

        scheduleItemInfo = new ScheduleItemEveryNHoursInfo(dbTimer.hours);
      }
      else if (FlagUtility.IsFlagSet(dbTimer.flags, TimerFlags.EveryNDaysTimer)) {
        if (dbTimer.days == 0) {
          _report.WriteLine(Strings.GetString("STR_RC_UNABLE_CONVTIMER_NO_INTERVAL"));
          return false;
        }

        scheduleItemInfo = new ScheduleItemEveryNDaysInfo(dbTimer.days, 9, 0);
      }
      else if (FlagUtility.IsFlagSet(dbTimer.flags, TimerFlags.EveryNBusinessDaysTimer)) {
        if (dbTimer.days == 0) {
          _report.WriteLine(Strings.GetString("STR_RC_UNABLE_CONVTIMER_NO_INTERVAL"));
          return false;
        }

        // Business-day intervals need the life cycle's calendar. A calendar ID of 0 is treated as
        // missing, and the context caches the lookup per life cycle.
        var calendarId = context.GetCalendarIDForLifeCycle(dbTimer.scope);
        if (calendarId == 0) {
          _report.WriteLine(Strings.GetString("STR_RC_UNABLE_CONVTIMER_NO_CALENDAR"));
          return false;
        }

        scheduleItemInfo = new ScheduleItemEveryNBusinessDaysInfo(dbTimer.days, 9, 0, calendarId);
      } 
      else {
        // This branch is reached when the Every flag is set but no interval sub-flag is.
        _report.WriteLine(Strings.GetString("STR_RC_UNABLE_CONVTIMER_CONFIG_NOT_VALID"));
        return false;
      }

      var adHocScheduleInfo = new ScheduleInfo(true);
      adHocScheduleInfo.AddItem(scheduleItemInfo);
      toTaskInfo.AdhocSchedules.Add(adHocScheduleInfo);
      return true;
    }

    private bool ConvertAfterTimeInQueueTimer(WFTimerToSchedulerTaskConverterContext context, lctimer dbTimer, TaskInfo toTaskInfo) {
      Guard.DoNotVerify(context);
      Guard.DoNotVerify(dbTimer);
      Guard.DoNotVerify(toTaskInfo);

      // For these timers let's just do a schedule on every 5 minutes so it gets picked up

      ScheduleItemBaseInfo scheduleItemInfo = new ScheduleItemEveryNMinutesInfo(5);

      // This conversion never fails and does not read the timer's own time fields.
      var adHocScheduleInfo = new ScheduleInfo(true);
      adHocScheduleInfo.AddItem(scheduleItemInfo);
      toTaskInfo.AdhocSchedules.Add(adHocScheduleInfo);
      return true;
    }

    private bool ConvertExecutionWindows(WFTimerToSchedulerTaskConverterContext context, lctimer dbTimer, TaskInfo toTaskInfo) {
      Guard.DoNotVerify(context);
      Guard.DoNotVerify(dbTimer);
      Guard.DoNotVerify(toTaskInfo);

      // Timers without the window flag get no execution window, and this counts as success.
      if (!FlagUtility.IsFlagSet(dbTimer.flags, TimerFlags.ExecuteWithinAWindow)) {
        return true;
      }

      // Only Every and AfterTimeInQueue timers get a window here. At-certain-time timers with the
      // flag return true with no window set.
      if (!(FlagUtility.IsFlagSet(dbTimer.flags, TimerFlags.EveryTimer) || FlagUtility.IsFlagSet(dbTimer.flags, TimerFlags.AfterTimeInQueueTimer))) {
        return true; // we find other ways to handle these
      }

      // The restrict flag decides whether execution stops as soon as a window ends.
      var executionWindowInfo = new ExecutionWindowInfo {
        StopImmediatelyAtEnd = FlagUtility.IsFlagSet(dbTimer.flags, TimerFlags.RestrictExecutionWithinWindow)
      };

      var execWindows = _dataAccess.GetExecWndEntriesForTimer(_session.DataSourceName, dbTimer.timernum);
      foreach (var execWnd in execWindows) {
        var item = new ExecutionWindowItemInfo();

        // Only the hours and minutes of each stored start and end are carried over. For example,
        // 08:30 to 17:00 becomes a start of 8:30 and an end of 17:00, built by
        // CreateDateTimeFromTime.
        var startTime = SchedulerCommonUtils.CreateDateTimeFromTime(execWnd.StartTime.Hours, execWnd.StartTime.Minutes);
        var endTime = SchedulerCommonUtils.CreateDateTimeFromTime(execWnd.EndTime.Hours, execWnd.EndTime.Minutes);

        var daysOfWeekFlags = new[] {
          new { Flag = ExecutionWindow.ExecutionDayFlags.Monday,   DOW = Common.Core.Scheduler.Flags.DayOfWeekFlags.Monday },
          new { Flag = ExecutionWindow.ExecutionDayFlags.Tuesday,  DOW = Common.Core.Scheduler.Flags.DayOfWeekFlags.Tuesday },
          new { Flag = ExecutionWindow.ExecutionDayFlags.Wednesday,DOW = Common.Core.Scheduler.Flags.DayOfWeekFlags.Wednesday },
          new { Flag = ExecutionWindow.ExecutionDayFlags.Thursday, DOW = Common.Core.Scheduler.Flags.DayOfWeekFlags.Thursday },
          new { Flag = ExecutionWindow.ExecutionDayFlags.Friday,   DOW = Common.Core.Scheduler.Flags.DayOfWeekFlags.Friday },
          new { Flag = ExecutionWindow.ExecutionDayFlags.Saturday, DOW = Common.Core.Scheduler.Flags.DayOfWeekFlags.Saturday },
          new { Flag = ExecutionWindow.ExecutionDayFlags.Sunday,   DOW = Common.Core.Scheduler.Flags.DayOfWeekFlags.Sunday }
        };

        var hasDays = false;
        long flags = 0;

        foreach (var daysOfWeekInfo in daysOfWeekFlags) {
          if (FlagUtility.IsFlagSet(execWnd.ExecutionDay, daysOfWeekInfo.Flag)) {
            flags = FlagUtility.SetFlag(flags, daysOfWeekInfo.DOW, true);
            hasDays = true;
          }
        }

        // Windows with no day bit are dropped without a report line. A window with Monday to
        // Friday set gets those five scheduler day bits in DaysOfWeekFlags.
        if (hasDays) {
          item.StartTime = startTime;
          item.EndTime = endTime;
          item.DaysOfWeekFlags = flags;

          executionWindowInfo.Add(item);
        }
      }

      // If no windows were stored, or every window was dropped, the task keeps no execution window
      // and false is returned.
      if (!executionWindowInfo.Items.Any()) {
        _report.WriteLine(Strings.GetString("STR_RC_UNABLE_CONVTIMER_EXECWND_INVALID"));
        return false;
      }

      toTaskInfo.AdhocExecutionWindow = executionWindowInfo;
      return true;
    }

    /// <summary>
    /// Gets user group IDs assigned to relevant queue IDs and assigns those to the task
    /// </summary>
    private bool AssignUserGroups(WFTimerToSchedulerTaskConverterContext context, lctimer dbTimer, TaskInfo toTaskInfo) {
      Guard.DoNotVerify(context);
      Guard.DoNotVerify(dbTimer);
      Guard.DoNotVerify(toTaskInfo);

      var queueIds = _dataAccess.GetQueueIdsContainingTimer(_session.DataSourceName, dbTimer.timernum);

      // Each queue's group set comes from the context cache, so a queue that holds many timers is
      // queried only once per run.
      foreach (var containingQueue in queueIds) {
        var queueUGroups = context.GetUserGroupsAssignedToQueue(containingQueue);
        toTaskInfo.AsignedUserGroupIDs.AddRange(queueUGroups);
      }

      // This step always succeeds; a timer that is in no queue simply gets no user groups.
      return true;
    }

    #endregion

    /* ================================================================ */
    #region static methods / static fields
    /* ================================================================ */

    static private int MaxTaskNameLength = 100;

    private bool TryCreateTaskName(WFTimerToSchedulerTaskConverterContext context, lctimer dbTimer, out string name) {
      Guard.DoNotVerify(context);
      Guard.DoNotVerify(dbTimer);

      // The life cycle ID is taken from the timer's scope field, and its name comes from the
      // context cache.
      var lifeCycleName = context.GetLifeCycleName(dbTimer.scope);

      // we create a name for the task based on the trigger and lifecycle with a (x) on it for uniqueness
      var taskBaseName = dbTimer.timername + " : " + lifeCycleName;
      // The base name is cut to 100 characters before numbering, so a 120-character base keeps its
      // first 100.
      if (taskBaseName.Length > MaxTaskNameLength) {
        taskBaseName = taskBaseName.Substring(0, MaxTaskNameLength);
      }

      // Each candidate name is checked against existing task names through the scheduler API.
      name = CreateUniqueName(MaxTaskNameLength, taskBaseName, delegate (string testName) {
        return context.SchedulerAPI.IsTaskNameInUse(testName, 0);
      });

      // An empty result means all 101 candidates were already in use.
      if (string.IsNullOrWhiteSpace(name)) {
        return false;
      }

      return true;
    }

    /// <summary>
    /// Tries startingName first, then startingName with (1) up to (100) appended. It returns the
    /// first candidate for which the predicate returns false, or an empty string if the predicate
    /// returns true for all of them.
    /// </summary>
    public static string CreateUniqueName(int maxNameLength, string startingName, Predicate<string> fnIsNameUnique) {
      Guard.DoNotVerify(maxNameLength);
      Guard.DoNotVerify(startingName);
      Guard.DoNotVerify(fnIsNameUnique);

      const int MaxTestIteration = 100;

      // i runs from 0 to 100 inclusive, so up to 101 names are tested.
      for (var i = 0; i <= MaxTestIteration; i++) {
        string testName;
        if (i == 0) {
          testName = startingName;
        }
        else {
          testName = AppendNumberInBracketsToString(startingName, maxNameLength, i);
        }

        // A candidate is accepted when fnIsNameUnique returns false. TryCreateTaskName passes an
        // in-use check here, so the first name not in use is chosen.
        var unique = !fnIsNameUnique(testName);

        if (unique) {
          return testName;
        }
      }

      return string.Empty;
    }

    /// <summary>
    /// Appends "(number)" and keeps the total within maxLength by trimming the end of baseName.
    /// </summary>
    public static string AppendNumberInBracketsToString(string baseName, int maxLength, int number) {
      Guard.DoNotVerify(baseName);
      Guard.DoNotVerify(maxLength);
      Guard.DoNotVerify(number);

      var numberString = string.Format("({0})", number);
      // Returns null when the bracketed number alone is longer than maxLength, for example
      // maxLength 2 with "(5)".
      if (maxLength - numberString.Length < 0) {
        return null;
      }

      // Example: with maxLength 100 and number 3, "(3)" takes 3 characters. A 100-character base
      // is cut to 97, giving exactly 100, while a 40-character base gets "(3)" appended whole.
      if (baseName.Length < maxLength - numberString.Length) {
        return string.Format("{0}{1}", baseName, numberString);
      }

      return string.Format("{0}{1}", baseName.Substring(0, maxLength - numberString.Length), numberString);
    }

    #endregion

    /* ================================================================ */
    #region Private fields
    /* ================================================================ */

    private readonly Session _session;
    private readonly long[] _timerIds;
    private readonly bool _createSchedulerTasks;
    private readonly ConversionReport _report;
    /// <summary>
    /// This is the only mutable field. Convert resets it and ConvertTimer reads it for progress
    /// reporting.
    /// </summary>
    private int _processedCount;
    private readonly IWFTimerSchedulerConversionDataAccess _dataAccess;

    #endregion
  }
}

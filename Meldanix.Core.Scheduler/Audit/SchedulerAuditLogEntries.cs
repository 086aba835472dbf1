/*
 * Records scheduler audit events: for each event kind there is one small subclass of
 * SchedulerLogEntry whose constructor only stores its Actions code in Action, so an entry's event
 * type is fixed by its class. SchedulerAuditLog holds static factory methods that callers use
 * instead of building entries themselves. Each method gets a typed entry from
 * AuditEntry.NewEntry<T>(session), fills only the ids, names, params and flags that matter for
 * that event, and calls Save last. The order is always create, fill, then Save, so every value is
 * on the row before it is persisted.
 */
using System;

using Meldanix.Common.Core.ChangeControl;

namespace Meldanix.Core.Scheduler.Audit;

#region task entries

/// <summary>
/// Every class in these regions differs only in the Actions code its constructor stores. A new
/// event kind needs a new Actions value, a class like this one and a factory method in
/// SchedulerAuditLog.
/// </summary>
internal class TaskCreatedLogEntry : SchedulerLogEntry
{
  public TaskCreatedLogEntry()
  {
    // Action is a protected override on SchedulerLogEntry, so only a subclass can assign it.
    // Setting it here means no caller can log an entry under the wrong event type.
    Action = (long)Actions.TaskCreated;
  }
}

internal class TaskModifiedLogEntry : SchedulerLogEntry
{
  public TaskModifiedLogEntry()
  {
    Action = (long)Actions.TaskModified;
  }
}

internal class TaskDeletedLogEntry : SchedulerLogEntry
{
  public TaskDeletedLogEntry()
  {
    Action = (long)Actions.TaskDeleted;
  }
}

internal class TaskImportedLogEntry : SchedulerLogEntry
{
  public TaskImportedLogEntry()
  {
    Action = (long)Actions.TaskImported;
  }
}
#endregion

#region schedule entries

internal class ScheduleCreatedLogEntry : SchedulerLogEntry
{
  public ScheduleCreatedLogEntry()
  {
    Action = (long)Actions.ScheduleCreated;
  }
}

internal class ScheduleModifiedLogEntry : SchedulerLogEntry
{
  public ScheduleModifiedLogEntry()
  {
    Action = (long)Actions.ScheduleModified;
  }
}

internal class ScheduleDeletedLogEntry : SchedulerLogEntry
{
  public ScheduleDeletedLogEntry()
  {
    Action = (long)Actions.ScheduleDeleted;
  }
}

internal class ScheduleImportedLogEntry : SchedulerLogEntry
{
  public ScheduleImportedLogEntry()
  {
    Action = (long)Actions.ScheduleImported;
  }
}
#endregion

#region execution window templates entries

internal class ExecutionWindowCreatedLogEntry : SchedulerLogEntry
{
  public ExecutionWindowCreatedLogEntry()
  {
    Action = (long)Actions.ExecutionWindowCreated;
  }
}

internal class ExecutionWindowModifiedLogEntry : SchedulerLogEntry
{
  public ExecutionWindowModifiedLogEntry()
  {
    Action = (long)Actions.ExecutionWindowModified;
  }
}

internal class ExecutionWindowDeletedLogEntry : SchedulerLogEntry
{
  public ExecutionWindowDeletedLogEntry()
  {
    Action = (long)Actions.ExecutionWindowDeleted;
  }
}

internal class ExecutionWindowImportedLogEntry : SchedulerLogEntry
{
  public ExecutionWindowImportedLogEntry()
  {
    Action = (long)Actions.ExecutionWindowImported;
  }
}
#endregion

#region association entries

/// <summary>
/// Association entries link two objects: the factory methods store the task id together with either
/// a schedule id or an execution window id.
/// </summary>
internal class TaskScheduleModifiedLogEntry : SchedulerLogEntry
{
  public TaskScheduleModifiedLogEntry()
  {
    Action = (long)Actions.TaskScheduleModified;
  }
}

internal class TaskExecutionWindowModifiedLogEntry : SchedulerLogEntry
{
  public TaskExecutionWindowModifiedLogEntry()
  {
    Action = (long)Actions.TaskExecutionWindowModified;
  }
}
#endregion

#region other task entries

/// <summary>
/// Error, enable, cancel, group and manual-run events all key on TaskID. Some of them also carry
/// ScheduleID, TaskGroupID, Param1 or Flags, as set by their factory methods.
/// </summary>
internal class TaskErrorLogEntry : SchedulerLogEntry
{
  public TaskErrorLogEntry()
  {
    Action = (long)Actions.TaskError;
  }
}

internal class TaskErrorClearedLogEntry : SchedulerLogEntry
{
  public TaskErrorClearedLogEntry()
  {
    Action = (long)Actions.TaskErrorCleared;
  }
}

internal class TaskEnabledLogEntry : SchedulerLogEntry
{
  public TaskEnabledLogEntry()
  {
    Action = (long)Actions.TaskEnabled;
  }
}

internal class TaskDisabledLogEntry : SchedulerLogEntry
{
  public TaskDisabledLogEntry()
  {
    Action = (long)Actions.TaskDisabled;
  }
}

internal class TaskCancelledLogEntry : SchedulerLogEntry
{
  public TaskCancelledLogEntry()
  {
    Action = (long)Actions.TaskCancelled;
  }
}

internal class TaskAssignedToTaskGroupLogEntry : SchedulerLogEntry
{
  public TaskAssignedToTaskGroupLogEntry()
  {
    Action = (long)Actions.TaskAssignedToTaskGroup;
  }
}

internal class TaskRemovedFromTaskGroupLogEntry : SchedulerLogEntry
{
  public TaskRemovedFromTaskGroupLogEntry()
  {
    Action = (long)Actions.TaskRemovedFromTaskGroup;
  }
}

internal class TaskManualExecutionLogEntry : SchedulerLogEntry
{
  public TaskManualExecutionLogEntry()
  {
    Action = (long)Actions.TaskManuallyExecuted;
  }
}
#endregion

/// <summary>
/// Has only static members. The private constructor stops anyone creating an instance.
/// </summary>
public class SchedulerAuditLog
{
  private SchedulerAuditLog()
  {
  }

  /// <summary>
  /// A workflowTimerId of 0 means the task has no workflow timer. In that case Param1 and Flags are
  /// left as NewEntry returned them.
  /// </summary>
  internal static void CreateTaskCreatedEntry( Session session, long taskId, long workflowTimerId )
  {
    TaskCreatedLogEntry entry = Core.Audit.AuditEntry.NewEntry<TaskCreatedLogEntry>( session );
    entry.TaskID = taskId;
    // With a nonzero timer, for example 42, Param1 becomes 42 and Flags becomes WorkflowTimer.
    // Readers can then tell that Param1 holds a timer id. Flags is assigned outright, not OR-ed,
    // so any bits already set are replaced.
    if( workflowTimerId != 0 )
    {
      entry.Param1 = workflowTimerId;
      entry.Flags = (long)LogEntryFlags.WorkflowTimer;
    }

    // Save must come after every field is assigned. A field set after Save would not be on the
    // stored row.
    entry.Save();
  }

  public static void CreateTaskModifiedEntry( Session session, long taskId )
  {
    TaskModifiedLogEntry entry = Core.Audit.AuditEntry.NewEntry<TaskModifiedLogEntry>( session );
    entry.TaskID = taskId;
    entry.Save();
  }

  /// <summary>
  /// Unlike the modified entry, the deleted entry also stores the task name passed in, beside the
  /// id. The timer handling is the same as for task creation.
  /// </summary>
  public static void CreateTaskDeletedEntry( Session session, long taskId, string taskName, long workflowTimerId )
  {
    TaskDeletedLogEntry entry = Core.Audit.AuditEntry.NewEntry<TaskDeletedLogEntry>( session );
    entry.TaskID = taskId;
    entry.TaskName = taskName;
    if( workflowTimerId != 0 )
    {
      entry.Param1 = workflowTimerId;
      entry.Flags = (long)LogEntryFlags.WorkflowTimer;
    }

    entry.Save();
  }

  /// <summary>
  /// The import outcome is stored in Param1 as a ChangeAction code. Created maps to Create and
  /// Updated maps to Update.
  /// </summary>
  public static void CreateTaskImportedEntry( Session session, long taskId, string taskName, ImportAction importAction )
  {
    TaskImportedLogEntry entry = Core.Audit.AuditEntry.NewEntry<TaskImportedLogEntry>( session );
    entry.TaskID = taskId;
    entry.TaskName = taskName;
    // Any other ImportAction value matches no case, so Param1 is not set and the entry is saved
    // with whatever Param1 NewEntry gave it.
    switch( importAction )
    {
      case ImportAction.Created:
        entry.Param1 = (long)ChangeAction.Create;
        break;
      case ImportAction.Updated:
        entry.Param1 = (long)ChangeAction.Update;
        break;
    }

    entry.Save();
  }

  /// <summary>
  /// Stores both the task id and the schedule id, so the entry identifies which schedule the task
  /// was linked to.
  /// </summary>
  public static void CreateTaskScheduleModifiedLogEntry( Session session, long taskId, long scheduleId )
  {
    TaskScheduleModifiedLogEntry entry = Core.Audit.AuditEntry.NewEntry<TaskScheduleModifiedLogEntry>( session );
    entry.TaskID = taskId;
    entry.ScheduleID = scheduleId;
    entry.Save();
  }

  public static void CreateTaskExecutionWindowModifiedLogEntry( Session session, long taskId, long execWndId )
  {
    TaskExecutionWindowModifiedLogEntry entry = Core.Audit.AuditEntry.NewEntry<TaskExecutionWindowModifiedLogEntry>( session );
    entry.TaskID = taskId;
    entry.ExecutionWindowID = execWndId;
    entry.Save();
  }

  /// <summary>
  /// Convenience overload that forwards to the five-argument version with 0 as param1.
  /// </summary>
  public static void CreateTaskErrorLogEntry( Session session, long taskId, long scheduleId, string errorMessage )
  {
    CreateTaskErrorLogEntry( session, taskId, scheduleId, 0, errorMessage );
  }

  public static void CreateTaskErrorLogEntry( Session session, long taskId, long scheduleId, long param1, string errorMessage )
  {
    TaskErrorLogEntry entry = Core.Audit.AuditEntry.NewEntry<TaskErrorLogEntry>( session );
    entry.TaskID = taskId;
    entry.ScheduleID = scheduleId;
    // The message goes through MessageText, which keeps at most the first 255 characters and needs
    // a non-null string.
    entry.MessageText = errorMessage;
    entry.Save();
  }

  public static void CreateTaskErrorClearedLogEntry( Session session, long taskId )
  {
    TaskErrorClearedLogEntry entry = Core.Audit.AuditEntry.NewEntry<TaskErrorClearedLogEntry>( session );
    entry.TaskID = taskId;
    entry.Save();
  }

  public static void CreateTaskEnabledLogEntry( Session session, long taskId )
  {
    TaskEnabledLogEntry entry = Core.Audit.AuditEntry.NewEntry<TaskEnabledLogEntry>( session );
    entry.TaskID = taskId;
    entry.Save();
  }

  public static void CreateTaskDisabledLogEntry( Session session, long taskId, bool disabling )
  {
    TaskDisabledLogEntry entry = Core.Audit.AuditEntry.NewEntry<TaskDisabledLogEntry>( session );
    entry.TaskID = taskId;
    // Flags is set to Disabling on every call, whatever the arguments.
    entry.Flags = (long)LogEntryFlags.Disabling;
    entry.Save();
  }

  public static void CreateTaskCancelledLogEntry( Session session, long taskId )
  {
    TaskCancelledLogEntry entry = Core.Audit.AuditEntry.NewEntry<TaskCancelledLogEntry>( session );
    entry.TaskID = taskId;
    entry.Save();
  }

  /// <summary>
  /// TaskGroupID receives the group the task now belongs to, and Param1 receives fromTaskGroupId,
  /// the group it came from. Both ids are stored on one entry.
  /// </summary>
  public static void CreateTaskAssignedToTaskGroupLogEntry( Session session, long taskId, long taskGroupId, long fromTaskGroupId )
  {
    TaskAssignedToTaskGroupLogEntry entry = Core.Audit.AuditEntry.NewEntry<TaskAssignedToTaskGroupLogEntry>( session );
    entry.TaskID = taskId;
    entry.TaskGroupID = taskGroupId;
    entry.Param1 = fromTaskGroupId;
    entry.Save();
  }

  /// <summary>
  /// Stores only the task and the group it left. No Param1 is set, unlike the assignment entry.
  /// </summary>
  public static void CreateTaskRemovedFromTaskGroupLogEntry( Session session, long taskId, long taskGroupId )
  {
    TaskRemovedFromTaskGroupLogEntry entry = Core.Audit.AuditEntry.NewEntry<TaskRemovedFromTaskGroupLogEntry>( session );
    entry.TaskID = taskId;
    entry.TaskGroupID = taskGroupId;
    entry.Save();
  }

  public static void CreateTaskManualExecutionLogEntry( Session session, long taskId )
  {
    TaskManualExecutionLogEntry entry = Core.Audit.AuditEntry.NewEntry<TaskManualExecutionLogEntry>( session );
    entry.TaskID = taskId;
    entry.Save();
  }

  /// <summary>
  /// Internal, like task creation, so only code inside this assembly logs schedule creation. Only
  /// ScheduleID is filled.
  /// </summary>
  internal static void CreateScheduleCreatedEntry( Session session, long scheduleId )
  {
    ScheduleCreatedLogEntry entry = Core.Audit.AuditEntry.NewEntry<ScheduleCreatedLogEntry>( session );
    entry.ScheduleID = scheduleId;
    entry.Save();
  }

  public static void CreateScheduleModifiedEntry( Session session, long scheduleId )
  {
    ScheduleModifiedLogEntry entry = Core.Audit.AuditEntry.NewEntry<ScheduleModifiedLogEntry>( session );
    entry.ScheduleID = scheduleId;
    entry.Save();
  }

  /// <summary>
  /// The schedule name is stored in the SchedulerName property, which writes the schedulename
  /// column.
  /// </summary>
  public static void CreateScheduleDeletedEntry( Session session, long scheduleId, string scheduleName )
  {
    ScheduleDeletedLogEntry entry = Core.Audit.AuditEntry.NewEntry<ScheduleDeletedLogEntry>( session );
    entry.ScheduleID = scheduleId;
    entry.SchedulerName = scheduleName;
    entry.Save();
  }

  /// <summary>
  /// Uses the same ImportAction to ChangeAction mapping as task imports. Values other than Created
  /// and Updated leave Param1 unset.
  /// </summary>
  public static void CreateScheduleImportedEntry( Session session, long scheduleId, string scheduleName, ImportAction importAction )
  {
    ScheduleImportedLogEntry entry = Core.Audit.AuditEntry.NewEntry<ScheduleImportedLogEntry>( session );
    entry.ScheduleID = scheduleId;
    entry.SchedulerName = scheduleName;
    switch( importAction )
    {
      case ImportAction.Created:
        entry.Param1 = (long)ChangeAction.Create;
        break;
      case ImportAction.Updated:
        entry.Param1 = (long)ChangeAction.Update;
        break;
    }

    entry.Save();
  }

  /// <summary>
  /// Internal creation entry for an execution window. Only ExecutionWindowID is filled.
  /// </summary>
  internal static void CreateExecutionWindowCreatedEntry( Session session, long execWndId )
  {
    ExecutionWindowCreatedLogEntry entry = Core.Audit.AuditEntry.NewEntry<ExecutionWindowCreatedLogEntry>( session );
    entry.ExecutionWindowID = execWndId;
    entry.Save();
  }

  public static void CreateExecutionWindowModifiedEntry( Session session, long execWndId )
  {
    ExecutionWindowModifiedLogEntry entry = Core.Audit.AuditEntry.NewEntry<ExecutionWindowModifiedLogEntry>( session );
    entry.ExecutionWindowID = execWndId;
    entry.Save();
  }

  /// <summary>
  /// Stores the window name with its id, just as task and schedule deletions store their names.
  /// </summary>
  public static void CreateExecutionWindowDeletedEntry( Session session, long execWndId, string execWndName )
  {
    ExecutionWindowDeletedLogEntry entry = Core.Audit.AuditEntry.NewEntry<ExecutionWindowDeletedLogEntry>( session );
    entry.ExecutionWindowID = execWndId;
    entry.ExecutionWindowName = execWndName;
    entry.Save();
  }

  /// <summary>
  /// Uses the same ImportAction mapping into Param1 as the task and schedule import entries.
  /// </summary>
  public static void CreateExecutionWindowImportedEntry( Session session, long execWndId, string execWndName, ImportAction importAction )
  {
    ExecutionWindowImportedLogEntry entry = Core.Audit.AuditEntry.NewEntry<ExecutionWindowImportedLogEntry>( session );
    entry.ExecutionWindowID = execWndId;
    entry.ExecutionWindowName = execWndName;
    switch( importAction )
    {
      case ImportAction.Created:
        entry.Param1 = (long)ChangeAction.Create;
        break;
      case ImportAction.Updated:
        entry.Param1 = (long)ChangeAction.Update;
        break;
    }

    entry.Save();
  }
}

/*
 * Maps one schedulerauditlog row (DataObject) onto the DBAuditBase audit API. Each public property
 * reads and writes a single column directly. Of the base audit properties, only user, time and
 * action map to columns; workstation, severity and trace level discard their values, and SubAction
 * always reads 0. The event date is stamped from the database clock in OnBeforeSave.
 */
using System;

using Meldanix.Core.Audit;
using Meldanix.Core.Scheduler.Data;
using Meldanix.Data;
using FenteLor;

namespace Meldanix.Core.Scheduler.Audit;

public class SchedulerLogEntry : DBAuditBase<schedulerauditlog>
{
  /// <summary>
  /// The event codes written to eventtype, one a SchedulerAuditLogEntries subclass.
  /// </summary>
  public enum Actions : long
  {
    TaskCreated = 1,
    TaskModified = 2,
    TaskDeleted = 3,
    TaskImported = 4,
    ScheduleCreated = 5,
    ScheduleModified = 6,
    ScheduleDeleted = 7,
    ScheduleImported = 8,
    ExecutionWindowCreated = 9,
    ExecutionWindowModified = 10,
    ExecutionWindowDeleted = 11,
    ExecutionWindowImported = 12,
    TaskScheduleModified = 13,
    TaskExecutionWindowModified = 14,
    TaskError = 15,
    TaskErrorCleared = 16,
    TaskEnabled = 17,
    TaskDisabled = 18,
    TaskCancelled = 19,
    TaskAssignedToTaskGroup = 20,
    TaskRemovedFromTaskGroup = 21,
    TaskManuallyExecuted = 22,
  }

  public SchedulerLogEntry()
  {
  }

  /// <summary>
  /// Wraps an existing row as DataObject instead of starting an empty entry.
  /// </summary>
  internal SchedulerLogEntry( schedulerauditlog dbObject )
  {
    DataObject = dbObject;
  }

  public long UserID
  {
    get => DataObject.usernum;
    set => DataObject.usernum = value;
  }

  /// <summary>
  /// Read-only here. eventdate is written only through LogTime or OnBeforeSave.
  /// </summary>
  public DateTime DateTime => DataObject.eventdate;

  public long Param1
  {
    get => DataObject.param1;
    set => DataObject.param1 = value;
  }

  public long Param2
  {
    get => DataObject.param2;
    set => DataObject.param2 = value;
  }

  public long Param3
  {
    get => DataObject.param3;
    set => DataObject.param3 = value;
  }

  public long TaskID
  {
    get => DataObject.schedtasknum;
    set => DataObject.schedtasknum = value;
  }

  public string TaskName
  {
    get => DataObject.schedtaskname;
    set => DataObject.schedtaskname = value;
  }

  public long ScheduleID
  {
    get => DataObject.schedulenum;
    set => DataObject.schedulenum = value;
  }

  public string SchedulerName
  {
    get => DataObject.schedulename;
    set => DataObject.schedulename = value;
  }

  public long ExecutionWindowID
  {
    get => DataObject.execwindtemplnum;
    set => DataObject.execwindtemplnum = value;
  }

  public string ExecutionWindowName
  {
    get => DataObject.execwindtemplname;
    set => DataObject.execwindtemplname = value;
  }

  public long TaskGroupID
  {
    get => DataObject.workerpoolnum;
    set => DataObject.workerpoolnum = value;
  }

  /// <summary>
  /// Values longer than 255 characters are cut to the first 255. For example, a 300-character
  /// message is stored as characters 0 to 254. The value must not be null, because its Length is
  /// read.
  /// </summary>
  public string MessageText
  {
    get => DataObject.schedeventmessage;
    set
    {
      if( value.Length > 255 )
      {
        DataObject.schedeventmessage = value.Substring( 0, 255 );
      }
      else
      {
        DataObject.schedeventmessage = value;
      }
    }
  }

  public long Flags
  {
    get => DataObject.flags;
    set => DataObject.flags = value;
  }

  #region hide parent properties that should not be settable outside of the data api

  /// <summary>
  /// UserId and the public UserID both write the same usernum column.
  /// </summary>
  protected sealed override long UserId
  {
    set => DataObject.usernum = value;
  }

  protected sealed override long WorkstationId
  {
    // nothing in scheduler-related events that lets us set the workstation id
    set { }
  }

  protected sealed override DateTime LogTime
  {
    set => DataObject.eventdate = value;
  }

  /// <summary>
  /// Severity and trace level have no column in this table, so assignments are dropped.
  /// </summary>
  protected sealed override long SeverityFlag
  {
    set { }
  }

  protected sealed override long TraceLvl
  {
    set { }
  }

  protected sealed override long Action
  {
    get => DataObject.eventtype;
    set => DataObject.eventtype = value;
  }

  protected sealed override long SubAction
  {
    // Scheduler events have no sub-action, so this always reads 0 and ignores writes.
    get => 0;
    set { }
  }

  #endregion

  #region overridden audit base overrides

  protected override void OnBeforeSave()
  {
    // Overwrites eventdate with the UTC time from the session's data source, so entries use the
    // database clock and not the local machine time. Any value set earlier through LogTime is
    // replaced.
    DataObject.eventdate = AdminDataAccess.GetUTCDatabaseTime( Session.DataSourceName );
  }

  #endregion
}

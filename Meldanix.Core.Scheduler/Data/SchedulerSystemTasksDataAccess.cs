/*
 * Database helpers for the reserved system task group and for system task lookup. The methods run
 * two static prebuilt queries through the DatabaseContext given to the constructor, and can create
 * the group row. An existence check returns true as soon as the query returns any row.
 */
using System.Linq;

using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Scheduler.Data;

internal class SchedulerSystemTasksDataAccess
{
  private readonly DatabaseContext _dbContext;

  public SchedulerSystemTasksDataAccess( DatabaseContext context )
  {
    _dbContext = context;
  }

  public bool DoesSystemTaskGroupExist()
  {
    return _dbContext.Execute( _doesSystemTaskGroupExistQuery ).Any();
  }

  public void CreateSystemTaskGroup()
  {
    // The id -2 here must match the constant in _doesSystemTaskGroupExistQuery. If they differ,
    // the existence check would never find the inserted group.
    var taskGroup = new schedulerworkerpool
    {
      workerpoolnum = -2,
      workerpoolname = "<System>",
      flags = 0
    };

    _dbContext.Insert( taskGroup, false );
  }

  public bool DoesSystemTaskExist( long taskID )
  {
    return _dbContext.Execute( _doesSystemTaskExistQuery, taskID ).Any();
  }

  #region private

  private static readonly IQuery _doesSystemTaskGroupExistQuery =
    Select.Columns( schedulerworkerpool.Columns.WORKERPOOLNUM ).From<schedulerworkerpool>()
          .Where.Column( schedulerworkerpool.Columns.WORKERPOOLNUM ).Equals.ConstantValue( -2L )
          .EndQuery;

  /// <summary>
  /// Equals.Value is a parameter slot, filled by the taskID that DoesSystemTaskExist passes to
  /// Execute.
  /// </summary>
  private static readonly IQuery _doesSystemTaskExistQuery =
    Select.Columns( schedulertask.Columns.SCHEDTASKNUM ).From<schedulertask>()
          .Where.Column( schedulertask.Columns.SCHEDTASKNUM ).Equals.Value
          .EndQuery;

  #endregion
}

using Meldanix.Common.Core.Scheduler;
using Meldanix.Core.Scheduler.Reports;
using Meldanix.Data;
using ISchedulerTaskConfiguration = Meldanix.Common.Core.Scheduler.ISchedulerTaskConfiguration;

namespace Meldanix.Core.Scheduler.Interfaces;

/// <summary>
/// Per-task-type metadata: availability, configuration storage, reporting and lookup of the
/// runnable task.
/// </summary>
public interface ISchedulerTaskMeta
{
  bool IsAvailableToUser( Session session );

  //If a task is a custom task or a macro this could return null if an error occured loading the task
  ISchedulable FindSchedulableTask( Session session, long taskId );

  ISchedulerTaskConfiguration GetTaskConfiguration( Session session, long taskId );

  /// <summary>
  /// Builds a configuration from an element rather than a stored task, so no task ID is needed.
  /// </summary>
  ISchedulerTaskConfiguration GetTaskConfiguration( Session session, Types.Element element );

  void SetTaskConfiguration( Session session, long taskId, ISchedulerTaskConfiguration configuration );

  void DeleteTaskConfiguration( Session session, long taskId );

  /// <summary>
  /// Implementations holding cached configuration should drop it for the named data source.
  /// </summary>
  void OnCacheReset( string dataSourceName );

  string GetLocalizedTaskTypeName();

  void WriteTaskConfigurationToReport( Session session, long taskId, ReportItemGroup report );

  string ProcessedCountLabel { get; }
}

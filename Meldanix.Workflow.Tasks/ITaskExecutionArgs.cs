/*
 * Context passed to ITaskTypeExecution's Execute and Resume: the current task, session, life
 * cycle, queue, work item, property bags and trace, with batch position given by IsFirstItem,
 * IsLastItem and BatchItemsRemaining. Besides these reads, add and remove pairs track documents
 * for automatic check-in and the primary items.
 */
using Meldanix.Workflow.PropertyBags;
using System.Collections.Generic;

namespace Meldanix.Workflow.Tasks;

public interface ITaskExecutionArgs
{
  long TaskID { get; }

  string TaskName { get; }

  ITask Task { get; }

  ISession Session { get; }

  long LifeCycleID { get; }

  ILifeCycle LifeCycle { get; }

  IQueue Queue { get; }

  ISessionPropertyBag SessionPropertyBag { get; }

  IScopedPropertyBag ScopedPropertyBag { get; }

  /// <summary>
  /// The only settable property; it holds an outcome such as True, False or Exception.
  /// </summary>
  LastExecutionStatus LastExecutionStatus { get; set; }

  ClientPlatforms ClientPlatform { get; }

  bool IsFirstItem { get; }

  bool IsLastItem { get; }

  IWorkflowTrace WorkflowTrace { get; }

  IWorkItem WorkItem { get; }

  bool IsKeywordsReadOnly { get; }

  long AssociatedPrimaryWorkItemID { get; }

  bool FromWorkFolder { get; }

  IEnumerable<SuspendedTaskType> AllowedSuspendedTaskTypes { get; }

  long BatchItemsRemaining { get; }

  IEnumerable<IWorkItem> CachedPrimaryWorkItems { get; }

  ITaskTypeService TaskTypeService { get; }

  void ClearWorkItemIsKeywordsReadOnlyCachedInfo();

  bool IsSuspendedTaskTypeSupportedByClient(SuspendedTaskType suspendedTaskType);

  void AddDocumentToAutoCheckInList(IDocument document);

  void RemoveDocumentFromAutoCheckInList(IDocument document);

  void AddPrimaryItem(IWorkItem item);

  void RemovePrimaryItem(IWorkItem item);

  T GetSuspendedTaskState<T>();

  /// <summary>
  /// Takes the task, its type service, its typed configuration and the suspended state as a string.
  /// </summary>
  void UpdateTaskInfo(ITask task, ITaskTypeService taskTypeService, ITaskTypeConfiguration configuration, string suspendedTaskState);
}

using System;
using System.Collections.Generic;

namespace Meldanix.Workflow.Tasks;

/// <summary>
/// Describes a task type to the designer and engine: identity, availability, supported content and
/// suspension kinds.
/// </summary>
public interface ITaskTypeService
{
  /// <summary>
  /// Returns false when no service of type T is available.
  /// </summary>
  bool TryResolve<T>(out T service) where T : class;

  /// <summary>Gets the ID of this task type.</summary>
  Guid ID { get; }

  /// <summary>Gets the name of this task type.</summary>
  string Name { get; }

  /// <summary>Gets a value indicating if the task type is an action.</summary>
  bool IsAction { get; }

  /// <summary>Gets related task types.</summary>
  Guid[] RelatedTaskTypes { get; }

  /// <summary>Gets a value indicating if the task type is obsolete.</summary>
  bool IsObsolete { get; }

  /// <summary>Gets the task's obsolete message.</summary>
  string IsObsoleteMessage { get; }

  /// <summary>
  /// Controls whether an obsolete task type may still be disabled.
  /// </summary>
  bool AllowDisableWhenObsolete { get; }

  /// <summary>Gets categories of this task type.</summary>
  Guid[] TaskTypeCategories { get; }

  /// <summary>Gets the environment(s) in which this task is available.</summary>
  TaskTypeAvailableIn AvailableIn { get; }

  /// <summary>Gets the help file name of this task type.</summary>
  string HelpFileName { get; }

  /// <summary>Gets the help file table of contents ID.</summary>
  long HelpTopicID { get; }

  /// <summary>
  /// Gets a value indicating what type of information to display to user regarding
  ///   this task's related item's configuration. This information includes related items that look
  ///   ahead, look at, and can be projected from (and their types), as well as caption fields.
  /// </summary>
  TaskTypeRelatedConfigurationInfoMode RelatedConfigurationMode { get; }

  SupportedWorkItemType[] SupportedRelatedWorkItemContentTypes { get; }

  SupportedWorkItemType[] SupportedWorkItemContentTypes { get; }

  /// <summary>
  /// The suspension kinds this task type may produce.
  /// </summary>
  SuspendedTaskType[] SupportedSuspendedTasks { get; }

  /// <summary>
  /// Gets the meta keywords associated to the task.
  /// These will be used by the server to return a list of tasks that can be filtered by
  ///   these keywords.
  /// </summary>
  IEnumerable<string> MetaKeywords { get; }

  /// <summary>
  /// Product areas that own this task type, used to sort and filter task types.
  /// </summary>
  TaskTypeOwner[] Owners { get; }

  /// <summary>
  /// entityTypeId defaults to 0 when no entity type applies.
  /// </summary>
  bool SupportsSourceContentType(WorkItemType contentType, long entityTypeId = 0L);

  bool SupportsRelatedContentType(WorkItemType contentType, long entityTypeId = 0L);
}

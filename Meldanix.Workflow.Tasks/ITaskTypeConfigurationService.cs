using System;

namespace Meldanix.Workflow.Tasks;

/// <summary>
/// Exposes the configuration class used by a task type.
/// </summary>
public interface ITaskTypeConfigurationService
{
  /// <summary>Gets a type of task's configuration.</summary>
  Type ConfigurationType { get; }
}

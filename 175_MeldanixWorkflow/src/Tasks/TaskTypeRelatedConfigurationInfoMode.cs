namespace Meldanix.Workflow.Tasks;

/// <summary>
/// Represents how the designer should show related configuration to the user.
/// </summary>
public enum TaskTypeRelatedConfigurationInfoMode
{
  /// <summary>
  /// No related configuration. Used with HandleAction.GetRelatedConfigurationType.
  ///   For actions, this can be used for cumulative and non-cumulative actions.
  /// </summary>
  None,
  /// <summary>
  /// The addin is an action which executes on each item in the queue individually
  /// and also uses its related items in that execution.
  /// </summary>
  ExecutesOnRelatedItems,
  /// <summary>
  /// Used with HandleAction.GetRelatedConfigurationType. For actions, this is
  ///   used for cumulative and non-cumulative actions, as well as rules.
  /// </summary>
  Other,
}

using System;

namespace Meldanix.Workflow {
  /// <summary>
  /// Interface for WFAction.
  /// Represents an action that wraps an action task configuration.
  /// </summary>
  public interface IAction : IActionOrRule {
    /// <summary>
    /// Type of the action: the ID of its action task type.
    /// </summary>
    Guid Type { get; }

    /// <summary>
    /// Rule checked before the action runs; null when the action has none.
    /// </summary>
    IRule PreActionRule { get; }
  }
}

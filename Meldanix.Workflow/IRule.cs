using Meldanix.Data;
using Meldanix.Workflow.Tasks;
using System;

namespace Meldanix.Workflow {
  /// <summary>
  /// Interface for WFRule.
  /// Represents a rule that wraps a rule task configuration.
  /// </summary>
  public interface IRule : IActionOrRule {
    /// <summary>
    /// Type of the rule.  This corresponds to the name of the <see cref="IRuleTaskTypeConfigurationFactory"/> that creates the configuration for this rule.
    /// </summary>
    Guid Type { get; }
    /// <summary>
    /// ID of the owning lifecycle, if any.
    /// </summary>
    long LifeCycleID { get; }
    /// <summary>
    /// Task list assigned to the Performed On True branch.
    /// Can be empty.
    /// </summary>
    ITaskList OnTrueTaskList { get; }
    /// <summary>
    /// Task list assigned to the Performed On False branch.
    /// Can be empty.
    /// </summary>
    ITaskList OnFalseTaskList { get; }
  }
}

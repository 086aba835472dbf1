namespace Meldanix.Core.Workflow.Tasks.EPlan.Actions.SetValue
{
  using Meldanix.Common;
  using Meldanix.Core.Workflow.Tasks.Configuration.EPlan.Actions.SetValue;
  using Meldanix.Workflow.Tasks;

  /// <summary>Action execution for eplan set value.</summary>
  /// <seealso cref="Meldanix.Core.Workflow.Tasks.Entity.Actions.SetValue.Execution{Configuration}" />
  internal class Execution : Meldanix.Core.Workflow.Tasks.Entity.Actions.SetValue.Execution<Configuration>
  {
    /// <summary>Initializes a new instance of the <see cref="Execution" /> class.</summary>
    /// <param name="taskExecutionUtils">The task execution utilities.</param>
    public Execution(ITaskExecutionUtils taskExecutionUtils)
        : base(taskExecutionUtils)
    {
      // Repeats the null check the base may also make, so this type throws on null itself.
      Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof (taskExecutionUtils));
    }
  }
}

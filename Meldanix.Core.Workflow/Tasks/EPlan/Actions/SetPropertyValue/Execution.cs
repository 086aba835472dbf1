namespace Meldanix.Core.Workflow.Tasks.EPlan.Actions.SetPropertyValue
{
  using Meldanix.Common;
  using Meldanix.Core.Workflow.Tasks.Configuration.EPlan.Actions.SetPropertyValue;
  using Meldanix.Core.Workflow.Tasks.Entity.Actions.SetPropertyValue;
  using Meldanix.Workflow.Services;
  using Meldanix.Workflow.Tasks;

  /// <summary>Action execution for eplan set property value.</summary>
  /// <seealso cref="Meldanix.Core.Workflow.Tasks.Entity.Actions.SetPropertyValue.Execution{Configuration}" />
  internal class Execution : Meldanix.Core.Workflow.Tasks.Entity.Actions.SetPropertyValue.Execution<Configuration>
  {
    /// <summary>Initializes a new instance of the <see cref="Execution" /> class.</summary>
    /// <param name="taskExecutionUtils">The task execution utilities.</param>
    /// <param name="propertyBagService">The property bag service.</param>
    public Execution(ITaskExecutionUtils taskExecutionUtils, IPropertyBagService propertyBagService)
        : base(taskExecutionUtils, propertyBagService)
    {
      // Both services are forwarded to the base before these checks run.
      Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof (taskExecutionUtils));
      // Both arguments must be non-null for this type to throw on null itself.
      Guard.VerifyArgumentNotNull(propertyBagService, nameof (propertyBagService));
    }
  }
}

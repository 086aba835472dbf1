using Meldanix.Common;
using Meldanix.Core.Workflow.Tasks.Entity.Actions.SetPropertyValue;
using Meldanix.Workflow;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.AgendaManager.Actions.SetPropertyValue
{
    using Meldanix.Core.Workflow.Tasks.Configuration.AgendaManager.Actions.SetPropertyValue;

    /// <summary>
    /// Set-property-value action for agenda records; the property bag service is passed through to
    /// the generic entity action.
    /// </summary>
    internal class Execution
        : Entity.Actions.SetPropertyValue.Execution<Configuration>
    {
        /// <summary>
        /// Creates a new instance of the <see cref="Execution"/> type.
        /// </summary>
        /// <param name="taskExecutionUtils">The <see cref="ITaskExecutionUtils"/> instance to use.</param>
        /// <param name="propertyBagService">The <see cref="IPropertyBagService"/> instance to use.</param>
        public Execution(ITaskExecutionUtils taskExecutionUtils, IPropertyBagService propertyBagService) : base(taskExecutionUtils, propertyBagService)
        {
            Guard.VerifyArgumentNotNull<ITaskExecutionUtils>(taskExecutionUtils, "taskExecutionUtils");
            Guard.VerifyArgumentNotNull<IPropertyBagService>(propertyBagService, "propertyBagService");
        }

        // SDK Task Shell
    }
}

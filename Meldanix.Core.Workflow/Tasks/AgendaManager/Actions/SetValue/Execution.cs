using Meldanix.Common;
using Meldanix.Core.Workflow.Tasks.Entity.Actions.SetValue;
using Meldanix.Workflow;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.AgendaManager.Actions.SetValue
{
    using Meldanix.Core.Workflow.Tasks.Configuration.AgendaManager.Actions.SetValue;

    /// <summary>
    /// Set-value action for agenda records; all behaviour comes from the generic entity action.
    /// </summary>
    internal class Execution
        : Entity.Actions.SetValue.Execution<Configuration>
    {
        /// <summary>
        /// Creates a new instance of the <see cref="Execution"/> type.
        /// </summary>
        /// <param name="taskExecutionUtils">The <see cref="ITaskExecutionUtils"/> instance to use.</param>
        public Execution(ITaskExecutionUtils taskExecutionUtils) : base(taskExecutionUtils)
        {
            Guard.VerifyArgumentNotNull<ITaskExecutionUtils>(taskExecutionUtils, "taskExecutionUtils");
        }

        // SDK Task Shell
    }
}

using Meldanix.Common;
using Meldanix.Core.Workflow.Tasks.Entity.Rules.CheckValue;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.AgendaManager.Rules.CheckValue
{
    using Meldanix.Core.Workflow.Tasks.Configuration.AgendaManager.Rules.CheckValue;

    /// <summary>
    /// Check-value rule for agenda records; all checking comes from the generic entity rule.
    /// </summary>
    internal class Execution
        : Entity.Rules.CheckValue.Execution<Configuration>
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

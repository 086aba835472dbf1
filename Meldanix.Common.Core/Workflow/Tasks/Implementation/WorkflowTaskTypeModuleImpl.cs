using Meldanix.Common.Core.Workflow.Tasks.Services;

namespace Meldanix.Common.Core.Workflow.Tasks.Implementation
{
    /// <summary>
    /// The base of a task type module: it keeps the host's <see cref="IWorkflowModule"/> and the
    /// services the module registers.
    /// </summary>
    public class WorkflowTaskTypeModuleImpl : ServiceLocatorImpl, IWorkflowTaskTypeModule
    {
        private readonly IWorkflowModule _workflow;

        public WorkflowTaskTypeModuleImpl(IWorkflowModule workflowModule)
        {
            _workflow = workflowModule;
        }

        /// <summary>Gets the workflow host.</summary>
        public IWorkflowModule Workflow => _workflow;
    }
}

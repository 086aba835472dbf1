using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.CallWebServiceUsingSOAPToolkit;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CallWebServiceUsingSOAPToolkit
{
    /// <summary>
    /// Configuration service for task type
    /// </summary>
    internal class ConfigurationService : ConfigurationServiceBase<TaskConfiguration>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigurationService"/> class.
        /// </summary>
        /// <param name="module">The configuration module.</param>
        /// <param name="taskTypeService">The task type service.</param>
        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        /// <summary>
        /// Gets a value indicating whether the task supports reading/writing from its property bags.
        /// </summary>
        /// <value><c>true</c> if the task supports property bags; otherwise, <c>false</c>.</value>
        public override bool SupportsPropertyBags => true;
    }
}

using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Types;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks.Actions;
using Meldanix.Workflow.Tasks.Actions.CopyKeyword;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.
    Foundation.Actions.CopyKeyword
{
    /// <summary>
    /// Implements an <see cref="ITaskTypeConfigurationService2"/> for the
    /// Copy Keyword action.
    /// </summary>
    internal class ConfigurationService : ConfigurationServiceBase
        <TaskConfiguration>
    {
        /// <summary>
        /// Initializes a new <see cref="ConfigurationService" />.
        /// </summary>
        /// <param name="module"></param>
        /// <param name="taskTypeService"></param>
        public ConfigurationService(ConfigurationModule module,
            ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        /// <inheritdoc />
        public override bool SupportsPropertyBags => true;
    }
}

/*
 * Configuration service for the add-to-other-life-cycle action. It binds to that action's
 * TaskConfiguration type through the generic base and declares that the action supports property
 * bags.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;

using TaskConfig = Meldanix.Workflow.Tasks.Actions.AddItemToOtherLifeCycle.TaskConfiguration;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.AddItemToOtherLifeCycle
{
    internal class ConfigurationService : ConfigurationServiceBase<TaskConfig>
    {
        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService) : base(module, taskTypeService)
        {
        }

        public override bool SupportsPropertyBags => true;
    }
}

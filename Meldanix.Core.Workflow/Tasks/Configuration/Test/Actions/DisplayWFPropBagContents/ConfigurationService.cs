/*
 * Configuration service for the property bag display action. It uses TaskConfiguration from the
 * workflow tasks namespace and adds nothing to the base.
 */
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Test.Actions.DisplayWFPropBagContents;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Test.Actions.DisplayWFPropBagContents
{
    internal class ConfigurationService : ConfigurationServiceBase<TaskConfiguration>
    {
        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService) { }
    }
}

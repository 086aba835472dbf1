/*
 * Binds this action to its typed configuration class and overrides nothing, so defaults and all
 * other handling come from ConfigurationServiceBase.
 */
using Meldanix.Common.Core.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CreateAutofillKeySetRecord
{
    internal class ConfigurationService : ConfigurationServiceBase<global::Meldanix.Workflow.Tasks.Actions.CreateAutoFillRecord.TaskConfiguration>
    {
        public ConfigurationService(ConfigurationModule module, global::Meldanix.Workflow.Tasks.ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }
    }
}

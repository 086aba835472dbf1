/*
 * Provides the configuration service for the SAP create-work-item action by binding its
 * Configuration type to the generic base, adding no behavior of its own.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.SAP.Actions.CreateSAPWorkItem;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.SAP.Actions.CreateSAPWorkItem
{
    internal class ConfigurationService : ConfigurationServiceBase<Configuration>
    {
        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }
    }
}

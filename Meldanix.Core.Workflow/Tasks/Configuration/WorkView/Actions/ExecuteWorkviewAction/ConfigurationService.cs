/*
 * Configuration service for the Execute Workview Action task, binding the base WorkView
 * configuration service to this task's Configuration type.
 */
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Workflow.Tasks;
using Meldanix.Localization;
using Meldanix.Data;
using Meldanix.Configuration;
using Meldanix.Configuration.Repository;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.ExecuteWorkviewAction
{
    class ConfigurationService : WorkviewConfigurationServiceBase<Configuration>
    {
        /// <summary>
        /// Both arguments go straight to the base, and this class keeps no state of its own.
        /// </summary>
        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService) : base(module, taskTypeService) { }
        
        /// <summary>
        /// Declares that this service supports property bags.
        /// </summary>
        public override bool SupportsPropertyBags => true;
    }

}

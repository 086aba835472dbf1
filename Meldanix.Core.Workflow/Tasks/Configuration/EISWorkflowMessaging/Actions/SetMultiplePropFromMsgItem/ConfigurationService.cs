/*
 * Configuration service for the multiple-property task, bound to the Configuration type above; it
 * reports support for property bags and otherwise keeps the base class behavior.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.SetMultiplePropFromMsgItem
{
    internal class ConfigurationService :
        ConfigurationServiceBase<Configuration>
    {
        public ConfigurationService(
            ConfigurationModule module,
            ITaskTypeService taskTypeService) : base(module, taskTypeService)
        { }
        public override bool SupportsPropertyBags => true;
    }
}

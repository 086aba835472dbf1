/*
 * Configuration service for the property-exists rule that only declares property bag support and
 * otherwise keeps the base behavior.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Rules.PropertyExists;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.PropertyExists;

class ConfigurationService : ConfigurationServiceBase<TaskConfiguration>
{
    public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService)
        : base(module, taskTypeService)
    { }

    public override bool SupportsPropertyBags => true;
}

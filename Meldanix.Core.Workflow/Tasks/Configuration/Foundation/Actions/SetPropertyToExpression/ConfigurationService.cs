/*
 * Gives the set-property-to-expression action its TaskConfiguration-based configuration service,
 * with property bag support turned on.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetPropertyToExpression
{
    using Meldanix.Workflow.Tasks;
    using Meldanix.Workflow.Tasks.Actions.SetPropertyToExpression;

    class ConfigurationService : ConfigurationServiceBase<TaskConfiguration>
    {
        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        public override bool SupportsPropertyBags => true;
    }
}

/*
 * Configuration service for the evaluate-expression rule; it differs from the base only by
 * reporting that property bags are supported.
 */
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.EvaluateExpression
{
    internal class ConfigurationService : ConfigurationServiceBase<Meldanix.Workflow.Tasks.Rules.EvaluateExpression.TaskConfiguration>
    {
        public ConfigurationService( ConfigurationModule module, ITaskTypeService taskTypeService )
            : base( module, taskTypeService )
        {

        }

        public override bool SupportsPropertyBags
        {
            get { return true; }
        }
    }
}

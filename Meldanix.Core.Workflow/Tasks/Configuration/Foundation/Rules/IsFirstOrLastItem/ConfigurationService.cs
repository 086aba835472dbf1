/*
 * Configuration service for the first-or-last-item rule, adding nothing to the base class bound to
 * that rule's task configuration type.
 */
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.IsFirstOrLastItem
{
    internal class ConfigurationService : ConfigurationServiceBase<Meldanix.Workflow.Tasks.Rules.IsFirstOrLastItem.TaskConfiguration>
    {
        public ConfigurationService( ConfigurationModule module, ITaskTypeService taskTypeService )
            : base( module, taskTypeService )
        {

        }

    }
}

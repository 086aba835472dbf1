/*
 * Supplies the default configuration for the assigned-to-user rule, bound to that rule's task
 * configuration type.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.DocumentAssignedToUser
{
    internal class ConfigurationService : ConfigurationServiceBase<Meldanix.Workflow.Tasks.Rules.ItemAssignedToUser.TaskConfiguration>
    {
        public ConfigurationService( ConfigurationModule module, ITaskTypeService taskTypeService )
            : base( module, taskTypeService )
        {

        }

        public override void SetDefaultConfiguration( ConfigurationArgs args )
        {
            // QueueID starts as ItemID.None, which the validation service reports as an
            // unconfigured queue until one is chosen.
            args.Configuration.Set( "QueueID", ItemID.None );
        }
    }
}

/*
 * Sets the executed-in rule's default platform when a new configuration is created.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.ExecutedIn
{
    internal class ConfigurationService : ConfigurationServiceBase<Meldanix.Workflow.Tasks.Rules.ExecutedIn.TaskConfiguration>
    {
        public ConfigurationService( ConfigurationModule module, ITaskTypeService taskTypeService )
            : base( module, taskTypeService )
        {

        }

        public override void SetDefaultConfiguration( ConfigurationArgs args )
        {
            // Stored as a long, the type the report service reads it back as before casting to
            // Platforms.
            args.Configuration.Set( "Platform", ( long ) Platforms.Core );
        }
    }
}

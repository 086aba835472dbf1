/*
 * Writes the is-child-work-item rule's defaults through its typed configuration wrapper.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.IsChildWorkItem
{
    internal class ConfigurationService : ConfigurationServiceBase<Meldanix.Workflow.Tasks.Rules.IsChildWorkItem.TaskConfiguration>
    {
        public ConfigurationService( ConfigurationModule module, ITaskTypeService taskTypeService )
            : base( module, taskTypeService )
        {

        }

        public override void SetDefaultConfiguration( ConfigurationArgs args )
        {
            // The defaults are applied by the wrapper built over args.Configuration; the wrapper
            // itself is dropped once the call returns.
            IsChildWorkItemConfiguration configuration = new IsChildWorkItemConfiguration( args.Configuration );

            configuration.SetDefaultConfiguration();
        }
    }
}

/*
 * Gives each new check-out document configuration a DoCheckIn value of false, the value the report
 * service shows as its only checkbox.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Workflow.Tasks.Actions.CheckOutDocument;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CheckOutDocument
{
    internal class ConfigurationService : ConfigurationServiceBase<TaskConfiguration>
    {
        public ConfigurationService(ConfigurationModule module, Meldanix.Workflow.Tasks.ITaskTypeService taskTypeService)
            : base(module, taskTypeService) { }

        public override void SetDefaultConfiguration(ConfigurationArgs args)
        {
            args.Configuration.Set("DoCheckIn", false);
        }
    }
}

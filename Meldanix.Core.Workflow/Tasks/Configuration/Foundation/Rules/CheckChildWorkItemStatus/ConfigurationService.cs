using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.CheckChildWorkItemStatus
{
    internal class ConfigurationService : ConfigurationServiceBase<Meldanix.Workflow.Tasks.Rules.CheckChildWorkItemStatus.TaskConfiguration>
    {
        public ConfigurationService(
            ConfigurationModule module,
            Meldanix.Workflow.Tasks.ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        public override void SetDefaultConfiguration(ConfigurationArgs args)
        {
            // New rules default to checking for the in-progress status.
            args.Configuration.Set("IsInProgress", true);
        }
    }
}

using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.AuditSample
{
    internal class ConfigurationService : ConfigurationServiceBase<Meldanix.Workflow.Tasks.Rules.AuditSample.TaskConfiguration>
    {
        public ConfigurationService(
            ConfigurationModule module,
            Meldanix.Workflow.Tasks.ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        public override void SetDefaultConfiguration(ConfigurationArgs args)
        {
            // The value is stored as a long, matching how the report reads it. For example, 50
            // means half of items pass.
            args.Configuration.Set("PercentageToPass", 50L);
        }
    }
}

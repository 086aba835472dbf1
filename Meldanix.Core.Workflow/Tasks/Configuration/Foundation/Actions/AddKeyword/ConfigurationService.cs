/*
 * Configuration service for the add-keyword action, bound to its TaskConfiguration type. It starts
 * a new configuration in fixed-value mode.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.AddKeyword;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.AddKeyword
{
    internal class ConfigurationService : ConfigurationServiceBase<Meldanix.Workflow.Tasks.Actions.AddKeyword.TaskConfiguration>
    {
        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        public override void SetDefaultConfiguration(ConfigurationArgs args)
        {
            // The enum is stored as a long, matching how the report service reads NewValueSource
            // back.
            args.Configuration.Set("NewValueSource", (long)TaskConfiguration.AddTypeEnum.Set);
        }
    }
}

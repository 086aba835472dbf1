/*
 * Configuration service for the check-encoding rule. Its default configuration sets TextEncoding
 * to 0L, which the report service shows as the default label.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Unicode.Rules.CheckTextEncoding
{
    internal class ConfigurationService : ConfigurationServiceBase<Configuration>
    {
        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        public override void SetDefaultConfiguration(ConfigurationArgs args)
        {
            // Stored as a long so it matches the long read back by the report service.
            args.Configuration.Set("TextEncoding", 0L);
        }
    }
}

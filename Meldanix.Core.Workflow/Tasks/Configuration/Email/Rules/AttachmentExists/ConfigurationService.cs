/*
 * Sets the defaults for a new attachment-exists rule: test that an attachment exists, and ignore
 * embedded attachments.
 */
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Email.Rules.AttachmentExists
{
    internal class ConfigurationService : ConfigurationServiceBase<Configuration>
    {
        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        public override void SetDefaultConfiguration(global::Meldanix.Common.Core.Workflow.Tasks.ConfigurationArgs args)
        {
            // With false, the rule tests for presence. The report service shows true as "does not
            // exist".
            args.Configuration.Set(Constants.IsNotAttachmentExists, false);
            args.Configuration.Set("IncludeEmbedded", false);
        }
    }
}

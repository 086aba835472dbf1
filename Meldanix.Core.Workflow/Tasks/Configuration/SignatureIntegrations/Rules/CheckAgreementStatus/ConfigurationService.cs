/*
 * Seeds a new check-agreement-status rule with a SignatureStatus of 2. The value is stored as a
 * long, which is the type the report service reads back before casting it to ESignatureStatus.
 */
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.SignatureService.Common;
using Meldanix.Workflow.Tasks;
using static Meldanix.Common.Core.Workflow.TaskConfigurationExtensionMethods;

namespace Meldanix.Core.Workflow.Tasks.Configuration.SignatureIntegrations.Rules.CheckAgreementStatus
{
    class ConfigurationService : ConfigurationServiceBase<Configuration>
    {
        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService) : base(module, taskTypeService) { }

        public override void SetDefaultConfiguration(ConfigurationArgs args)
        {
            args.Configuration.Set("SignatureStatus", 2L);
        }
    }
}

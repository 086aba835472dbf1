/*
 * Configuration service for the 'Signature is Valid' rule, with all behaviour inherited from the
 * generic base bound to this rule's Configuration type.
 */
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.UnityForms.Rules.SignatureIsValid
{
    internal class ConfigurationService : ConfigurationServiceBase<Configuration>
    {
        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService) : base(module, taskTypeService)
        {
        }
    }
}

/*
 * Configuration services for the signature-is-valid-on-document rule, using this rule's
 * Configuration type with no overrides.
 */
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.DigitalSignatures.Rules.SignatureIsValidOnDocument
{
    internal class ConfigurationService : ConfigurationServiceBase<Configuration>
    {
        #region Constructors
        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        { }
        #endregion
    }
}

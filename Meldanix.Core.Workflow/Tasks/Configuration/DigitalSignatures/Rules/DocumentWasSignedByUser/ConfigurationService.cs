/*
 * Configuration services for the document-was-signed-by-user rule, with property bag support
 * turned on and a default signer type.
 */
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.DigitalSignatures.Rules.DocumentWasSignedByUser
{
    internal class ConfigurationService : ConfigurationServiceBase<Configuration>
    {
        #region Constructors

        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        { }

        public override bool SupportsPropertyBags => true;

        public override void SetDefaultConfiguration(Meldanix.Common.Core.Workflow.Tasks.ConfigurationArgs args)
        {
            // New rules default to a named user as the signer, stored as a long.
            args.Configuration.Set("SignedByType", (long)Core.Workflow.Common.Enumerations.SignedByType.User);
        }

        #endregion
    }
}

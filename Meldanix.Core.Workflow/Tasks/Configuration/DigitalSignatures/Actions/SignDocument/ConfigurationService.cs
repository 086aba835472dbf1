/*
 * Supplies configuration services for the sign-document action on top of
 * ConfigurationServiceBase<Configuration> and adds only a default value.
 */
using Meldanix.Workflow.Tasks;

using Meldanix.Core.Workflow.Tasks.Configuration.DigitalSignatures.Actions.SignDocument;
using Strings = Meldanix.Localization.Strings;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.DigitalSignatures.Actions.SignDocument
{
    internal class ConfigurationService : ConfigurationServiceBase<Configuration>
    {
        #region Constructors

        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        { }

        public override void SetDefaultConfiguration(ConfigurationArgs args)
        {
            // New configurations start with DoNotBreakProcessing set to false, under the same key
            // that Configuration reads in ConvertFromStudioTaskConfigurationOverride.
            args.Configuration.Set(Configuration.TaskConfigurationConstants.DoNotBreakProcessing, false);
        }

        #endregion
    }
}

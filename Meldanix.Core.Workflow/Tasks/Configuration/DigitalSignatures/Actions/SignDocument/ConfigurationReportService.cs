/*
 * Builds the configuration report for the sign-document action. The only report entry is a check
 * box with the localized do-not-break-processing label, showing the stored DoNotBreakProcessing
 * value.
 */
using System.Collections.Generic;

using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Core.Workflow.Tasks.Configuration.DigitalSignatures.Actions.SignDocument;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

using Strings = Meldanix.Localization.Strings;

namespace Meldanix.Core.Workflow.Tasks.Configuration.DigitalSignatures.Actions.SignDocument
{
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        #region Constructors

        public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService) :
            base(module, taskTypeService)
        {
        }
        #endregion

        #region Methods

        public override IEnumerable<ConfigReportSetting> GetSettingItems(ConfigurationArgs args)
        {
            bool doNotBreakProcessing;
            // The value comes from the generic configuration under the shared key, and the check
            // box shows whatever TryGetValue assigns to the out variable.
            args.Configuration.TryGetValue(Configuration.TaskConfigurationConstants.DoNotBreakProcessing, out doNotBreakProcessing);
            yield return new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_DO_NOT_BREAK_PROCESSING"), doNotBreakProcessing);
        }

        #endregion
    }
}

/*
 * Builds the report rows for the attachment-exists rule. It shows whether the rule tests that an
 * attachment exists or that none exists, and whether embedded attachments are included.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Workflow.Tasks;
using Meldanix.Localization;
using System.Collections.Generic;
using Meldanix.Common.Core.Repository.ConfigReport;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Email.Rules.AttachmentExists
{
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        public override IEnumerable<ConfigReportSetting> GetSettingItems(ConfigurationArgs args)
        {
            var reportItems = new List<ConfigReportSetting>();
            // ConfigurationService sets this key to false by default, which shows "exists". When
            // it is true, the row shows the negated form.
            args.Configuration.TryGetValue(Constants.IsNotAttachmentExists, out bool isNotAttachmentExists);
            reportItems.Add(new ConfigReportSettingNameValuePair(
                     Strings.GetString("STR_RC_TYPE"),
                     isNotAttachmentExists ? Strings.GetString("STR_DOES_NOT_EXIST") : Strings.GetString("STR_RC_EXISTS")));
            // This key is read by its literal name, because it is not defined in Constants. It
            // must match the key written by SetDefaultConfiguration.
            args.Configuration.TryGetValue("IncludeEmbedded", out bool includeEmbedded);
            reportItems.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_EML_INCLUDE_EMBEDDED_ATT"), includeEmbedded));

            return reportItems;
        }
    }
}

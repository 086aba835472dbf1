/*
 * Builds the configuration report for the append-to-message-text action. It first adds the
 * WorkView application and class rows from the base helper. Next comes the template text read from
 * the configuration's XML, and last a checkbox for clearing the existing text first.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.AppendToMessageText
{
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
        {
            var configReportSettingList = new List<ConfigReportSetting>();

            // The base helper supplies the application and class rows, so those rows always come
            // first.
            configReportSettingList.AddRange(await GetWVAppAndClassReportSettingsAsync(args, true));

            // If the XML cannot be loaded and null is returned, the template row is left out
            // entirely rather than shown empty.
            var xmlConfig = XMLSimpleConfig.LoadSimpleXMLConfig(args.Configuration);
            if (xmlConfig != null)
            {
                configReportSettingList.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_WV_TEXT_TO_APPEND"), xmlConfig["Template"]));
            }

            // A missing ClearMessageTextFirst reads as false and is still reported as an unchecked
            // box.
            args.Configuration.TryGetValue("ClearMessageTextFirst", out bool clearTextFirst);
            configReportSettingList.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_WV_CLR_MSG_TEXT_FIRST"), clearTextFirst));

            return configReportSettingList;
        }
    }
}

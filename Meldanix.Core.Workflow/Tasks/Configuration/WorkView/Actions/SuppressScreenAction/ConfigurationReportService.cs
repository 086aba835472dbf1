/*
 * Report for the suppress-screen-action task. It lists the WorkView application and class rows,
 * then one list row with the names of the configured screen actions, read through the base class's
 * screen action XML helper.
 */
using Meldanix.Common;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.SuppressScreenAction;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.SuppressScreenAction
{


    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        /// <inheritdoc />
        public
        override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
        {
            var items = new List<ConfigReportSetting>();

            items.AddRange(await GetWVAppAndClassReportSettingsAsync(args, true));

            var settingCfg = GetWVXmlScreenActionConfig(args);

            // Only the action names are reported, not their IDs, in the order the parsed
            // configuration returns them.
            items.Add(new ConfigReportSettingList(
                Strings.GetString("STR_WV_SCREEN_ACTION_LIST_TITLE"),
                settingCfg.ScreenActions.Select(o => o.Name)));

            return items;
        }
    }
}

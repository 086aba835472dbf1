/*
 * Builds the configuration report for this task as a single row. The row shows the display name of
 * the keyword type stored under KeywordTypeID, or an empty string when that id does not resolve to
 * a KeywordType.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Core.Workflow.Common.Enumerations;
using Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetKeywordSameAsEntryToQueueDate;
using Meldanix.Workflow.Tasks.Actions.SetKeywordSameAsEntryToQueueDate;
using Strings = Meldanix.Localization.Strings;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetKeywordSameAsEntryToQueueDate
{
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        public async override Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
        {
            var cfgItems = new List<ConfigReportSetting>();
            // KeywordTypeID is the only key read here, so the returned list always holds exactly
            // one row.
            var keywordType = await GetRepositoryItemFromConfigItemIDAsync<KeywordType>(args, "KeywordTypeID");
            cfgItems.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_KEYWORDTYPE"),
                keywordType != null ? await keywordType.GetDisplayNameAsync() : string.Empty));

            return cfgItems;
        }
    }
}

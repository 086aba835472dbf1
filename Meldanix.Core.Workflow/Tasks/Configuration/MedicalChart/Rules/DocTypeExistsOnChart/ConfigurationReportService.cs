/*
 * Produces the single report line for the document type rule. The DocumentType key is resolved to
 * a repository item through the base helper, and the line shows that item's awaited display name,
 * or an empty string when no item is found.
 */
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.MedicalChart.Rules.DocTypeExistsOnChart
{
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        { }

        public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
        {
            var configReportSettings = new List<ConfigReportSetting>();

            RepositoryItem docTypeRepoItem = await GetRepositoryItemFromConfigItemIDAsync(args, "DocumentType");

            // The second await runs only when the item is not null, because the conditional
            // operator evaluates just one branch.
            configReportSettings.Add(
                new ConfigReportSettingNameValuePair(
                Strings.GetString("STR_RC_DOCUMENTTYPE"),
                docTypeRepoItem != null ? await docTypeRepoItem.GetDisplayNameAsync() : string.Empty));

            return configReportSettings;
        }
    }
}

/*
 * Builds the configuration report for the related folder contains documents rule: a single
 * name-value row under the localized folder type label.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Rules.RelatedFolderContainsDocuments;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.RelatedFolderContainsDocuments;

/// <summary>
/// Builds the report entry that shows the configured folder type.
/// </summary>
class ConfigurationReportService : ConfigurationReportServiceBase
{
    public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService)
        : base(module, taskTypeService)
    { }

    public override async Task<IEnumerable<ConfigReportSetting>?> GetSettingItemsAsync(
        ConfigurationArgs args)
    {
        List<ConfigReportSetting> settingItems = new();
        // The base class helper resolves the stored FolderType item ID to a repository folder
        // type.
        var folderType = await GetRepositoryItemFromConfigItemIDAsync<Meldanix.Configuration.Repository.Items.FolderType>(args, nameof(TaskConfiguration.FolderType));
        // If no folder type is found, the row still appears but with an empty value in place of a
        // display name.
        settingItems.Add(new ConfigReportSettingNameValuePair(Meldanix.Localization.Strings.GetString("STR_RC_FOLDERTYPE"),
                                                              folderType is not null ? await folderType.GetDisplayNameAsync() : string.Empty));
        return settingItems;
    }
}

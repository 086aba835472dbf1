/*
 * Builds the configuration-report rows for the keyword-record rule: one row naming the configured
 * keyword record type, followed by the rows produced for its search criteria. The raw
 * configuration is read in two ways. It is converted into a typed TaskConfiguration for the search
 * criteria and keyword value settings, and it is also read directly for the "SearchKeyRecordID"
 * value.
 */
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Rules.KeywordRecordExists;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.KeywordRecordExists
{
  internal class ConfigurationReportService : ConfigurationReportServiceBase
  {
    public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService)
      : base(module, taskTypeService)
    {
    }

    public async override Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
    {
      var config = new TaskConfiguration();
      // The typed configuration exposes SearchCriteria and KeywordValueSettings, which the loop
      // below hands to the shared search-criteria helper.
      config.ConvertFromStudioTaskConfiguration(Meldanix.Common.Core.Workflow.TaskConfigurationSerializationContext.Instance, args.Configuration);

      List<ConfigReportSetting> returnList = new List<ConfigReportSetting>();
      Meldanix.Configuration.Repository.Repository repo = args.Repository as Meldanix.Configuration.Repository.Repository;

      Meldanix.Common.Core.Configuration.ItemID keyRecord;
      // The result of TryGetValue is not checked; if the key is absent, keyRecord keeps its
      // default value and is still passed to the lookup.
      args.Configuration.TryGetValue("SearchKeyRecordID", out keyRecord);
      // When the lookup returns null, the row shows an empty string instead of a display name.
      var keyType = await repo.TryGetRepositoryItemAsync<KeywordRecordType>(keyRecord);
      returnList.Add(new ConfigReportSettingNameValuePair(
        Strings.GetString("STR_RC_KEYWORDRECORD"),
        keyType == null ? string.Empty : await keyType.GetDisplayNameAsync()));

      // The search-criteria rows are appended after the keyword record row, so the record always
      // appears first in the report.
      foreach (var settingItem in await TasksUtils.GetSearchCriteriaSettingItemsAsync(
        repo,
        config.SearchCriteria,
        config.KeywordValueSettings))
      {
        returnList.Add(settingItem);
      }

      return returnList;
    }
  }
}

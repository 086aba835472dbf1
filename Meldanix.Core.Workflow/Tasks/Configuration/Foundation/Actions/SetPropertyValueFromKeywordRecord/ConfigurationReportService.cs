/*
 * Builds the configuration report rows for the set-property-value-from-keyword-record task. Most
 * values are read from the raw configuration by key. The configuration is also converted to the
 * typed TaskConfiguration, which supplies the search criteria rows. Rows are added in a fixed
 * order: property, keyword record, the search criteria rows, keyword type, then the set-to-all
 * checkbox. A missing or unresolved item shows an empty string instead of dropping its row.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.SetPropertyValueFromKeywordRecord;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetPropertyValueFromKeywordRecord
{
  internal class ConfigurationReportService : ConfigurationReportServiceBase
  {
    public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService) : base(module, taskTypeService)
    {
    }

    public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
    {
      TaskConfiguration config = new TaskConfiguration();

      // The typed copy is used only for SearchCriteria and KeywordValueSettings.
      config.ConvertFromStudioTaskConfiguration(TaskConfigurationSerializationContext.Instance, args.Configuration);

      List<ConfigReportSetting> resultList = new List<ConfigReportSetting>();
      // Cast to the concrete Repository class; any other implementation throws an
      // InvalidCastException here.
      Meldanix.Configuration.Repository.Repository repository = (Meldanix.Configuration.Repository.Repository)args.Repository;

      string propName;
      // The TryGetValue result is ignored. A missing key leaves propName null, and that is shown
      // as an empty string.
      args.Configuration.TryGetValue("PropertyName", out propName);
      resultList.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_PROPERTY"), propName == null ? string.Empty : propName));

      ItemID searchKeywordRecordID;
      KeywordRecordType keywordRecordType = null;
      if (args.Configuration.TryGetValue("SearchKeyRecordID", out searchKeywordRecordID))
      {
        // May return null, which the next statement turns into an empty display name.
        keywordRecordType = await repository.TryGetRepositoryItemAsync<KeywordRecordType>(searchKeywordRecordID);
      }

      resultList.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_KEYWORDRECORD"),
        keywordRecordType == null ? string.Empty :
          await keywordRecordType.GetDisplayNameAsync()));

      resultList.AddRange(await TasksUtils.GetSearchCriteriaSettingItemsAsync(repository, config.SearchCriteria,
        config.KeywordValueSettings));

      KeywordType keywordType = null;
      ItemID keywordTypeID;
      if (args.Configuration.TryGetValue("KeywordTypeID", out keywordTypeID))
      {
        // Passed CancellationToken.None, so this lookup cannot be cancelled.
        keywordType = await KeywordType.FromIDAsync(repository, keywordTypeID, CancellationToken.None);
      }

      resultList.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_KEYWORDTYPE"), keywordType == null ?
        string.Empty :
        await keywordType.GetDisplayNameAsync()));

      long setPropertyToAll;
      // Stored as a long, and any nonzero value counts as checked. A missing key leaves 0, which
      // shows unchecked.
      args.Configuration.TryGetValue("SetPropertyToAll", out setPropertyToAll);
      resultList.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_WF_SET_PROP_TO_ALL_KW_VALUE_INSTANCES"), setPropertyToAll != 0));

      return resultList;
    }
  }
}

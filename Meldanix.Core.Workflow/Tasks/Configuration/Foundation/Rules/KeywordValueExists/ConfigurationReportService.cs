/*
 * Builds the configuration-report rows for the keyword-value rule. The rows cover the keyword
 * type, whether the rule tests for presence or absence, and, for presence, the all-instances check
 * box. Values are read directly from the raw configuration by key rather than through a typed
 * configuration.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Localization;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.KeywordValueExists
{
  internal class ConfigurationReportService : ConfigurationReportServiceBase
  {
    public ConfigurationReportService(ConfigurationModule module, Meldanix.Workflow.Tasks.ITaskTypeService taskTypeService)
      : base(module, taskTypeService)
    {
    }

    public async override Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
    {
      List<ConfigReportSetting> settings = new List<ConfigReportSetting>();

      bool isKwtFromProp;
      // A missing "IsKwtFromProp" key leaves the flag false, so the report falls back to looking
      // up the stored keyword type ID.
      args.Configuration.TryGetValue("IsKwtFromProp", out isKwtFromProp);
      if (isKwtFromProp)
      {
        string kwtPropertyName;
        args.Configuration.TryGetValue("KwtPropertyName", out kwtPropertyName);
        // When the keyword type comes from a property, the row shows the property name through the
        // "from property" format string and makes no repository lookup.
        settings.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_KEYWORDTYPE"), Strings.GetString("STR_FROM_PROPERTY_PARAM", kwtPropertyName)));
      }
      else
      {
        // If the "KeywordTypeID" item cannot be resolved, the row shows an empty string.
        Meldanix.Configuration.Repository.Items.RepositoryItem item = await GetRepositoryItemFromConfigItemIDAsync(args, "KeywordTypeID");
        settings.Add(
          new ConfigReportSettingNameValuePair(
            Strings.GetString("STR_RC_KEYWORDTYPE"),
            item != null ? await item.GetDisplayNameAsync() : string.Empty));
      }

      bool exists;
      // A missing "Exists" key leaves exists false, so the row reports the does-not-exist case and
      // the check-box row below is left out.
      args.Configuration.TryGetValue("Exists", out exists);
      settings.Add(
        new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_TYPE"),
        exists ? Strings.GetString("STR_RC_KEYWORD_EXISTS") : Strings.GetString("STR_RC_KEYWORD_VALUE_DOES_NOT_EXIST")));

      // The all-instances option is reported only for the existence case; for the absence case it
      // has no row.
      if (exists)
      {
        bool allMiksInstances;
        args.Configuration.TryGetValue("AllMIKSInstances", out allMiksInstances);
        settings.Add(
          new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_WF_KEYWORD_PRESENT_ON_ALL_INSTANCES"), allMiksInstances));
      }

      return settings;
    }
  }
}

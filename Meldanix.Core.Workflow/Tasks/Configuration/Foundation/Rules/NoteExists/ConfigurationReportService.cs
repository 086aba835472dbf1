/*
 * Builds the configuration-report rows for the note rule: the note type, taken either from a
 * property or from the repository, and whether the rule tests for presence or absence. The typed
 * TaskConfiguration decides which branch runs. The repository branch looks the item up through the
 * raw "NoteType" key.
 */
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Rules.NoteExists;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.NoteExists
{
  internal class ConfigurationReportService : ConfigurationReportServiceBase
  {
    public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService)
      : base(module, taskTypeService)
    {
    }

    public async override Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
    {
      List<ConfigReportSetting> settings = new List<ConfigReportSetting>();

      TaskConfiguration configuration = new TaskConfiguration();
      configuration.ConvertFromStudioTaskConfiguration(
        Meldanix.Common.Core.Workflow.TaskConfigurationSerializationContext.Instance,
        args.Configuration);

      // When the note type comes from a property, only the property name is shown, through the
      // "from property" format string, and no repository lookup is made.
      if (configuration.IsNoteTypeIDFromProperty)
      {
        settings.Add(
          new ConfigReportSettingNameValuePair(
            Strings.GetString("STR_RC_WF_NOTE_TYPE"),
            Strings.GetString("STR_FROM_PROPERTY_PARAM", configuration.NoteTypeIDPropertyName)));
      }
      else
      {
        // The item is found through the "NoteType" key; a null item gives an empty display value.
        Meldanix.Configuration.Repository.Items.RepositoryItem item = await GetRepositoryItemFromConfigItemIDAsync(
          args,
          "NoteType");
        settings.Add(
          new ConfigReportSettingNameValuePair(
            Strings.GetString("STR_RC_WF_NOTE_TYPE"),
            item != null ? await item.GetDisplayNameAsync() : string.Empty));
      }

      // Only the IfNotExists behavior is reported as "does not exist"; every other RuleBehavior
      // value is reported as "exists".
      settings.Add(
        new ConfigReportSettingNameValuePair(
          Strings.GetString("STR_RC_TYPE"),
          configuration.RuleBehavior == TaskConfiguration.Behavior.IfNotExists ? Strings.GetString("STR_DOES_NOT_EXIST") : Strings.GetString("STR_RC_EXISTS")));

      return settings;
    }
  }
}

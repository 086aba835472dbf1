using System.Collections.Generic;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.SetPropertyValueToNoteContent;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetPropertyValueToNoteContent
{
  /// <summary>
  /// Report rows for the note content action, read from the shared typed configuration rather than
  /// from this service.
  /// </summary>
  internal class ConfigurationReportService : ConfigurationReportServiceBase
  {
    public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService) : base(module, taskTypeService)
    {
    }

    public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
    {
      List<ConfigReportSetting> resultList = new List<ConfigReportSetting>();

      TaskConfiguration config = new TaskConfiguration();
      config.ConvertFromStudioTaskConfiguration(TaskConfigurationSerializationContext.Instance, args.Configuration);

      // Note: The SetPropertyValueToNoteContent isn't necessarily Foundation specific even. There are multiple actions
      // which can set note content as the end result. The typed configuration is shared. So, we don't care about which
      // action type is making the call, just this one shared typed configuration. Hence, instead of using the instance
      // property values from this instance of ActionTypeService, we just use the typed configuration object.
      resultList.Add(new ConfigReportSettingNameValuePair(
          Strings.GetString("STR_RC_PROPERTY"),
              config.PropertyName));
      // The stored numeric note type ID is wrapped as a note type item ID so the report can
      // resolve its display name.
      resultList.Add(await ConfigReportSettingNameValuePair.CreateAsync(Strings.GetString("STR_RC_NOTETYPE"), args.Repository, new ItemID(RepositoryItemType.NoteType, config.NoteTypeID)));
      resultList.Add(new ConfigReportSettingCheckBox(
          Strings.GetString("STR_WF_ALL_NOTES_ARRAY"),
          config.SetPropertyToAll));

      return resultList;
    }
  }
}

/*
 * Builds the configuration report for the Check Document Tracking Status rule using the keys
 * declared on ConfigurationService. It always returns three rows in order: folder type, keywords
 * and status. A missing setting becomes a row with an empty value rather than being skipped, and
 * enum values are turned into localized labels so the report does not show raw numbers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Meldanix.Common.Core;
using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Workflow.Tasks;
using Strings = Meldanix.Localization.Strings;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foldering.Rules.CheckDocumentTrackingStatus
{
  /// <summary>
  /// Class for handling Check Document Tracking Status Task Config Reports
  /// </summary>
  internal class ConfigurationReportService
    : ConfigurationReportServiceBase
  {
    /// <summary>
    /// Initializes a ConfigurationReportService instance.
    /// </summary>
    /// <param name="module">
    /// The instance of the configuration module.
    /// </param>
    /// <param name="taskTypeService">
    /// The instance of the task type service.
    /// </param>
    public
      ConfigurationReportService
        (
          ConfigurationModule module,
          ITaskTypeService taskTypeService)
      : base (module, taskTypeService)
    {
    }

    /// <inheritdoc />
    public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(
      ConfigurationArgs args)
    {
      List<ConfigReportSetting> outList = new List<ConfigReportSetting>();

      string folderTypeName = string.Empty;
      // A null folder type item leaves the name empty, so the row still appears.
      Meldanix.Configuration.Repository.Items.FolderType ft =
        await GetRepositoryItemFromConfigItemIDAsync<Meldanix.Configuration.Repository.Items.FolderType>(args, ConfigurationService.FOLDER_TYPE_KEY);
      if(ft != null)
        folderTypeName = await ft.GetDisplayNameAsync();
      outList.Add(new ConfigReportSettingNameValuePair(Strings.GetString ("STR_RC_FOLDERTYPE"),
                                                       folderTypeName));
      
      if(args.Configuration.ContainsKey(ConfigurationService.ALL_OR_SELECTED__KEY))
      {
        // A stored 0 is reported as all keywords; any other value lists the individually selected
        // keyword types.
        if((long)args.Configuration[ConfigurationService.ALL_OR_SELECTED__KEY] == 0)
        {
          outList.Add(new ConfigReportSettingNameValuePair(Strings.GetString ("STR_RC_KEYWORDS"),
                                                       Strings.GetString ("STR_RC_ALL")));
        }
        else
        {
          // The selected IDs are resolved to repository items; an empty result is reported as a
          // blank keywords row rather than an empty list.
          RepositoryItem[] keywordTypes =
            await GetRepositoryItemsFromConfigItemIDAsync (args,
                                              ConfigurationService.KEYWORD_TYPES_KEY);
          // Each keyword type's display name is fetched asynchronously, and the names form a list
          // setting.
          if(keywordTypes.Length > 0)
            outList.Add(new ConfigReportSettingList(Strings.GetString ("STR_RC_KEYWORDS"),
                                                    await AsyncUtils.SelectAsync
                                                      (keywordTypes,
                                                      async kt =>
                                                        await kt.GetDisplayNameAsync())));
          else
            outList.Add(new ConfigReportSettingNameValuePair(Strings.GetString ("STR_RC_KEYWORDS"),
                                                       string.Empty));
            
        }
      }
      else
      {
        // With no all-or-selected choice stored, the keywords row is still emitted with an empty
        // value.
        outList.Add(new ConfigReportSettingNameValuePair(Strings.GetString ("STR_RC_KEYWORDS"),
                                                       string.Empty));
      }

      //Translate enums into strings so the config report doesn't show the enum value:
      if (args.Configuration.ContainsKey(ConfigurationService.DOC_TRACK_STATUS_KEY))
      {
        // The dictionary is handed over as key/value pairs; ToArray on the next line copies them
        // into the array the enum setting expects.
        IEnumerable<KeyValuePair<Meldanix.Common.Core.DocTrackStatus, string>> features = buildDocTrackStatusDict();
        // The stored value is cast directly to DocTrackStatus and paired with the labels from
        // buildDocTrackStatusDict.
        outList.Add(new ConfigReportSettingEnumNameValue<Meldanix.Common.Core.DocTrackStatus>(Strings.GetString("STR_RC_STATUS"), (Meldanix.Common.Core.DocTrackStatus) args.Configuration[ConfigurationService.DOC_TRACK_STATUS_KEY], features.ToArray()));
      }
      else
      {
        outList.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_STATUS"), string.Empty));
      }

      // The caller receives the three rows in the order they were added.
      return outList;
    }

    /// <summary>
    /// Returns a new map from each listed DocTrackStatus member to its localized label; NONE maps
    /// to an empty string, so a status left at its default reads as blank in the report.
    /// </summary>
    private Dictionary<Meldanix.Common.Core.DocTrackStatus, string> buildDocTrackStatusDict()
    {
      var features = new Dictionary<Meldanix.Common.Core.DocTrackStatus, string>
      {
        {Meldanix.Common.Core.DocTrackStatus.NONE, string.Empty},
        {Meldanix.Common.Core.DocTrackStatus.COMPLIANT, Strings.GetString("STR_UC_COMPLIANT")},
        {Meldanix.Common.Core.DocTrackStatus.COMPLIANT_GRACE, Strings.GetString("STR_RC_WF_COMPLIANTGRACE")},
        {Meldanix.Common.Core.DocTrackStatus.NONCOMPLIANT, Strings.GetString("STR_UC_COMPLIANCE_NONCOMPLIANT")},
        {Meldanix.Common.Core.DocTrackStatus.PENDING, Strings.GetString("STR_UC_COMPLIANCE_PENDINGUPDATE")},
        {Meldanix.Common.Core.DocTrackStatus.WARNING, Strings.GetString("STR_RC_WARNING")}
      };

      return features;
    }
    
  }
}

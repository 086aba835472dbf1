/*
 * Builds the configuration report rows for the DisplayURL action from its stored XML. It reports
 * the URL either as a property reference or as literal text. When parameters exist, it adds one
 * table with a name, type and value row for each parameter, and it resolves keyword type IDs to
 * display names through the repository.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Meldanix.Workflow.Shared.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.DisplayURL
{
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService)
          : base(module, taskTypeService)
        {
        }

        public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(
          ConfigurationArgs args)
        {
            List<ConfigReportSetting> configSettings = new List<ConfigReportSetting>();
            // Wrapping adds any missing Config, Settings, Parameters and URL elements to the
            // document it is given, so the reads below never meet a null node.
            DisplayUrlXmlConfig config = new DisplayUrlXmlConfig(args.Configuration.GetXmlDocument());
            bool urlFromProperty = false;
            // When this reads true, the URL comes from a named property; otherwise the literal URL
            // element text is reported.
            args.Configuration.TryGetValue("GetUrlFromProperty", out urlFromProperty);
            if (urlFromProperty)
            {
                string urlPropertyName = string.Empty;
                args.Configuration.TryGetValue("UrlPropertyName", out urlPropertyName);
                // The property name goes into the localized format string, so the row names the
                // property rather than showing a URL.
                configSettings.Add(new ConfigReportSettingNameValuePair(Strings.GetString("URL"), Strings.GetString("STR_FROM_PROPERTY_PARAM", urlPropertyName)));
            }
            else
                configSettings.Add(new ConfigReportSettingNameValuePair("URL", config.Url));
            // The table is added only when there is at least one parameter, so a configuration
            // without parameters reports just the URL row.
            if (config.UrlParameterList.Any<DisplayURLParameter>())
            {
                ConfigReportSettingTable paramTable = new ConfigReportSettingTable(Strings.GetString("STR_RC_WF_URL_PARAMTERS"), (IEnumerable<string>)new string[3]
                {
          Strings.GetString("STR_RC_NAME"),
          Strings.GetString("STR_RC_TYPE"),
          Strings.GetString("STR_RC_VALUE")
                });
                foreach (DisplayURLParameter displayUrlParameter in config.UrlParameterList)
                {
                    if (displayUrlParameter.MappingType == DisplayURLParameterMappingType.Keyword)
                    {
                        string keywordTypeName = string.Empty;
                        long keywordTypeId;
                        // A keyword parameter stores a keyword type ID as text. When the text is
                        // not a number, or the ID matches no repository item, the type column
                        // stays empty. For example, Value "12" looks up keyword type item 12 and
                        // shows its display name.
                        if (long.TryParse(displayUrlParameter.Value, out keywordTypeId))
                        {
                            RepositoryItem repositoryItem = await args.Repository.TryGetRepositoryItemAsync<RepositoryItem>(new ItemID(RepositoryItemType.KeywordType, keywordTypeId));
                            if (repositoryItem != null)
                                keywordTypeName = await repositoryItem.GetDisplayNameAsync();
                        }
                        paramTable.AddRow(new string[3]
                        {
              displayUrlParameter.ParameterName,
              Strings.GetString("STR_RC_KEYWORD_TYPE"),
              keywordTypeName
                        });
                    }
                    else if (displayUrlParameter.MappingType == DisplayURLParameterMappingType.Property)
                        paramTable.AddRow(new string[3]
                        {
              displayUrlParameter.ParameterName,
              Strings.GetString("STR_RC_PROPERTY"),
              displayUrlParameter.Value
                        });
                    else if (displayUrlParameter.MappingType == DisplayURLParameterMappingType.Const)
                        paramTable.AddRow(new string[3]
                        {
              displayUrlParameter.ParameterName,
              Strings.GetString("STR_RC_CONSTANT_VALUE"),
              displayUrlParameter.Value
                        });
                }
                // The table is appended after the URL row, so the report lists the URL first and
                // the parameter table second.
                configSettings.Add((ConfigReportSetting)paramTable);
            }
            return (IEnumerable<ConfigReportSetting>)configSettings;
        }
    }
}

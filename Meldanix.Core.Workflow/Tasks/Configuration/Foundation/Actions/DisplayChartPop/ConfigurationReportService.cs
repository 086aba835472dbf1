/*
 * Turns the chart-pop task's XML into report rows for the protocol, the checksum flag, the server
 * name and the virtual root, plus a table with one row per parameter. The XML is parsed through
 * Config, the same model the editor uses, so the report shows exactly what Config reads. Keyword
 * parameters are resolved against the repository, so the keyword's name is shown instead of its
 * stored ID.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Xml;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
using System;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.DisplayChartPop
{
    /// <summary>
    /// Class to generate the configuration items for this task
    /// </summary>
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        #region ConfigurationReportService
        public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService) :
            base(module, taskTypeService)
        {
        }

        #region ConfigurationReportServiceBase
        /// <summary>
        /// Builds a list of configuration report settings. 
        /// </summary>
        /// <param name="args">Arguments which contain references to the repository which contains the configuration as well as information about the 
        /// configuration</param>

        public async override Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
        {
            List<ConfigReportSetting> settingList = new List<ConfigReportSetting>();

            XmlDocument config = args.Configuration.GetXmlDocument();
            // Without an XML document no rows are built, and an empty list is returned.
            if (config != null)
            {
                Config task = new Config(config);
                // Display text is supplied for the Http and Https values only.
                settingList.Add(new ConfigReportSettingEnumNameValue<ProtocolType>(Strings.GetString("STR_RC_PROTOCOL")
                    , task.Protocol
                    , new KeyValuePair<ProtocolType, string>(ProtocolType.Http, Strings.GetString("http://"))
                    , new KeyValuePair<ProtocolType, string>(ProtocolType.Https, Strings.GetString("https://"))));
                settingList.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_VERIFY_CHECKSUM")
                    , task.VerifyChecksum));
                settingList.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_SERVER_NAME")
                    , task.ServerName));
                settingList.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_VIRTUAL_ROOT")
                    , task.VirtualRoot));

                ConfigReportSettingTable table = new ConfigReportSettingTable(Strings.GetString("STR_RC_WF_URL_PARAMTERS")
                    , new string[] { Strings.GetString("STR_RC_NAME"), Strings.GetString("STR_RC_TYPE"), Strings.GetString("STR_RC_VALUE") });
                foreach(ParameterInfo info in task.Parameters)
                {
                    // These defaults apply to any mapping type not matched below: the type column
                    // stays empty and the raw stored value is shown.
                    string mappingTypeAsString = string.Empty;
                    string value = info.Value;
                    switch(info.MappingType)
                    {
                        case MappingType.Keyword:
                            {
                                mappingTypeAsString = Strings.GetString("STR_RC_KEYWORDTYPE");
                                // The stored value must be numeric. Text such as "abc" makes
                                // Convert.ToInt64 throw, which ends the whole report call.
                                ItemID keywordID = new ItemID(RepositoryItemType.Keyword, Convert.ToInt64(info.Value));
                                var keyword = await args.Repository.TryGetRepositoryItemAsync<Meldanix.Configuration.Repository.Items.RepositoryItem>(keywordID);
                                // If no repository item exists for the ID, the row keeps the raw
                                // ID text, for example "42" instead of a name.
                                if (keyword != null)
                                {
                                    value = await keyword.GetNameAsync();
                                }
                                break;
                            }
                        case MappingType.Property:
                            {
                                mappingTypeAsString = Strings.GetString("STR_RC_PROPERTY");
                                break;
                            }
                        case MappingType.ConstantValue:
                            {
                                mappingTypeAsString = Strings.GetString("STR_RC_CONSTANT_VALUE");
                                break;
                            }
                    }
                    table.AddRow(info.Name, mappingTypeAsString, value);
                }
                settingList.Add(table);
            }

            return settingList;
        }
        #endregion ConfigurationReportServiceBase
        #endregion ConfigurationReportService
    }
}

/*
 * Builds the configuration report entries for the delete-object action according to where the
 * object to delete comes from. The current-object source yields a single type row. The property
 * source adds the property name and, when any exist, a section of WorkView application and class
 * settings.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.DeleteObject
{
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        /// <summary>
        /// Values match the stored ObjectDeleteSource number, so 1 selects the current object and 2
        /// the property source.
        /// </summary>
        public enum ObjectDeleteSourceType
        {
            CurrentObject = 1,
            IDFromPropertyValue = 2
        }

        public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        /// <inheritdoc />
        public async override Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
        {
            var resultList = new List<ConfigReportSetting>();

            args.Configuration.TryGetValue("ObjectDeleteSource", out long objectDeleteSource);
            // A missing key leaves 0, which matches no member, so the switch adds nothing and the
            // report is empty; the same holds for any other unknown number.
            var sourceType = (ObjectDeleteSourceType)objectDeleteSource;

            switch (sourceType)
            {
                case ObjectDeleteSourceType.CurrentObject:
                    resultList.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_TYPE"), Strings.GetString("STR_RC_CURRENT_ITEM")));
                    break;
                case ObjectDeleteSourceType.IDFromPropertyValue:
                    resultList.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_TYPE"), Strings.GetString("STR_RC_WF_GET_OBJECT_ID_FROM_PROPERTY")));

                    args.Configuration.TryGetValue("PropertyName", out string propertyName);
                    resultList.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_PROPERTY_NAME"), propertyName));

                    // get specific WV Class task args
                    var actionArgsList = await GetWVAppAndClassReportSettingsAsync(args);
                    // The section is omitted when the helper returns no settings.
                    if (actionArgsList.Any())
                    {
                        var section = new ConfigReportSettingSection(Strings.GetString("STR_WV_FROM_SPECIFIC_CLASS"));
                        section.Items.AddRange(actionArgsList);

                        resultList.Add(section);
                    }

                    break;
            }
            return resultList;
        }
    }
}

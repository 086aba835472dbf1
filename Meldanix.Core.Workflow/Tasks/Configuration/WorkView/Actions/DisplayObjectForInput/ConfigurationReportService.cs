/*
 * Builds the configuration report rows for a display-object-for-input task from its stored
 * settings. The object source is read as a long and cast to ObjectDisplaySourceType. The
 * current-item source adds a type row only, and the process-property source adds a type row and a
 * property-name row. Either source then asks the base class for application and class rows, and
 * groups them under one section when any come back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.DisplayObjectForInput;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.WorkView;
using ObjectDisplaySourceType = Meldanix.WorkView.ObjectDisplaySourceType;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.DisplayObjectForInput
{
    /// <summary>
    /// Builds the configuration report rows for the Display Object For Input action, in the same
    /// way as the Display Object report.
    /// </summary>
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        #region Constructor

        public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        #endregion

        #region Configuration Report Service
        public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
        {
            List<ConfigReportSetting> resultList = new List<ConfigReportSetting>();

            // If the lookup fails, the long keeps its default of 0.
            args.Configuration.TryGetValue(TaskTypeConfigurationKeys.ObjectDisplaySource, out long objectDisplaySource);
            // A missing key leaves 0, which is cast and compared like any other value; only the
            // two matched sources add rows.
            ObjectDisplaySourceType source = (ObjectDisplaySourceType)objectDisplaySource;
            if (source == ObjectDisplaySourceType.CurrentProcessItem)
            {
                resultList.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_TYPE"), Strings.GetString("STR_RC_CURRENT_ITEM")));
            }
            else if (source == ObjectDisplaySourceType.ProcessPropertyValue)
            {
                // The rows keep report order: the type row comes first, then the property name.
                resultList.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_TYPE"), Strings.GetString("STR_RC_WF_GET_OBJECT_ID_FROM_PROPERTY")));

                args.Configuration.TryGetValue(TaskTypeConfigurationKeys.PropertyName, out string propertyName);
                // This row is added whether or not the lookup succeeded, so an unconfigured name
                // still gives a row with whatever value the lookup left.
                resultList.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_PROPERTY_NAME"), propertyName));
            }
            // Both sources share the application and class section, so this check repeats both
            // branches above.
            if (source == ObjectDisplaySourceType.CurrentProcessItem || source == ObjectDisplaySourceType.ProcessPropertyValue)
            {
                // A section is added only if the base returns application or class rows.
                IEnumerable<ConfigReportSetting> reportSettingList = await GetWVAppAndClassReportSettingsAsync(args, false);

                if (reportSettingList.Any())
                {
                    // The section title is one fixed localized string, and the base rows become
                    // its children in the order they were returned.
                    ConfigReportSettingSection section = new ConfigReportSettingSection(Strings.GetString("STR_WV_FROM_SPECIFIC_CLASS"));
                    section.Items.AddRange(reportSettingList);
                    resultList.Add(section);
                }
            }
            // An unmatched source gives an empty list rather than null.
            return resultList;
        }
        #endregion
    }
}

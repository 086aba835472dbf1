/*
 * Builds the configuration report rows for the Display Object action from its saved settings. The
 * stored display source is read as a number and cast to ObjectDisplaySourceType, and only two
 * values produce rows. The current process item source gives a single type row. A property value
 * source adds a type row, the property name, and a section of WorkView application and class rows
 * built by the base class. Any other source value returns an empty list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.DisplayObject;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.WorkView;
using ObjectDisplaySourceType = Meldanix.WorkView.ObjectDisplaySourceType;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.DisplayObject
{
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

            // The result of the lookup is not checked, so only a value that exactly matches
            // CurrentProcessItem or ProcessPropertyValue adds rows below.
            args.Configuration.TryGetValue(TaskTypeConfigurationKeys.ObjectDisplaySource, out long objectDisplaySource);
            ObjectDisplaySourceType source = (ObjectDisplaySourceType)objectDisplaySource;
            if (source == ObjectDisplaySourceType.CurrentProcessItem)
            {
                resultList.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_TYPE"), Strings.GetString("STR_RC_CURRENT_ITEM")));
            }
            else if (source == ObjectDisplaySourceType.ProcessPropertyValue)
            {
                resultList.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_TYPE"), Strings.GetString("STR_RC_WF_GET_OBJECT_ID_FROM_PROPERTY")));

                // The row is added even when the lookup fails, so its value is whatever the lookup
                // produced, which may be null.
                args.Configuration.TryGetValue(TaskTypeConfigurationKeys.PropertyName, out string propertyName);
                resultList.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_PROPERTY_NAME"), propertyName));

                IEnumerable<ConfigReportSetting> reportSettingList = await GetWVAppAndClassReportSettingsAsync(args, false);

                // The section is added only when the base class returned at least one row, so the
                // report never shows an empty section heading.
                if (reportSettingList.Any())
                {
                    ConfigReportSettingSection section = new ConfigReportSettingSection(Strings.GetString("STR_WV_FROM_SPECIFIC_CLASS"));
                    section.Items.AddRange(reportSettingList);
                    resultList.Add(section);
                }
            }
            return resultList;
        }
        #endregion
    }
}

/*
 * Builds configuration-report rows for the action from raw stored configuration values, not from
 * the typed Configuration class. The stored ObjectIDSource picks which rows appear.
 * CurrentWorkflowObject yields a single type row. PropertyValue yields a type row and a
 * property-name row, plus a section of application and class rows when the base class returns any.
 * Any other value yields an empty list.
 */
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Workflow.Tasks;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Meldanix.WorkView;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.CloseObject
{
    class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService) : base(module, taskTypeService)
        {
        }

        public override async Task<IEnumerable<Meldanix.Common.Core.Repository.ConfigReport.ConfigReportSetting>> GetSettingItemsAsync(Meldanix.Common.Core.Workflow.Tasks.ConfigurationArgs args)
        {
            var resultList = new List<Meldanix.Common.Core.Repository.ConfigReport.ConfigReportSetting>();

            long objSource;
            // The result of TryGetValue is not checked, so the switch runs on whatever the out
            // parameter holds, including when the key is missing.
            args.Configuration.TryGetValue("ObjectIDSource", out objSource);
            ObjectIDSourceType sourceType = (ObjectIDSourceType)objSource;

            // Values that match neither case add no rows.
            switch (sourceType)
            {
                case ObjectIDSourceType.CurrentWorkflowObject:
                    resultList.Add(new ConfigReportSettingNameValuePair(Meldanix.Localization.Strings.GetString("STR_RC_TYPE"), 
                        Meldanix.Localization.Strings.GetString("STR_RC_CURRENT_ITEM")));
                    break;

                case ObjectIDSourceType.PropertyValue:
                    resultList.Add(new ConfigReportSettingNameValuePair(Meldanix.Localization.Strings.GetString("STR_RC_TYPE"),
                        Meldanix.Localization.Strings.GetString("STR_RC_WF_GET_OBJECT_ID_FROM_PROPERTY")));

                    string propName;
                    // The property-name row is added even when the key is missing, using whatever
                    // value the out parameter holds.
                    args.Configuration.TryGetValue("PropertyName", out propName);
                    resultList.Add(new ConfigReportSettingNameValuePair(Meldanix.Localization.Strings.GetString("STR_RC_PROPERTY_NAME"),  propName));

                    // Application and class rows appear only for the PropertyValue source, and
                    // then only inside their own section rather than at the top level; false is
                    // passed as the second argument.
                    var wvAppAndClassReportSettings = await GetWVAppAndClassReportSettingsAsync(args, false);
                    if (wvAppAndClassReportSettings.Any())
                    {
                        var applicationClassSection = new ConfigReportSettingSection(Meldanix.Localization.Strings.GetString("STR_WV_FROM_SPECIFIC_CLASS"));
                        applicationClassSection.Items.AddRange(wvAppAndClassReportSettings);
                        resultList.Add(applicationClassSection);
                    }
                    break;
            }

            return resultList;
        }
    }
}

/*
 * Builds the report rows for a log-event action's configuration. The application and class rows
 * come from the base helper; then an event-text row is read from the simple XML settings, and then
 * an event-type row is read from the stored value.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Diagnostics;
using Meldanix.Configuration;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Localization;
using Meldanix.Types;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.LogEvent {

    class ConfigurationReportService : ConfigurationReportServiceBase {

    	public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService) : base(module, taskTypeService) {}

        public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args) {
			List<ConfigReportSetting> list = new List<ConfigReportSetting>();

			// These rows are added first, so they head the report; the meaning of the true flag is
			// set by the base helper.
			list.AddRange(await GetWVAppAndClassReportSettingsAsync(args, true));

            XMLSimpleConfig xmlSimpleConfig = XMLSimpleConfig.LoadSimpleXMLConfig(args.Configuration);
            // The event-text row is added only when the simple XML config loads to a non-null
            // object; otherwise the report has no event-text row.
            if(xmlSimpleConfig != null) {
                list.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_WV_EVENT_TEXT_COLON"), xmlSimpleConfig["EventText"]));
            }
            
            string eventTypeID = null;
            // The lookup's success flag is ignored, so the event-type row below is added whether
            // or not a value was stored.
            args.Configuration.TryGetValue("EventTypeID", out eventTypeID);

            list.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_WV_EVENT_TYPE_ID_OPTIONAL"), eventTypeID));
            
			return list;
		}

	}

}

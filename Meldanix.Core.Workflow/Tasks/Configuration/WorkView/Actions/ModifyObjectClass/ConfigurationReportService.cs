/*
 * Reports a modify-object-class action by resolving its stored application and class IDs to
 * repository items and showing their display names. Each lookup is awaited in turn. A missing item
 * gives an empty value rather than dropping its row, so the list always holds two rows, with the
 * application first.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.ModifyObjectClass {

    class ConfigurationReportService : ConfigurationReportServiceBase {

    	public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService) : base(module, taskTypeService) {}

        public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args) {
			List<ConfigReportSetting> list = new List<ConfigReportSetting>();

			// The literal keys used here match the values in PropertyNames, which the
			// configuration uses when it reads and writes these IDs.
			RepositoryItem application = await GetRepositoryItemFromConfigItemIDAsync(args, "ApplicationID");
			string applicationName = application != null ? await application.GetDisplayNameAsync() : string.Empty;
			list.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_APPLICATION"), applicationName));

			RepositoryItem objectClass = await GetRepositoryItemFromConfigItemIDAsync(args, "ClassID");
			string className = objectClass != null ? await objectClass.GetDisplayNameAsync() : string.Empty;
			list.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_WVC_EXTENSION_OPTIONS"), className));

			return list;
		}

	}

}

/*
 * Builds the configuration report for the set-multiple-property-values action. It splits the
 * stored configuration into one configuration per property and renders each one through the
 * single-property action's report builder. Each result goes into its own section titled with the
 * localized property label.
 */
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetPropertyValue;
using SetPropertyValueTaskConfiguration = Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetPropertyValue.SetPropertyValueTaskConfiguration;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetMultiplePropertyValues
{
	internal class ConfigurationReportService : ConfigurationReportServiceBase
	{
		public ConfigurationReportService(ConfigurationModule module, Meldanix.Workflow.Tasks.ITaskTypeService taskTypeService)
			: base(module, taskTypeService)
		{
		}

		/// <summary>
		/// Writes one report section per configured property, sorted by property name so the report
		/// order does not depend on storage order.
		/// </summary>
		public async override global::System.Threading.Tasks.Task<global::System.Collections.Generic.IEnumerable<global::Meldanix.Common.Core.Repository.ConfigReport.ConfigReportSetting>> GetSettingItemsAsync(global::Meldanix.Common.Core.Workflow.Tasks.ConfigurationArgs args)
		{
			List<ConfigReportSetting> settingItems = new List<ConfigReportSetting>();
			// Constructing the wrapper splits the merged configuration. It also sorts a WPF view,
			// but PropertyInfos still enumerates in insertion order, so the explicit OrderBy below
			// is needed.
			SetMultiPropValueTaskConfiguration setMultiPropValueTaskConfiguration = new SetMultiPropValueTaskConfiguration(args.Configuration);
			// OrderBy uses the default string comparer, which compares by culture and puts entries
			// with a null name first.
			foreach (SetPropertyValueTaskConfiguration configuration in setMultiPropValueTaskConfiguration.PropertyInfos.OrderBy((SetPropertyValueTaskConfiguration o) => o.PropertyName))
			{
				ConfigReportSettingSection section = new ConfigReportSettingSection(Strings.GetString("STR_OS_PROPERTY", new object[0]));
				List<ConfigReportSetting> items = section.Items;
				// The single-property action's report builder is reused so each section matches
				// that action's report.
				items.AddRange(await SetPropertyValue.ConfigurationReportService.GetSettingItemsAsync(this, (Repository)(object)args.Repository, configuration));
				settingItems.Add(section);
			}
			// With no configured properties the loop never runs, and an empty list is returned.
			return settingItems;
		}
	}
}

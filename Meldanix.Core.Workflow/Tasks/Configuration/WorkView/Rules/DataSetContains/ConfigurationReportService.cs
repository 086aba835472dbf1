/*
 * Builds the configuration report rows for the data-set-contains rule from the raw stored
 * configuration rather than from a Configuration instance. It lists the WorkView application and
 * class rows from the base class, then a data set row, and then one section describing what the
 * rule compares against. The contents of that section depend on the stored SourceType number.
 */
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using System.Collections.Generic;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Rules.DataSetContains
{
	internal class ConfigurationReportService
        : ConfigurationReportServiceBase
	{
		#region Construction

		public ConfigurationReportService(
            ConfigurationModule module,
			ITaskTypeService taskTypeService)
			: base(module, taskTypeService)
		{
		}

		#endregion Construction

		#region Overridden Methods

		public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(
			ConfigurationArgs args)
		{
			var reportSettings = new List<ConfigReportSetting>();

			var wvTables = await GetWVAppAndClassReportSettingsAsync(args, true);
			foreach (var table in wvTables)
			{
				reportSettings.Add(table);
			}

			// A data set that cannot be resolved still gets a row, with an empty value.
			var ds = await GetRepositoryItemFromConfigItemIDAsync(args, nameof(Configuration.DataSetID));
			reportSettings.Add(new ConfigReportSettingNameValuePair(
				Strings.GetString("STR_DATA_SET_COLON"),
				ds == null ? string.Empty : await ds.GetDisplayNameAsync()));

			var sourceConfigSection = new ConfigReportSettingSection(
				Strings.GetString("STR_RC_WV_AGAINST_VALUE"));

			args.Configuration.TryGetValue(
				nameof(Configuration.SourceType), out long sourceType);
			// Any stored number other than the three enum values matches no case below, so the
			// section is still added to the report, just with no items.
			CompareValueSourceType compareSource = (CompareValueSourceType) sourceType;

			switch (compareSource)
			{
				case CompareValueSourceType.ConstantValue:
					args.Configuration.TryGetValue(
						nameof(Configuration.ConstantValue), out string constVal);
					
					sourceConfigSection.Items.Add(
						new ConfigReportSettingNameValuePair(
							Strings.GetString("STR_CONSTANT"),
							constVal));
					break;

				case CompareValueSourceType.AttributeValue:
					var symAddress = await GetWVAttribSymbolicAddressAsync(args, nameof(Configuration.AttributeAddress));

					sourceConfigSection.Items.Add(
						new ConfigReportSettingNameValuePair(
							Strings.GetString("STR_ATTRIBUTE"),
							symAddress));

					// The previous-value checkbox row is shown only when args.LifeCycle is null.
					if (args.LifeCycle == null)
					{
						args.Configuration.TryGetValue(
							nameof(Configuration.PreviousAttributeValue), out bool usePrevious);

						sourceConfigSection.Items.Add(
							new ConfigReportSettingCheckBox(
								Strings.GetString("STR_RC_PREVIOUS"),
								usePrevious));
					}
					break;

				case CompareValueSourceType.PropertyValue:
					args.Configuration.TryGetValue(
						nameof(Configuration.PropertyName), out string propName);

					sourceConfigSection.Items.Add(
						new ConfigReportSettingNameValuePair(
							Strings.GetString("STR_RC_PROPERTY"),
							propName));
					break;
			}

			reportSettings.Add(sourceConfigSection);

			return reportSettings;
		}

		#endregion

        /// <summary>
        /// Local mapping for the stored SourceType number; only these three values produce rows in
        /// the report section.
        /// </summary>
        public enum CompareValueSourceType
		{
			ConstantValue = 3,
			AttributeValue = 100,
			PropertyValue = 103,
		}
    }
}

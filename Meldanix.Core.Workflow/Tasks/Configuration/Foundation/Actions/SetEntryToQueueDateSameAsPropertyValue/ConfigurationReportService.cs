/*
 * Builds the report for this action: a single name/value row showing the configured property name
 * as stored.
 */
using System.Collections.Generic;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.SetEntryToQueueDateSameAsPropertyValue;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetEntryToQueueDateSameAsPropertyValue
{
	internal class ConfigurationReportService : ConfigurationReportServiceBase
	{
		#region Constructors

		public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService)
			: base(module, taskTypeService)
		{ }

		#endregion /Constructors

		#region Public Methods

		/// <summary>
		/// Lazily yields exactly one row; if the key is missing, propertyName is null and is passed
		/// into the row unchanged.
		/// </summary>
		public override IEnumerable<ConfigReportSetting> GetSettingItems(ConfigurationArgs args)
		{
			args.Configuration.TryGetValue(TaskConfiguration.TaskConfigurationConstants.PropertyName, out string propertyName);
			yield return new ConfigReportSettingNameValuePair(
				Strings.GetString("STR_RC_PROPERTY_NAME"), propertyName);
		}

		#endregion /Public Methods
	}
}

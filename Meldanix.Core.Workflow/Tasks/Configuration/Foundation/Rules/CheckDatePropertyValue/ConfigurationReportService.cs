/*
 * Builds the rows that describe a CheckDatePropertyValue rule's settings in a configuration
 * report. GetSettingItemsAsync reads flags and values from args.Configuration and turns
 * repository-backed values into display text through base class helpers. It appends rows in a
 * fixed order: the first date, the second date, the date-relationship rows, then the date-time
 * checkbox. The defaults written by the matching ConfigurationService (queue date against current
 * date) give the simplest report, with no repository lookup for either date row.
 */
using Meldanix.Common.Core;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Localization;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Rules.CheckDatePropertyValue;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.CheckDatePropertyValue
{
	/// <summary>
	/// CheckDatePropertyValue Configuration Report Service.
	/// </summary>
	internal class ConfigurationReportService : ConfigurationReportServiceBase
	{
		#region Constructors

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="module">Parent module.</param>
		/// <param name="taskTypeService">The ITaskTypeService.</param>
		public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService) : base(module, taskTypeService) { }

		#endregion Constructors

		#region Public Methods

		/// <summary>
		/// See <see cref="ConfigurationReportServiceBase.GetSettingItemsAsync(Meldanix.Common.Core.Workflow.Tasks.ConfigurationArgs)"/> for documentation.
		/// </summary>
		public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
        {
            // Rows are displayed in insertion order, so the sequence of Add calls below is the
            // report layout.
            var settings = new List<ConfigReportSetting>();
            // The success flag of TryGetValue is ignored here and in the lookups below, so each
            // branch depends only on the value written to the out variable.
            args.Configuration.TryGetValue(TaskConfiguration.TaskConfigurationConstants.CompareFromQueueDate, out bool bCompareFromQueueDate);
			if (bCompareFromQueueDate)
			{
				// When the queue date is the source, the first row shows a fixed localized label
				// instead of a property name.
				settings.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_WF_DATE_VALUE_D1"), Strings.GetString("STR_RC_WF_QUEUE_ENTRY_VALUE")));
			}
			else
			{
				args.Configuration.TryGetValue(TaskConfiguration.TaskConfigurationConstants.PropertyName, out string sPropertyName);
				// The property name is shown exactly as stored; a blank stored name gives a row
				// with a blank value rather than an omitted row.
				settings.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_WF_DATE_VALUE_D1"), sPropertyName));
			}

			args.Configuration.TryGetValue(TaskConfiguration.TaskConfigurationConstants.CompareToCurrentDate, out bool bCompareTCDate);
            args.Configuration.TryGetValue(TaskConfiguration.TaskConfigurationConstants.CompareToConstantValue, out bool bCompareTCVal);
            args.Configuration.TryGetValue(TaskConfiguration.TaskConfigurationConstants.CompareToKeyword, out bool bCompareTCKeyword);
            args.Configuration.TryGetValue(TaskConfiguration.TaskConfigurationConstants.CompareToProperty, out bool bCompareTCProperty);
            // The four compare-to flags are tested in priority order: current date, constant,
            // keyword, property. If several are true only the first is reported, and if none is
            // true no second-date row is added at all.
            if (bCompareTCDate)
            {
				settings.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_WF_DATE_VALUE_D2"), Strings.GetString("STR_RC_WF_CURRENT_DATE_CAPD")));
			}
			else if (bCompareTCVal)
			{
				args.Configuration.TryGetValue(TaskConfiguration.TaskConfigurationConstants.ConstDateValue, out string sConstDateValue);

				// The stored constant is passed through the base class GetLocalizedDate, together
				// with the repository, before display rather than shown as stored.
				sConstDateValue = GetLocalizedDate(args.Repository, sConstDateValue);
				settings.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_WF_DATE_VALUE_D2"), sConstDateValue));
			}
			else if (bCompareTCKeyword)
			{
				// The keyword type is resolved from its configured item ID; a lookup that returns
				// null gives an empty value rather than an error.
				var repositoryItem = await GetRepositoryItemFromConfigItemIDAsync(args, TaskConfiguration.TaskConfigurationConstants.KeywordType);
				settings.Add(new ConfigReportSettingNameValuePair(
					Strings.GetString("STR_RC_WF_DATE_VALUE_D2"),
					repositoryItem == null ? string.Empty : await repositoryItem.GetDisplayNameAsync()));
			}
			else if (bCompareTCProperty)
			{
				args.Configuration.TryGetValue(TaskConfiguration.TaskConfigurationConstants.AgainstPropertyName, out string sAgainstPropertyName);
				settings.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_WF_DATE_VALUE_D2"), sAgainstPropertyName));
			}

			// The base helper turns ComparisonType, Period and PeriodUnit into report rows, which
			// are copied here in the order it yields them.
			foreach (ConfigReportSetting DateRelationship in GetConfigReportSettingForDateRelationship(args.Configuration, TaskConfiguration.TaskConfigurationConstants.ComparisonType, TaskConfiguration.TaskConfigurationConstants.Period, TaskConfiguration.TaskConfigurationConstants.PeriodUnit))
			{
				settings.Add(DateRelationship);
			}

			args.Configuration.TryGetValue(TaskConfiguration.TaskConfigurationConstants.CompareAsDateTime, out bool bCompareAsDateTime);
            // This checkbox row is always added last, even when the flag is false.
            settings.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_PROPERTY_AS_DATETIME"), bCompareAsDateTime));

            return settings;
        }

        #endregion Public Methods
    }
}

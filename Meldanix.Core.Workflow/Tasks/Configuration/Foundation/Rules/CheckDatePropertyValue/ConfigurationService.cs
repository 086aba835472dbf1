/*
 * Writes the default settings for a new CheckDatePropertyValue rule: compare the queue entry date
 * against the current date with a Later relationship, a period of 0 in minutes, and date-only
 * comparison. Each group of alternatives gets one flag set true and the others explicitly false.
 * Readers that test the flags in sequence, such as the report service, therefore see a single
 * active choice.
 */
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Rules.CheckDatePropertyValue;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.CheckDatePropertyValue
{
	/// <summary>
	/// CheckDatePropertyValue Configuration Service.
	/// </summary>
	internal class ConfigurationService : ConfigurationServiceBase<TaskConfiguration>
	{
		#region Constructors

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="module">Parent module.</param>
		/// <param name="taskTypeService">The ITaskTypeService.</param>
		public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService) : base(module, taskTypeService) { }

		#endregion Constructors

		/// <summary>
		/// See <see cref="ITaskTypeConfigurationService.SupportsPropertyBags"/> for documentation.
		/// </summary>
		public override bool SupportsPropertyBags => true;

		#region Public Methods

		/// <summary>
		/// See <see cref="ITaskTypeConfigurationService.SetDefaultConfiguration"/> for documentation.
		/// </summary>
		public override void SetDefaultConfiguration(ConfigurationArgs args)
		{
			args.Configuration.Set(TaskConfiguration.TaskConfigurationConstants.CompareFromProperty, false);
			// CompareFromQueueDate true is the flag the report tests; CompareFromProperty is set
			// false so both source flags are written.
			args.Configuration.Set(TaskConfiguration.TaskConfigurationConstants.CompareFromQueueDate, true);
			args.Configuration.Set(TaskConfiguration.TaskConfigurationConstants.CompareToProperty, false);
			args.Configuration.Set(TaskConfiguration.TaskConfigurationConstants.CompareToKeyword, false);
			args.Configuration.Set(TaskConfiguration.TaskConfigurationConstants.CompareToConstantValue, false);
			args.Configuration.Set(TaskConfiguration.TaskConfigurationConstants.CompareToCurrentDate, true);
			// Enum choices are stored cast to long, and Period is written as 0L, so all three
			// numeric settings share the long type.
			args.Configuration.Set(TaskConfiguration.TaskConfigurationConstants.ComparisonType, (long)DateRelationshipTypeEnum.Later);
            args.Configuration.Set(TaskConfiguration.TaskConfigurationConstants.PeriodUnit, (long)DateComparisonUnitType.Minutes);
            args.Configuration.Set(TaskConfiguration.TaskConfigurationConstants.Period, 0L);
            // False means the report shows the date-time checkbox unchecked for a new rule.
            args.Configuration.Set(TaskConfiguration.TaskConfigurationConstants.CompareAsDateTime, false);
		}

		#endregion Public Methods
	}
}

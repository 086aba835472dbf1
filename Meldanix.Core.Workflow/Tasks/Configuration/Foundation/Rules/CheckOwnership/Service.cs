/*
 * Registers the ownership check as a system-category rule for all work item types. It uses a fixed
 * GUID string as its rule type ID instead of deriving one from a rule type enum. On request it
 * creates fresh validation, configuration and report services bound to the same module.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.CheckOwnership
{
	[TaskTypeSystemCategory]
	[SupportsWorkItemContentType(global::Meldanix.Workflow.WorkItemType.All)]
	internal class Service : ServiceBase
	{
		/// <summary>
		/// The localized name is fetched once, when the class is initialized, and every Service
		/// instance receives that same string.
		/// </summary>
		public static string RuleName = Strings.GetString("STR_RC_WFRULE_CHECK_OWNERSHIP");

		public const string RuleTypeID = "288CC34E-6959-457E-B7F6-10B6610E471A";

		/// <summary>
		/// The literal repeats RuleTypeID, so the two must be kept identical.
		/// </summary>
		public Service(ConfigurationModule module) : base(module, "288CC34E-6959-457E-B7F6-10B6610E471A", RuleName, TaskType.Rule)
		{
		}

		public override long HelpTopicID => 5042;

		protected override ITaskTypeValidationService GetValidationService()
		{
			return new ValidationService(base.Module);
		}

		protected override ITaskTypeConfigurationService2 GetConfigurationService()
		{
			return new ConfigurationService(base.Module, this);
		}

		protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
		{
			return new ConfigurationReportService(base.Module, this);
		}
	}
}

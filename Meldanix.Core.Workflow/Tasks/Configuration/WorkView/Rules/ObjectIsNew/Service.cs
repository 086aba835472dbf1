/*
 * Registers the object-is-new rule as a workflow rule type for folder work items in the WorkView
 * category. It hands out the rule's configuration, validation and license services, each built
 * fresh on request with the shared Module.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Rules.ObjectIsNew
{
	using static WorkviewConfigurationServiceBase<Configuration>;

	[SupportsWorkItemContentType(Meldanix.Workflow.WorkItemType.Folder)]
	[TaskTypeWorkViewCategory]
	[TaskTypeOwner(TaskTypeOwner.Solutions)]
	internal class Service
		: ServiceBase
	{
		#region Constants

		/// <summary>
		/// Static but not const because the name is localized through Strings.GetString when the
		/// type is initialized.
		/// </summary>
		public static string RuleName = Strings.GetString("STR_WV_WFRULE_OBJECT_IS_NEW");

		public const string RuleTypeID = "E0BB3CCA-99E6-4231-8F6F-14C26A47E925";
		#endregion // Constants

		#region Construction

		/// <summary>
		/// The GUID string and the localized name identify this rule type to ServiceBase, which
		/// also receives TaskType.Rule.
		/// </summary>
		public Service(ConfigurationModule module)
			: base(module, RuleTypeID, RuleName, TaskType.Rule)
		{
		}
		#endregion // Construction

		#region Overridden Methods

		public override TaskTypeAvailableIn AvailableIn
		{
			get
			{
				// Limits where the rule is offered to WorkView.
				return TaskTypeAvailableIn.WorkView;
			}
		}

		public override long HelpTopicID
		{
			get { return 10015; }
		}

		protected override ITaskTypeConfigurationService2 GetConfigurationService()
		{
			return new ConfigurationService(Module, this);
		}

		protected override ITaskTypeValidationService GetValidationService()
		{
			return new ValidationService(Module);
		}

		protected override ITaskTypeLicenseService GetLicenseService()
		{
			return new LicenseService(Module);
		}

		#endregion // Overridden Methods
	}
}

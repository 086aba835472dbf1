namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Rules.CheckObjectClass
{
	using Meldanix.Common.Core.Workflow.Tasks;
	using Meldanix.Core.Workflow.Tasks;
	using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
	using Meldanix.Localization;
	using Meldanix.Workflow;
	using Meldanix.Workflow.Tasks;

	/// <summary>
	/// WorkView workflow rule type Service
	/// </summary>
	[SupportsWorkItemContentType(Meldanix.Workflow.WorkItemType.WorkView)]
	[TaskTypeWorkViewCategory]
	[TaskTypeOwner(Meldanix.Workflow.Tasks.TaskTypeOwner.WorkView)]
	internal class Service : ServiceBase
	{
		/// <summary>
		/// RuleTypeID
		/// </summary>
		public const string RuleTypeID = "AC8EFD24-C26A-4A88-B5C6-3C2E3FC0B460";

		/// <summary>
		/// RuleName
		/// </summary>
		public static string RuleName = Strings.GetString("STR_WV_WFRULE_CHECK_OBJ_CLASS");

		/// <summary>
		/// Constructor which sets parameters for the class
		/// </summary>
		/// <param name="module">Configuration module</param>
		public Service(ConfigurationModule module) :
			base(module, RuleTypeID, RuleName, TaskType.Rule)
		{
		}

		/// <summary>
		/// Gets the help topic ID for this rule.
		/// </summary>
		/// <value>The help topic ID.</value>
		public override long HelpTopicID
		{
			// A fixed help topic for this rule type; the data set rule uses its own number.
			get { return 10021; }
		}

		/// <summary>
		/// IConfigurationService
		/// </summary>
		/// <returns>ConfigurationService</returns>
		protected override ITaskTypeConfigurationService2 GetConfigurationService() {
			// Unlike the data set rule, no import/export service is overridden here.
			return new ConfigurationService(Module, this);
		}

		/// <summary>
		/// IValidationService
		/// </summary>
		/// <returns>ValidationService</returns>
		protected override ITaskTypeValidationService GetValidationService() {
			return new ValidationService(Module);
		}

		/// <summary>
		/// ILicenseService
		/// </summary>
		/// <returns>LicenseService</returns>
		protected override ITaskTypeLicenseService GetLicenseService() {
			return new LicenseService(Module);
		}

		/// <summary>
		/// IConfigurationReportService
		/// </summary>
		/// <returns>ConfigurationReportService</returns>
		protected override ITaskTypeConfigurationReportService GetConfigurationReportService() {
			return new ConfigurationReportService(Module, this);
		}

		/// <summary>
		/// IDependencyService
		/// </summary>
		/// <returns>DependencyService</returns>
		protected override ITaskTypeDependencyService GetDependencyService() {
			return new DependencyService(Module);
		}

	}
}

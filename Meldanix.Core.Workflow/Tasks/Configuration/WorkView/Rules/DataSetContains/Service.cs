namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Rules.DataSetContains
{
	using Meldanix.Common.Core.Workflow.Tasks;
	using Meldanix.Common.Core.Workflow.Tasks.Services;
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
		public const string RuleTypeID = "87725AF9-CE16-4F29-8657-11F56AC34694";

		/// <summary>
		/// RuleName
		/// </summary>
		public static string RuleName = Strings.GetString("STR_WV_WFRULE_DATASET_CONTAINS");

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
			// A fixed help topic for this rule type; the other rule types use their own numbers.
			get { return 10023; }
		}

		/// <summary>
		/// IConfigurationService
		/// </summary>
		/// <returns>ConfigurationService</returns>
		protected override ITaskTypeConfigurationService2 GetConfigurationService()
		{
			// The configuration and report services get this service as their task type service so
			// they can construct configurations of this rule type.
			return new ConfigurationService(Module, this);
		}

		/// <summary>
		/// IValidationService
		/// </summary>
		/// <returns>ValidationService</returns>
		protected override ITaskTypeValidationService GetValidationService()
		{
			return new ValidationService(Module);
		}

		/// <summary>
		/// ILicenseService
		/// </summary>
		/// <returns>LicenseService</returns>
		protected override ITaskTypeLicenseService GetLicenseService()
		{
			return new LicenseService(Module);
		}

		/// <summary>
		/// IImportExportService
		/// </summary>
		/// <returns>ImportExportService</returns>
		protected override ITaskTypeImportExportService GetImportExportService()
		{
			return new ImportExportService(Module);
		}

		/// <summary>
		/// IConfigurationReportService
		/// </summary>
		/// <returns>ConfigurationReportService</returns>
		protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
		{
			return new ConfigurationReportService(Module, this);
		}

		/// <summary>
		/// IDependencyService
		/// </summary>
		/// <returns>DependencyService</returns>
		protected override ITaskTypeDependencyService GetDependencyService()
		{
			return new DependencyService(Module);
		}
	}
}

/*
 * Registers the set-portfolio-and-template workflow action under a fixed type ID and localized
 * name, available in ECM, for all work item types, as a foundation-owned system action. It builds
 * this action's configuration, validation, report and import/export services, passing itself as
 * the task type service where the service needs one.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.SetPortfolioAndTemplate;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetPortfolioAndTemplate
{
	/// <summary>
	/// The two suspended task types declared here are the two that ValidationService chooses
	/// between based on the SuppressRefresh setting.
	/// </summary>
	[SupportsWorkItemContentType(WorkItemType.All)]
	[SuspendedTaskType(SuspendedTaskType.SetPortfolioAndTemplate)]
	[SuspendedTaskType(SuspendedTaskType.SetPortfolioAndTemplateSuppressRefresh)]
	[TaskTypeOwner(TaskTypeOwner.Foundation)]
	[TaskTypeSystemCategory]
	internal class Service : ServiceBase
	{
		/// <summary>
		/// The same string is passed to the base constructor, so both must change together.
		/// </summary>
		public const string ActionTypeID = "0EB277DB-2E87-4107-9954-810D60B908BB";

		public override long HelpTopicID => 1142L;

		public override TaskTypeAvailableIn AvailableIn => TaskTypeAvailableIn.Ecm;

		public Service(ConfigurationModule module)
			: base(module, "0EB277DB-2E87-4107-9954-810D60B908BB", Strings.GetString("STR_RC_WFACTION_SYS_SET_PORTFOLIO_AND_TEMPLATE", new object[0]), Meldanix.Workflow.TaskType.Action)
		{
		}

		protected override ITaskTypeConfigurationService2 GetConfigurationService()
		{
			return new ConfigurationService(base.Module, (ITaskTypeService)this);
		}

		protected override ITaskTypeValidationService GetValidationService()
		{
			return new ValidationService(base.Module);
		}

		protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
		{
			return new ConfigurationReportService(base.Module, (ITaskTypeService)this);
		}

		protected override global::Meldanix.Common.Core.Workflow.Tasks.Services.ITaskTypeImportExportService GetImportExportService()
		{
			return new ImportExportService(base.Module);
		}
	}
}

/*
 * Describes the Log Event action as a WorkView-owned task type offered for every work item content
 * type. The constructor hands the base class a fixed type ID, the looked-up display name and the
 * Action kind. The overrides build its configuration, configuration report and dependency services
 * from the same Module, and pass this service to the first two.
 */
using Meldanix.Common.Diagnostics;
using Meldanix.Common.Core.Concurrency;
using Meldanix.Common.Core.Auth;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.LogEvent;
using Meldanix.Localization;
using Meldanix.Types.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.LogEvent {
	[SupportsWorkItemContentType(WorkItemType.Any)]
	[TaskTypeWorkViewCategoryAttribute]
	[TaskTypeOwner(TaskTypeOwner.WorkView)]
	partial class Service : ServiceBase {

		/// <summary>
		/// Log Event action type identifier.
		/// </summary>
		public const string ActionTypeID = "C551EA6A-DEE7-4ECE-939B-4FBDB21EDBC0";

		/// <summary>
		/// Static, so the name is looked up once, when the class is first used, and is ready before
		/// the base constructor receives it.
		/// </summary>
		readonly static string ActionName = Strings.GetString("STR_WV_WFACTION_LOG_EVENT");

		/// <summary>
		/// Initializes a new instance.
		/// </summary>
		/// <param name="module"></param>
		public Service(ConfigurationModule module) : base(module, ActionTypeID, ActionName, TaskType.Action) {}
		
		public override long HelpTopicID
		{
			get {
				return 10056L;
			}
		}
		
        protected override Meldanix.Common.Core.Workflow.Tasks.ITaskTypeConfigurationService2 GetConfigurationService()
		{
			// Each call builds a new instance.
			return new ConfigurationService(Module, this);
		}


		protected override Meldanix.Common.Core.Workflow.Tasks.ITaskTypeConfigurationReportService GetConfigurationReportService()
		{
			return new ConfigurationReportService(Module, this);
		}

		protected override Meldanix.Common.Core.Workflow.Tasks.ITaskTypeDependencyService GetDependencyService()
		{
			return new DependencyService(Module);
		}
	}

}

/*
 * Registers the modify-object-class action as an action type owned by WorkView and usable with any
 * work item content type. The constructor passes the fixed type ID and the localized name to the
 * base service. Each override creates a new helper on the module, and the configuration and report
 * helpers also receive this service.
 */
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.ModifyObjectClass;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.ModifyObjectClass {
    [SupportsWorkItemContentType(WorkItemType.Any)]
    [TaskTypeWorkViewCategoryAttribute]
    [TaskTypeOwner(TaskTypeOwner.WorkView)]
    class Service : ServiceBase {

		/// <summary>
		/// Modify Object Class action type identifier.
		/// </summary>
		public const string ActionTypeID = "21A363DE-9997-4574-A726-95AF83E20BD9";
		

		/// <summary>
		/// Read once at type initialization and passed to the base constructor as the display name.
		/// </summary>
		public static string ActionName = Strings.GetString("STR_WV_WFACTION_MODIFY_OBJECT_CLASS");

		/// <summary>
		/// Initializes a new instance.
		/// </summary>
		public Service(ConfigurationModule module) : base(module, ActionTypeID, ActionName, TaskType.Action) {}
		
		public override long HelpTopicID
		{
			get {
				// A fixed help topic; each action type shown here returns a different number.
				return 10009L;
			}
		}
		
        protected override Meldanix.Common.Core.Workflow.Tasks.ITaskTypeConfigurationService2 GetConfigurationService()
		{
			return new ConfigurationService(Module, this);
		}

		protected override Meldanix.Common.Core.Workflow.Tasks.ITaskTypeValidationService GetValidationService()
		{
			return new ValidationService(Module);
		}
		

        protected override Meldanix.Common.Core.Workflow.Tasks.ITaskTypeLicenseService GetLicenseService()
		{
			return new LicenseService(Module);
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

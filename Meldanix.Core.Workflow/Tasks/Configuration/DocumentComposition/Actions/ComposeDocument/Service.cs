/*
 * Registers the Compose Document action task type with its base service, passing the action type
 * ID, a localized display name and the Action task kind, and uses attributes to limit it to the
 * listed work item content types. Each factory override below returns a new service instance bound
 * to the shared module. The configuration and report services also receive this task type service.
 */
using System;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.DocumentComposition.Actions.ComposeDocument
{
	/// <summary>
	/// Services used to configure and validate a Compose Document task configuration.
	/// </summary>
	[SupportsWorkItemContentType(WorkItemType.DocWork)]
	[SupportsWorkItemContentType(WorkItemType.ICMCase)]
	[SupportsWorkItemContentType(WorkItemType.KeyTypeWork, 25870)]	// Meeting
	[SupportsWorkItemContentType(WorkItemType.KeyTypeWork, 25957)]  // Library
	[TaskTypeOwner(TaskTypeOwner.HPAutomation)]
	[SuspendedTaskType(SuspendedTaskType.TaskActionHPAutomation)]
	[TaskTypeSystemCategory]
	internal class Service : ServiceBase
	{
		/// <summary>
		/// Action type 149 is the identifier under which this task type is registered.
		/// </summary>
		public static readonly Guid ActionTypeID = WorkflowUtils.GetActionTypeID(ActionType.Sys_ComposeDocument);

		public Service(ConfigurationModule module)
			: base(module, ActionTypeID, Strings.GetString("STR_RC_WFACTION_SYS_COMPOSE_DOCUMENT"), TaskType.Action)
		{
		}

		public override long HelpTopicID
		{
			// The help topic is a fixed enum value cast to long, so it never depends on the task's
			// configuration.
			get { return (long)HelpTopicIDs.Action_ComposeDocument; }
		}

		protected override Meldanix.Common.Core.Workflow.Tasks.ITaskTypeConfigurationService2 GetConfigurationService()
		{
			// Unlike the validation service, this one receives this instance as well as the
			// module.
			return new ConfigurationService(Module, this);
		}

		protected override Meldanix.Common.Core.Workflow.Tasks.ITaskTypeValidationService GetValidationService()
		{
			// Validation is built from the module alone.
			return new ValidationService(Module);
		}

		protected override Meldanix.Common.Core.Workflow.Tasks.ITaskTypeConfigurationReportService GetConfigurationReportService()
		{
			return new ConfigurationReportService(Module, this);
		}

		protected override Meldanix.Common.Core.Workflow.Tasks.ITaskTypeLicenseService GetLicenseService()
		{
			// The license and dependency services likewise need only the module.
			return new LicenseService(Module);
		}

		protected override ITaskTypeDependencyService GetDependencyService()
		{
			return new DependencyService(Module);
		}
	}
}

/*
 * Registers the set-message-item-response action as an EIS-owned action for message work items. It
 * supplies the action's configuration, validation, dependency, report and license services, and
 * builds a new one on each request.
 */
using System;
using Meldanix.Common.Core.Integrations;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.SetMessageItemResponse
{
	[SupportsWorkItemContentType(WorkItemType.Message)]
	[EISMessagingCategory]
	[TaskTypeOwner(TaskTypeOwner.EIS)]
	internal class Service : ServiceBase
	{
		/// <summary>
		/// Fixed type identifier passed to the base class as this action's ID.
		/// </summary>
		public const string ActionTypeID = "37D4BB7B-B629-442D-85F3-B6E82C3EB18F";
		/// <summary>
		/// Looked up once, when the type is initialized, so later culture changes do not affect
		/// this name.
		/// </summary>
		public static string ActionName = Strings.GetString("STR_RC_SET_MESSAGE_ITEM_RESPONSE");

		public override long HelpTopicID => 10101;

		public Service(ConfigurationModule module)
			: base(module, ActionTypeID, ActionName, TaskType.Action)
		{
		}

		protected override ITaskTypeConfigurationService2 GetConfigurationService()
		{
			return new ConfigurationService(Module, this);
		}

		protected override ITaskTypeValidationService GetValidationService()
		{
			return new ValidationService(Module);
		}

		/// <summary>
		/// This service parses the tokens in the message text to find the items and properties it
		/// refers to.
		/// </summary>
		protected override ITaskTypeDependencyService GetDependencyService()
		{
			return new DependencyService(Module);
		}

		protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
		{
			return new ConfigurationReportService(Module, this);
		}

		protected override ITaskTypeLicenseService GetLicenseService()
		{
			return new LicenseService(Module);
		}
	}
}

/*
 * Registers the broker-call action as a task type and hands out its configuration, report,
 * validation, dependency and license services. Each service is created new on every call and bound
 * to Module. No import/export override is given, so that behaviour comes from ServiceBase.
 */
using Meldanix.Common.Core.Integrations;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using System;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.CallLOBBrokerOperation
{
	[SupportsWorkItemContentType(WorkItemType.INDEXING)]
	[EISMessagingCategory]
	[TaskTypeOwner(TaskTypeOwner.CoreModule)]

	internal class Service : ServiceBase
	{
		public const string ActionTypeID = "83C46D8C-A884-44F2-BD1B-14D32EA03D8B";
		/// <summary>
		/// Looked up once when the type is initialized, with the localization active at that
		/// moment.
		/// </summary>
		public static string ActionName = Strings.GetString("STR_RC_PUBLISH_MSGITEM_LOBBROKER");

		public Service(ConfigurationModule module)
			: base(
				  module,
				  ActionTypeID,
				  ActionName,
				  Meldanix.Workflow.TaskType.Action)
		{
		}

		public override long HelpTopicID => 10116;

		protected override ITaskTypeConfigurationService2 GetConfigurationService()
		{
			return new ConfigurationService(Module, this);
		}

		protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
		{
			return new ConfigurationReportService(Module, this);
		}

		protected override ITaskTypeValidationService GetValidationService()
		{
			return new ValidationService(Module);
		}

		protected override ITaskTypeDependencyService GetDependencyService()
		{
			return new DependencyService(Module);
		}

		protected override ITaskTypeLicenseService GetLicenseService()
		{
			return new LicenseService(Module);
		}
	}
}

/*
 * Registers the send-web-request workflow action as a system-category action for documents. It
 * supplies the action's configuration, validation, dependency, import/export XML and report
 * services, each created from the shared configuration module.
 */
using System;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Workflow.Tasks.Services;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.Common.Core;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SendWebRequest
{
	[TaskTypeSystemCategory]
	[SupportsWorkItemContentType(WorkItemType.Document)]
	[TaskTypeOwner(TaskTypeOwner.Foundation)]
	internal class Service : ServiceBase
	{
		/// <summary>
		/// Identifier derived from the SendWebRequest action type and passed to the base
		/// constructor.
		/// </summary>
		public static readonly Guid ActionTypeID = WorkflowUtils.GetActionTypeID(ActionType.SendWebRequest);

		public Service(ConfigurationModule module)
			: base(module, ActionTypeID, Strings.GetString("STR_RC_WFACTION_SYS_SEND_WEB_REQUEST"), TaskType.Action)
		{
		}

		public override long HelpTopicID => 1083;

		protected override ITaskTypeConfigurationService2 GetConfigurationService()
		{
			return new ConfigurationService(Module, this);
		}

		protected override ITaskTypeValidationService GetValidationService()
		{
			return new ValidationService(Module);
		}

		protected override ITaskTypeDependencyService GetDependencyService()
		{
			return new DependencyService(Module);
		}

		/// <summary>
		/// The import/export XML service finds the item IDs referenced in the request and response
		/// XML and remaps them when configuration is imported.
		/// </summary>
		protected override ITaskTypeImportExportXmlService GetImportExportXmlService()
		{
			return new ImportExportXmlService(Module);
		}

		protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
		{
			return new ConfigurationReportService(Module, this);
		}
	}
}

/*
 * Registers the create-document-from-template action for document work items, owned by classic
 * workflow and marked with the document template creation suspended type. It supplies
 * configuration, validation, report and license services.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
using System;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CreateDocFromDocTemplate
{
	[TaskTypeDocumentCategory]
	[SupportsWorkItemContentType(global::Meldanix.Workflow.WorkItemType.Document)]
	[TaskTypeOwner(TaskTypeOwner.ClassicWorkflow)]
	[SuspendedTaskType(SuspendedTaskType.DocumentTemplateCreation)]
	internal class Service : ServiceBase
	{
		public Service(ConfigurationModule module)
			: base(module, ActionTypeID, Strings.GetString("STR_RC_WFACTION_DOC_CREATE_DOC_FROM_DOC_TEMPL"), TaskType.Action)
		{

		}

		/// <summary>
		/// A fixed GUID string constant is passed to the base constructor, rather than an ID
		/// derived through WorkflowUtils.
		/// </summary>
		public const string ActionTypeID = "79147C0B-832B-4353-8011-5C72BE201E04";

		public override long HelpTopicID => 1147;

		protected override ITaskTypeConfigurationService2 GetConfigurationService()
		{
			return new ConfigurationService(Module, this);
		}

		protected override ITaskTypeValidationService GetValidationService()
		{
			return new ValidationService(Module);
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

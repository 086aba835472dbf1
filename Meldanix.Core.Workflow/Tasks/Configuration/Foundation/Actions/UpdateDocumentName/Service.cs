/*
 * Registers the document-rename action type for document work items only, owned by foundation and
 * placed in the document category. The only service factory it overrides is the configuration
 * service, created with Module and this service. HelpTopicID returns a fixed topic number.
 */
using Meldanix.Common.Core;
using System;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.UpdateDocumentName
{
	[TaskTypeDocumentCategory]
	[SupportsWorkItemContentType(WorkItemType.DOCUMENT)]
	[TaskTypeOwner(TaskTypeOwner.FOUNDATION)]
	internal class Service : ServiceBase
	{
		public static readonly Guid ActionTypeID = WorkflowUtils.GetActionTypeID(ActionType.FLDR_RENAME);

		public Service(ConfigurationModule module)
			: base(module, ActionTypeID, Strings.GetString("STR_RC_WFACTION_DOC_UPDATE_DOCUMENT_NAME"), TaskType.Action)
		{
		}

		public override long HelpTopicID
		{
			get { return 1107; }
		}

		protected override ITaskTypeConfigurationService2 GetConfigurationService()
		{
			return new ConfigurationService(Module, this);
		}
	}
}

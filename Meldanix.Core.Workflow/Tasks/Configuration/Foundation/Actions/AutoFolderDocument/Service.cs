/*
 * Registers the auto-folder action type as a document-category action limited to document work
 * items. It is keyed by an ActionTypeID derived from ActionType.AutoFolderDocument. Each service
 * getter returns a new instance of this document's configuration, validation or report service.
 * The configuration and report services also receive this instance as their task-type service. The
 * type lists the folder-document-extraction action as its one related task type, and reports
 * related configuration as allowed for its supported content types.
 */
using System;
using System.Collections.Generic;
using Meldanix;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Core;
using Meldanix.Core.Workflow.Tasks.Configuration;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.AutoFolderDocument;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.AutoFolderDocument
{
	[TaskTypeDocumentCategory]
	[SupportsWorkItemContentType(WorkItemType.Document)]
	class Service : ServiceBase
	{
		/// <summary>
		/// Computed once at type initialization, so the constructor and every instance share the
		/// same ID.
		/// </summary>
		public static readonly Guid ActionTypeID = WorkflowUtils.GetActionTypeID(ActionType.AutoFolderDocument);
		public Service(ConfigurationModule module)
			: base(module, ActionTypeID, Strings.GetString("STR_RC_WFACTION_DOC_AUTO_FOLDER_DOCUMENT"), TaskType.Action)
		{
		}

		public override Int64 HelpTopicID { get { return 1007; } }
        public override Meldanix.Common.Core.Workflow.Tasks.TaskTypeRelatedConfigurationInfo RelatedConfigurationInfo { get { return Meldanix.Common.Core.Workflow.Tasks.TaskTypeRelatedConfigurationInfo.Create(TaskTypeRelatedConfigurationInfoMode.Allowed, SupportedWorkItemContentTypes); } }

        protected override Meldanix.Common.Core.Workflow.Tasks.ITaskTypeConfigurationService2 GetConfigurationService()
		{
			return new ConfigurationService(Module, this);
		}

		protected override Meldanix.Common.Core.Workflow.Tasks.ITaskTypeValidationService GetValidationService()
		{
			return new ValidationService(Module);
		}

        /// <summary>
        /// Wraps the single related action ID in an enumerable of one element.
        /// </summary>
        protected override IEnumerable<Guid> GetRelatedTaskTypes()
        {
            return WorkflowUtils.GetActionTypeID(ActionType.FolderDocumentExtraction).AsEnumerable();
        }

        protected override Meldanix.Common.Core.Workflow.Tasks.ITaskTypeConfigurationReportService GetConfigurationReportService()
		{
			return new ConfigurationReportService(Module, this);
		}
	}
}

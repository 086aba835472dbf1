/*
 * Registers the action that assigns a document to a reading group, with an action type id, a
 * localized name, a help topic and support for documents only. Each service getter builds a new
 * configuration, validation, license or report service on the shared Module.
 * RelatedConfigurationInfo marks the action as related to administrative tasks only, and
 * GetRelatedTaskTypes links it to the assign-document-to-group action.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Meldanix.Common.Core;
using Meldanix.Common.Core.Workflow;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Workflow.Tasks;
using Strings = Meldanix.Localization.Strings;

namespace Meldanix.Core.Workflow.Tasks.Configuration.DKT.Actions.AssignDocumentToReadingGroup
{
    [TaskTypeDocumentCategory]
    [SupportsWorkItemContentType(Meldanix.Workflow.WorkItemType.Document)]
    [SuspendedTaskType(SuspendedTaskType.WorkView)]
    [TaskTypeOwner(TaskTypeOwner.RecordsArray)]
    internal class Service : ServiceBase
    {
        /// <summary>
        /// Computed once from the action type enum, so the constructor and any other caller use the
        /// same id.
        /// </summary>
        public static readonly Guid ActionTypeID = WorkflowUtils.GetActionTypeID(Meldanix.Workflow.Tasks.ActionType.AssignDocumentToReadingGroup);

        public override long HelpTopicID
        {
            get
            {
                return 1004;
            }
        }

        /// <summary>
        /// Combines the AdministrativeTaskOnly mode with the supported work item content types that
        /// the base class exposes.
        /// </summary>
        public override Meldanix.Common.Core.Workflow.Tasks.TaskTypeRelatedConfigurationInfo RelatedConfigurationInfo =>
            Meldanix.Common.Core.Workflow.Tasks.TaskTypeRelatedConfigurationInfo.Create(
                Meldanix.Workflow.Tasks.TaskTypeRelatedConfigurationInfoMode.AdministrativeTaskOnly, SupportedWorkItemContentTypes);

        public Service(ConfigurationModule module) :
            base(module, ActionTypeID, Strings.GetString("STR_RC_WFACTION_DOC_ASSIGN_DOCUMENT_TO_READING_GROUP"), TaskType.Action)
        {
        }

        protected override Meldanix.Common.Core.Workflow.Tasks.ITaskTypeConfigurationService2 GetConfigurationService()
        { return new ConfigurationService(Module, this); }

        /// <summary>
        /// Yields exactly one related type, the assign-document-to-group action.
        /// </summary>
        protected override IEnumerable<Guid> GetRelatedTaskTypes()
        {
            yield return WorkflowUtils.GetActionTypeID(ActionType.AssignDocumentToGroup);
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
    }
}

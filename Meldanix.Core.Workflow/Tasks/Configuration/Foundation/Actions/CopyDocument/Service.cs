/*
 * Registers the copy-document action in the document category for Document work items. Its type ID
 * comes from WorkflowUtils by ActionType.CopyDocument rather than from a literal. The overrides
 * supply its configuration, validation and report services.
 */
using static Meldanix.Common.Core.WorkflowUtils;
using System;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CopyDocument
{
    [TaskTypeDocumentCategory]
    [SupportsWorkItemContentType(WorkItemType.Document)]
    [TaskTypeOwner(TaskTypeOwner.EmailAdministration)]
    class Service : ServiceBase
    {
        /// <summary>
        /// Being static readonly, the ID is computed once when the type initializes and is then
        /// passed to the base constructor by every instance.
        /// </summary>
        public static readonly Guid ActionTypeID = Meldanix.Common.Core.WorkflowUtils.GetActionTypeID(ActionType.CopyDocument);

        public Service(ConfigurationModule module) : base(module, ActionTypeID, Strings.GetString("STR_RC_WFACTION_DOC_COPY_DOCUMENT"), TaskType.Action)
        {
        }

        public override long HelpTopicID
        {
            get { return 1015L; }
        }

        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            return new ConfigurationService(this.Module, this);
        }

        protected override ITaskTypeValidationService GetValidationService()
        {
            return new ValidationService(this.Module);
        }

        protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
        {
            return new ConfigurationReportService(this.Module, this);
        }
    }
}

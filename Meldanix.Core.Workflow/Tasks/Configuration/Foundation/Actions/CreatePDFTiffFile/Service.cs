/*
 * Registers the create PDF/TIFF action as a task type. The attributes put it in the document
 * category, limit it to document work items and mark scanning as its owner. The constructor hands
 * the base class the action type ID, a localized display name and TaskType.Action. The four
 * factory overrides give the base class this action's configuration, validation, license and
 * report services, each built as a new instance over the shared Module.
 */
using Meldanix.Common.Core;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using System;
using TaskConfiguration = Meldanix.Workflow.Tasks.Actions.CreatePdfTiffFile.TaskConfiguration;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CreatePDFTiffFile
{
    [TaskTypeDocumentCategory]
    [SupportsWorkItemContentType(WorkItemType.Document)]
    [TaskTypeOwner(TaskTypeOwner.Scanning)]
    internal class Service : ServiceBase
    {
        /// <summary>
        /// Computed once and shared by every instance; the constructor passes it to the base.
        /// </summary>
        public static readonly Guid ActionTypeID = WorkflowUtils.GetActionTypeID(ActionType.CreatePdfTiff);

        public Service(ConfigurationModule module)
            : base(module, ActionTypeID, Strings.GetString("STR_RC_WFACTION_DOC_CREATEPDFTIFFFILE"), TaskType.Action)
        { }

        public override long HelpTopicID => 1029;

        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            // Passes this service in as the task type service, as the report factory below also
            // does.
            return new ConfigurationService(Module, this);
        }

        protected override ITaskTypeValidationService GetValidationService()
        {
            return new ValidationService(Module);
        }

        protected override ITaskTypeLicenseService GetLicenseService()
        {
            return new LicenseService(Module);
        }

        protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
        {
            return new ConfigurationReportService(Module, this);
        }
    }
}

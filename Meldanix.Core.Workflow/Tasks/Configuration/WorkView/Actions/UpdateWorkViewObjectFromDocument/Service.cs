/*
 * Registers the update-WorkView-object-from-document action. It sits in the document category,
 * applies to work items and is owned by WorkView. Its GUID comes from WorkflowUtils for the
 * matching ActionType member. It supplies the configuration, validation, license, report and
 * dependency services to the base class.
 */
using System;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.UpdateWorkViewObjectFromDocument
{
    [TaskTypeDocumentCategory]
    [SupportsWorkItemContentType(WorkItemType.WorkItem)]
    [TaskTypeOwner(TaskTypeOwner.WorkView)]
    class Service : ServiceBase
    {
        /// <summary>
        /// Computed once, when the type is first used, and shared by every instance.
        /// </summary>
        public static readonly Guid ActionTypeID = WorkflowUtils.GetActionTypeID(ActionType.WorkView_UpdateWorkViewObjectFromDocument);

        /// <summary>
        /// Unlike the suppress-screen-action service, this one looks up the localized name again on
        /// each construction rather than storing it in a static field.
        /// </summary>
        public Service(ConfigurationModule module)
            : base(module, ActionTypeID, Strings.GetString("STR_RC_WFACTION_DOC_UPDATE_WVOBJ"), TaskType.Action)
        {
        }

        public 
        override long HelpTopicID {
            get { return 1109; }
        }

        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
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

        protected override ITaskTypeDependencyService GetDependencyService()
        {
            return new DependencyService(Module);
        }
    }
}

/*
 * Registers the create-object-from-document action type with its ID, localized name, help topic
 * and category attributes. A factory method for each concern builds that concern's service over
 * the shared module. The configuration and report services also receive this instance as their
 * task type service, which ties them back to the action.
 */
using System;

using Meldanix.Common.Core;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.CreateWorkViewObjectFromDocument
{
    [TaskTypeDocumentCategory]
    [SupportsWorkItemContentType(Meldanix.Workflow.WorkItemType.Document)]
    [SuspendedTaskType(Meldanix.Workflow.Tasks.SuspendedTaskType.RobotAutomation)]
    [TaskTypeOwner(TaskTypeOwner.Research)]
    internal class Service : ServiceBase
    {
        public Service(ConfigurationModule module)
            : base(module,
                   ActionTypeID,
                   Strings.GetString("STR_RC_WFACTION_DOC_CREATE_WVOBJ"),
                   TaskType.Action)
        {
        }

        public override long HelpTopicID => 1034;

        /// <summary>
        /// Derived from the action type value rather than written as a literal; as a static field
        /// it is set before any constructor call reads it.
        /// </summary>
        public static readonly Guid ActionTypeID = WorkflowUtils.GetActionTypeID(ActionType.CreateWorkViewObjectFromDocument);

        protected override ITaskTypeConfigurationService2 GetConfigurationService() => new ConfigurationService(Module, this);
        protected override ITaskTypeValidationService GetValidationService() => new ValidationService(Module);
        protected override ITaskTypeLicenseService GetLicenseService() => new LicenseService(Module);
        protected override ITaskTypeConfigurationReportService GetConfigurationReportService() => new ConfigurationReportService(Module, this);
        protected override ITaskTypeDependencyService GetDependencyService() => new DependencyService(Module);
    }
}

/*
 * Registers the delete-object action type for WorkView object work items, with its fixed ID,
 * localized name and help topic, and creates the service for each concern on demand over the
 * shared module.
 */
using System;

using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.DeleteObject
{
    [TaskTypeWorkViewCategory]
    [SupportsWorkItemContentType(Meldanix.Workflow.WorkItemType.WorkViewObject)]
    [TaskTypeOwner(TaskTypeOwner.Research)]
    internal class Service : ServiceBase
    {
        public const string ActionTypeID = "45BAA8DC-69B5-4527-8AE8-1F7F37AF1D0D";
        /// <summary>
        /// Resolved once, when the class is first initialized, so the name uses the localized
        /// strings available at that moment rather than at each construction.
        /// </summary>
        public static string ActionName = Localization.Strings.GetString("STR_WV_WFACTION_DELETE_OBJECT");

        public Service(ConfigurationModule module)
            : base(module, ActionTypeID, ActionName, TaskType.Action) { }

        public override long HelpTopicID => 10020;

        protected override ITaskTypeConfigurationService2 GetConfigurationService() => new ConfigurationService(Module, this);
        protected override ITaskTypeValidationService GetValidationService() => new ValidationService(Module);
        protected override ITaskTypeLicenseService GetLicenseService() => new LicenseService(Module);
        protected override ITaskTypeConfigurationReportService GetConfigurationReportService() => new ConfigurationReportService(Module, this);
        protected override ITaskTypeDependencyService GetDependencyService() => new DependencyService(Module);
    }
}

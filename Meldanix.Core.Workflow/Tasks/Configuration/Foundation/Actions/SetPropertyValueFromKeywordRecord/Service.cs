/*
 * Registers the action that sets a property from a keyword record. It is limited to document and
 * folder work items, and supplies configuration, validation, dependency, report and import/export
 * services. Each service getter returns a new instance built from this service's module.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetPropertyValueFromKeywordRecord
{
    using Meldanix.Common.Core.Workflow.Tasks;
    using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
    using Meldanix.Localization;
    using Meldanix.Workflow;
    using Meldanix.Workflow.Tasks;
    using System;

    [TaskTypePropertyCategory]
    [SupportsWorkItemContentType(WorkItemType.Document)]
    [SupportsWorkItemContentType(WorkItemType.Folder)]
    [TaskTypeOwner(TaskTypeOwner.MeldanixSoftware)]
    class Service : ServiceBase
    {
        public const string ActionTypeID = "C6B1284C-FDDC-446C-9BFF-52B82945CE61";

        /// <summary>
        /// Unlike the static ActionName in the repository-value service, the display name is
        /// localized again on each construction.
        /// </summary>
        public Service(ConfigurationModule module)
            : base(module, ActionTypeID, Strings.GetString("STR_RC_WFACTION_KEY_SETPROP_FROM_KEYRECORD"), TaskType.Action)
        {
        }

        /// <summary>
        /// Fixed help topic number for this action type.
        /// </summary>
        public override long HelpTopicID => 1129;

        protected override ITaskTypeConfigurationService2 GetConfigurationService() => new ConfigurationService(Module, this);
        protected override ITaskTypeValidationService GetValidationService() => new ValidationService(Module);
        protected override ITaskTypeDependencyService GetDependencyService() => new DependencyService(Module);
        protected override ITaskTypeConfigurationReportService GetConfigurationReportService() => new ConfigurationReportService(Module, this);
        protected override Meldanix.Common.Core.Workflow.Tasks.Services.ITaskTypeImportExportService GetImportExportService() => new ImportExportService(Module);
    }
}

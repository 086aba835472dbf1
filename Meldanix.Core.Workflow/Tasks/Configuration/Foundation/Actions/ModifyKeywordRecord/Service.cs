/*
 * Registers the modify keyword record action type as a foundation keyword action for documents and
 * folders. The constructor passes the fixed ID, localized name and Action kind to ServiceBase. The
 * factory overrides supply configuration, validation, dependency, report and import/export
 * services. The configuration and report services also receive this service as their task type
 * service.
 */
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.ModifyKeywordRecord;
using System;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.ModifyKeywordRecord
{
    [TaskTypeOwner(TaskTypeOwner.Foundation)]
    [SupportsWorkItemContentType(WorkItemType.Document)]
    [SupportsWorkItemContentType(WorkItemType.Folder)]
    [TaskTypeKeywordCategory()]
    internal class Service : ServiceBase
    {
        /// <summary>
        /// The ID is a constant string, not a Guid computed from an ActionType value, and it is
        /// passed to the base constructor as a string.
        /// </summary>
        public const string ActionTypeID = "5483D14A-2629-4576-A688-CA33272987F3";

        public Service(ConfigurationModule module)
            : base(module, ActionTypeID, Meldanix.Localization.Strings.GetString("STR_RC_WFACTION_KEY_MODIFY_KEYRECORD"), TaskType.Action)
        {
        }

        public override long HelpTopicID => 1130L;

        protected override Meldanix.Common.Core.Workflow.Tasks.ITaskTypeConfigurationService2 GetConfigurationService() => new ConfigurationService(Module, this);

        protected override Meldanix.Common.Core.Workflow.Tasks.ITaskTypeValidationService GetValidationService() => new ValidationService(Module);

        protected override Meldanix.Common.Core.Workflow.Tasks.ITaskTypeDependencyService GetDependencyService() => new DependencyService(Module);

        protected override Meldanix.Common.Core.Workflow.Tasks.ITaskTypeConfigurationReportService GetConfigurationReportService() => new ConfigurationReportService(Module, this);

        /// <summary>
        /// Unlike the increment/decrement action services, this one also supplies an import/export
        /// service, which lists and remaps the repository items its settings refer to.
        /// </summary>
        protected override Meldanix.Common.Core.Workflow.Tasks.Services.ITaskTypeImportExportService GetImportExportService() => new ImportExportService(Module);
    }
}

/*
 * Registers the copy-keyword-record workflow action. The attributes put it in the keyword
 * category, allow it on page and item work items and mark it as core-owned. The constructor passes
 * a fixed type ID, a localized name and the Action task type to the base. Each Get...Service
 * override builds a new instance of the matching service class from this folder. The configuration
 * and report services also receive this service as their ITaskTypeService.
 */
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Workflow.Tasks.Services;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow;
using System;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CopyKeywordRecord
{
    [TaskTypeKeywordCategory]
    [SupportsWorkItemContentType(WorkItemType.Page)]
    [SupportsWorkItemContentType(WorkItemType.Item)]
    [TaskTypeOwnerAttribute(TaskTypeOwner.Core)]
    internal class Service : Meldanix.Core.Workflow.Tasks.Configuration.ServiceBase
    {
        /// <summary>
        /// Passed to the base constructor as this task type's ID. It is a literal GUID, while the
        /// related-document actions look their IDs up through WorkflowUtils.
        /// </summary>
        public static readonly Guid ActionTypeID = new Guid("4E831598-922D-4411-B617-8B916F6EBD85");

        public Service(ConfigurationModule module)
            : base(module, ActionTypeID, Strings.GetString("STR_RC_WFACTION_KEY_COPY_KEYRECORD"), TaskType.Action)
        {
        }

        public override long HelpTopicID => 1127;
        /// <summary>
        /// A new service object is created on every call, so none of them holds state between
        /// calls.
        /// </summary>
        protected override ITaskTypeConfigurationService2 GetConfigurationService() => new ConfigurationService(Module, this);
        protected override ITaskTypeValidationService GetValidationService() => new ValidationService(Module);
        protected override ITaskTypeDependencyService GetDependencyService() => new DependencyService(Module);
        protected override ITaskTypeConfigurationReportService GetConfigurationReportService() => new ConfigurationReportService(Module, this);
        protected override ITaskTypeImportExportService GetImportExportService() => new ImportExportService(Module);
    }
}

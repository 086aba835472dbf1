/*
 * Registers the copy-keyword-records-to-related-document workflow action. Unlike the
 * copy-keyword-record action, it is allowed only on page work items. It declares read access to a
 * related configuration and wires up its configuration, validation, report, import/export and
 * dependency services. Each service is created fresh from the module on every call, and the
 * configuration and report services also receive this service.
 */
using Meldanix.Common.Core;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Workflow.Tasks.Services;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using System;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CopyKeywordRecordsToRelatedDocument
{
    [TaskTypeKeywordCategory]
    [SupportsWorkItemContentType(WorkItemType.Page)]
    [TaskTypeOwnerAttribute(TaskTypeOwner.Core)]
    internal class Service : Meldanix.Core.Workflow.Tasks.Configuration.ServiceBase
    {
        /// <summary>
        /// The type ID is looked up from the ActionType enum through WorkflowUtils instead of being
        /// written as a literal. It is computed once, when the class is first used.
        /// </summary>
        public static readonly Guid ActionTypeID = WorkflowUtils.GetActionTypeID(ActionType.CopyKeywordRecordToFromRelatedDocument);

        public Service(ConfigurationModule module)
            : base(module, Service.ActionTypeID, Strings.GetString("STR_RC_WFACTION_KEY_COPY_KEYWORD_RECORDS_TO_RELATED"), TaskType.Action)
        {
        }

        public override long HelpTopicID => 1019;
        /// <summary>
        /// Declares that this action reads a related configuration, passing the
        /// SupportedWorkItemContentTypes list. This matches ConfigurationService, whose default
        /// fills RelatedConfiguration.
        /// </summary>
        public override TaskTypeRelatedConfigurationInfo RelatedConfigurationInfo => TaskTypeRelatedConfigurationInfo.Create(TaskTypeRelatedConfigurationInfoMode.Read, this.SupportedWorkItemContentTypes);
        protected override ITaskTypeConfigurationService2 GetConfigurationService() => new ConfigurationService(this.Module, this);
        protected override ITaskTypeValidationService GetValidationService() => new ValidationService(this.Module);
        protected override ITaskTypeConfigurationReportService GetConfigurationReportService() => new ConfigurationReportService(this.Module, this);
        protected override ITaskTypeImportExportService GetImportExportService() => new ImportExportService(this.Module);
        protected override ITaskTypeDependencyService GetDependencyService() => new DependencyService(this.Module);
    }
}

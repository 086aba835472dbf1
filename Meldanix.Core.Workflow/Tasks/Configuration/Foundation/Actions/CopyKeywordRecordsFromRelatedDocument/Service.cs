/*
 * Registers a document-only, Foundation-owned action task type in the keyword category, identified
 * by an ID derived from its action type and labelled with a localized name. Its
 * related-configuration mode takes configuration from the related task, limited to the supported
 * content types. Each service override creates a new instance bound to the same module, and the
 * configuration and report services also receive this task type.
 */
using System;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Workflow.Tasks.Services;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CopyKeywordRecordsFromRelatedDocument
{
    [TaskTypeKeywordCategory]
    [SupportsWorkItemContentType(WorkItemType.Document)]
    [TaskTypeOwner(TaskTypeOwner.Foundation)]
    internal class Service : ServiceBase
    {
        /// <summary>
        /// Computed once when the type initializes and also passed to the base constructor, so the
        /// registered ID and this public field always match.
        /// </summary>
        public static readonly Guid ActionTypeID = WorkflowUtils.GetActionTypeID(ActionType.CopyKeywordRecordsFromRelatedDocument);

        public Service(ConfigurationModule module)
            : base(module, ActionTypeID, Strings.GetString("STR_RC_WFACTION_KEY_COPY_KEYWORD_RECORDS_FROM_RELATED"), TaskType.Action)
        {
        }

        public override long HelpTopicID => 1018;

        public override TaskTypeRelatedConfigurationInfo RelatedConfigurationInfo =>
            TaskTypeRelatedConfigurationInfo.Create(TaskTypeRelatedConfigurationInfoMode.GetConfigurationFromRelated, SupportedWorkItemContentTypes);

        protected override ITaskTypeConfigurationService2 GetConfigurationService() =>
            new ConfigurationService(Module, this);

        protected override ITaskTypeValidationService GetValidationService() =>
            new ValidationService(Module);

        protected override ITaskTypeConfigurationReportService GetConfigurationReportService() =>
            new ConfigurationReportService(Module, this);

        protected override ITaskTypeImportExportService GetImportExportService() =>
            new ImportExportService(Module);

        protected override ITaskTypeDependencyService GetDependencyService() =>
            new DependencyService(Module);
    }
}

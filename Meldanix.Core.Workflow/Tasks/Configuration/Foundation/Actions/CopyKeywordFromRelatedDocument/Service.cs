/*
 * Registers the copy-keyword-from-related action as a keyword-category task type for documents,
 * owned by Foundation. The constructor passes the fixed action ID, a localized name and the Action
 * kind to ServiceBase. The factory overrides return this action's configuration, validation,
 * dependency and report services, and the configuration and report services are also given this
 * instance.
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

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CopyKeywordFromRelatedDocument
{
    [TaskTypeKeywordCategory]
    [SupportsWorkItemContentType(WorkItemType.Document)]
    [TaskTypeOwner(TaskTypeOwner.Foundation)]
    internal class Service : ServiceBase
    {
        /// <summary>
        /// Computed once when the type is initialized and shared by every instance as its identity.
        /// </summary>
        public static readonly Guid ActionTypeID = WorkflowUtils.GetActionTypeID(ActionType.CopyKeywordFromRelatedItems);

        public Service(ConfigurationModule module)
            : base(module, ActionTypeID, Strings.GetString("STR_RC_WFACTION_KEY_COPY_KEYWORD_FROM_RELATED"), TaskType.Action)
        {
        }

        /// <summary>
        /// Help topic 1017, separate from the records action's 1018.
        /// </summary>
        public override long HelpTopicID => 1017;

        /// <summary>
        /// Settings come from the related configuration set up in SetDefaultConfiguration.
        /// </summary>
        public override TaskTypeRelatedConfigurationInfo RelatedConfigurationInfo =>
            TaskTypeRelatedConfigurationInfo.Create(TaskTypeRelatedConfigurationInfoMode.GetConfigurationFromRelated, SupportedWorkItemContentTypes);

        protected override ITaskTypeConfigurationService2 GetConfigurationService() =>
            new ConfigurationService(Module, this);

        /// <summary>
        /// The validation service gets only the module; it reads the flags, IDs and names it checks
        /// from the arguments passed to ValidateAsync.
        /// </summary>
        protected override ITaskTypeValidationService GetValidationService() =>
            new ValidationService(Module);

        /// <summary>
        /// No import/export service is registered here, unlike the records action.
        /// </summary>
        protected override ITaskTypeDependencyService GetDependencyService() =>
            new DependencyService(Module);

        protected override ITaskTypeConfigurationReportService GetConfigurationReportService() =>
            new ConfigurationReportService(Module, this);
    }
}

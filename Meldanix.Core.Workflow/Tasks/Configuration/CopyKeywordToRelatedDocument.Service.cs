/*
 * Registers the Copy Keyword To Related Document action type. It supplies the action's GUID, its
 * help topic 1020 and its localized name, and creates the four helper services for this action.
 * Each helper is built on the same Module. The class attributes limit the action to Document work
 * items and place it in the keyword category. RelatedConfigurationInfo reports that related
 * configuration is organised by work item content type.
 */
using System;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.Common.Core.Workflow;

namespace Meldanix.Core.Workflow.Tasks.Configuration.
    Foundation.Actions.CopyKeywordToRelatedDocument
{
    /// <summary>
    /// Implements the Copy Keyword To Related Document action.
    /// </summary>
    [TaskTypeKeywordCategory]
    [SupportsWorkItemContentType(WorkItemType.Document)]
    [TaskTypeOwner(TaskTypeOwner.Foundation)]
    class Service : ServiceBase
    {
        /// <summary>
        /// The <see cref="ActionType"/> that 
        /// is acted upon by this service.
        /// </summary>
        public static readonly Guid ActionTypeID = WorkflowUtils.
            GetActionTypeID(ActionType.CopyKeywordToRelatedDocument);

        /// <inheritdoc />
        public override long HelpTopicID { get { return 1020; } }

        /// <inheritdoc />
        public override TaskTypeRelatedConfigurationInfo RelatedConfigurationInfo
        {
            // A new info object is created on every read of this property; none is cached.
            get
            {
                // Combines the WorkItemContentTypes mode with the base class's
                // SupportedWorkItemContentTypes list.
                return TaskTypeRelatedConfigurationInfo.Create(
                    TaskTypeRelatedConfigurationInfoMode.WorkItemContentTypes,
                    SupportedWorkItemContentTypes);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Service"/> class.
        /// </summary>
        /// <param name="module">The configuration module.</param>
        public Service(ConfigurationModule module )
			: base(module, ActionTypeID, Strings.GetString("STR_RC_WFACTION_KEY_COPY_KEYWORD_TO_RELATED"), TaskType.Action)
			{
			}

        /// <inheritdoc />
        protected override ITaskTypeConfigurationService2 
            GetConfigurationService()
        {
            // This service passes itself to the configuration service as the ITaskTypeService.
            return new ConfigurationService(Module, this);
        }

        /// <inheritdoc />
        protected override ITaskTypeValidationService GetValidationService()
        {
            // The validation service receives only the module; it reads everything it checks from
            // the ValidationArgs it is given.
            return new ValidationService(Module);
        }

        /// <inheritdoc />
        protected override ITaskTypeDependencyService 
            GetDependencyService()
        {
            // The dependency service reports the source and destination property names, when set,
            // as dependencies.
            return new DependencyService(Module);
        }

        /// <inheritdoc />
        protected override ITaskTypeConfigurationReportService
            GetConfigurationReportService()
        {
            // The report service also receives this service as its ITaskTypeService, matching the
            // configuration service.
            return new ConfigurationReportService(Module, this);
        }
    }
}

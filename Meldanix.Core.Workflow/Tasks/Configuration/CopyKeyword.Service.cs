using System;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.Common.Core.Workflow;

namespace Meldanix.Core.Workflow.Tasks.Configuration.
    Foundation.Actions.CopyKeyword
{
    /// <summary>
    /// Implements the Copy Keyword action.
    /// </summary>
    [TaskTypeKeywordCategory]
    [SupportsWorkItemContentType(WorkItemType.Document)]
    [SupportsWorkItemContentType(WorkItemType.Folder)]
    [TaskTypeOwner(TaskTypeOwner.Foundation)]
    class Service : ServiceBase
    {
        /// <summary>
        /// The <see cref="ActionType"/> that 
        /// is acted upon by this service.
        /// </summary>
        public static readonly Guid ActionTypeID = WorkflowUtils.
            GetActionTypeID(ActionType.CopyKeyword);

        /// <inheritdoc />
        public override long HelpTopicID { get { return 1016; } }

        /// <summary>
        /// Initializes a new instance of the <see cref="Service"/> class.
        /// </summary>
        /// <param name="module">The configuration module.</param>
        public Service(ConfigurationModule module)
			: base(module, ActionTypeID, Strings.GetString("STR_RC_WFACTION_KEY_COPY_KEYWORD"), TaskType.Action)
			{
			}

        /// <inheritdoc />
        protected override ITaskTypeConfigurationService2 
            GetConfigurationService()
        {
            // The configuration service is bound to this task type service, which enables property
            // bag support for the action.
            return new ConfigurationService(Module, this);
        }

        /// <inheritdoc />
        protected override ITaskTypeValidationService GetValidationService()
        {
            // Validation depends only on the module; the settings are supplied to each call.
            return new ValidationService(Module);
        }

        /// <inheritdoc />
        protected override ITaskTypeDependencyService 
            GetDependencyService()
        {
            // The dependency service reports the property names used for the source and
            // destination keyword types.
            return new DependencyService(Module);
        }

        /// <inheritdoc />
        protected override ITaskTypeConfigurationReportService
            GetConfigurationReportService()
        {
            // The report service receives this task type service so it can look up associated task
            // types and users.
            return new ConfigurationReportService(Module, this);
        }
    }
}

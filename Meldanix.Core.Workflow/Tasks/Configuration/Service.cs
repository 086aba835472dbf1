/*
 * Registers the Copy Property action type, supplying its GUID, help topic 1022 and localized name.
 * It also creates the configuration, validation, dependency and report services for the action,
 * each on the same Module. The attributes mark it as a property-category Foundation action with
 * the work item content type None. GetRelatedTaskTypes links it to the Copy Property To Related
 * Items and Copy Property From Related Items action types.
 */
using System;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.CopyProperty;

namespace Meldanix.Core.Workflow.Tasks.Configuration.
    Foundation.Actions.CopyProperty
{
    /// <summary>
    /// Implements the Copy Property action.
    /// </summary>
    [TaskTypePropertyCategory]
    [SupportsWorkItemContentType(WorkItemType.None)]
    [TaskTypeOwner(TaskTypeOwner.Foundation)]
    class Service : ServiceBase
    {

        /// <summary>
        /// The <see cref="ActionType"/> that 
        /// is acted upon by this service.
        /// </summary>
        public static readonly Guid ActionTypeID = WorkflowUtils.
            GetActionTypeID(ActionType.CopyProperty);

        /// <inheritdoc />
        public override long HelpTopicID { get { return 1022; } }

        /// <summary>
        /// Initializes a new instance of the <see cref="Service"/> class.
        /// </summary>
        /// <param name="module">The configuration module.</param>
        public Service(ConfigurationModule module )
			: base(module, ActionTypeID, Strings.GetString("STR_RC_WFACTION_PROP_COPY_PROPERTY"), TaskType.Action)
			{
			}


        /// <inheritdoc />
        protected override System.Collections.Generic.
            IEnumerable<Guid> GetRelatedTaskTypes()
        {
            // The IDs are yielded lazily, the to-related type first and then the from-related
            // type.
            yield return WorkflowUtils.GetActionTypeID(ActionType.CopyPropertyToRelatedItems);
            yield return WorkflowUtils.GetActionTypeID(ActionType.CopyPropertyFromRelatedItems);
        }

        /// <inheritdoc />
        protected override ITaskTypeConfigurationService2 
            GetConfigurationService()
        {
            // The configuration service receives this service as its ITaskTypeService.
            return new ConfigurationService(Module, this);
        }

        /// <inheritdoc />
        protected override ITaskTypeValidationService GetValidationService()
        {
            // The validation service is built from the module only.
            return new ValidationService(Module);
        }

        /// <inheritdoc />
        protected override ITaskTypeDependencyService 
            GetDependencyService()
        {
            // A new dependency service is created on each call; none is cached.
            return new DependencyService(Module);
        }

        /// <inheritdoc />
        protected override ITaskTypeConfigurationReportService
            GetConfigurationReportService()
        {
            // The report service, like the configuration service, receives this service alongside
            // the module.
            return new ConfigurationReportService(Module, this);
        }
    }
}

/*
 * Defines an action task type whose ID comes from the ActionType NoAction entry and whose display
 * name is the localized STR_RC_NONE text. Its two overrides give the base class a configuration
 * service and a validation service, each built from the module.
 */
using static Meldanix.Common.Core.WorkflowUtils;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.None;
using System;
using Meldanix.Localization;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions
{
    /// <summary>
    /// The attributes let this action run on work items of any content type and mark Foundation as
    /// its owner.
    /// </summary>
    [SupportsWorkItemContentType(WorkItemType.AnyType),
    TaskTypeOwner(TaskTypeOwner.Foundation)]
    internal class Service : ServiceBase
    {
        /// <summary>
        /// The ID is taken from the ActionType NoAction entry.
        /// </summary>
        public static readonly Guid ActionTypeID = ActionType.NoAction.GetActionTypeID();

        /// <summary>
        /// This placeholder action is registered with no report service and no configuration pages.
        /// </summary>
        public Service(
            Meldanix.Core.Workflow.Tasks.Configuration.ConfigurationModule module)
            : base(module, ActionTypeID,
                Strings.GetString("STR_RC_NONE"),
                TaskType.Action)
        {
        }

        /// <inheritdoc/>
        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            // The service gets this instance along with the module, so it can refer back to the
            // task type it configures.
            return new ConfigurationService(this.Module, this);
        }

        /// <inheritdoc/>
        protected override ITaskTypeValidationService GetValidationService()
        {
            // Validation is built from the module alone, without this task type instance.
            return new ValidationService(this.Module);
        }
    }
}

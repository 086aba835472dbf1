/*
 * Registers the promote disk group action as a system-category workflow task type for all work
 * item content types. It hands out the configuration, validation and report services that seed,
 * check and describe the action's settings.
 */
using static Meldanix.Common.Core.WorkflowUtils;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Strings = Meldanix.Localization.Strings;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.PromoteDiskGroup
{
    [TaskTypeOwner(TaskTypeOwner.DocRetentionCandidatesPlugin)]
    [TaskTypeSystemCategory]
    [SupportsWorkItemContentType(WorkItemType.All)]
    class Service : ServiceBase
    {
        /// <summary>
        /// Computed once from the action type enum; it is the identity passed to the base
        /// constructor.
        /// </summary>
        public static readonly System.Guid ActionTypeID = Meldanix.Common.Core.WorkflowUtils.GetActionTypeID(ActionType.PromoteDiskGroupAction);

        public Service(ConfigurationModule module) 
            : base(module, ActionTypeID, Strings.GetString("STR_RC_WFACTION_SYS_PROMOTE_DISKGROUP"), TaskType.Action)
        {
        }

        public override long HelpTopicID
        {
            get { return 1062; }
        }

        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            // Each call builds a new service, with this instance passed as the owning task type.
            return new ConfigurationService(Module, this);
        }

        protected override ITaskTypeValidationService GetValidationService()
        {
            return new ValidationService(Module);
        }

        protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
        {
            return new ConfigurationReportService(Module, this);
        }
    }
}

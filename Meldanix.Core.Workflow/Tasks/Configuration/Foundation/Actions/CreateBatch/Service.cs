/*
 * Registers the create-batch action type for document work items in the system category, with
 * configuration, validation and report services. The type is flagged as obsolete.
 */
using System;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CreateBatch;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CreateBatch
{
    [TaskTypeSystemCategory]
    [SupportsWorkItemContentType(global::Meldanix.Workflow.WorkItemType.Document)]
    [TaskTypeOwner(TaskTypeOwner.Common)]
    internal class Service : ServiceBase
    {
        /// <summary>
        /// Derived once per type load from the CreateBatch action-type enum member through
        /// WorkflowUtils.
        /// </summary>
        public static readonly Guid ActionTypeID = WorkflowUtils.GetActionTypeID(global::Meldanix.Workflow.Tasks.ActionType.CreateBatch);

        public Service(ConfigurationModule module)
            : base(module, ActionTypeID, Strings.GetString("STR_RC_WFACTION_SYS_CREATE_BATCH"), TaskType.Action)
        {
        }

        public override long HelpTopicID => 1024;

        /// <summary>
        /// The type reports itself as obsolete yet still supplies all three services below.
        /// </summary>
        public override bool IsObsolete => true;

        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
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

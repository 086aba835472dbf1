/*
 * Registers the create server job action as a system category task type for document work items
 * and marks it obsolete. The constructor passes the base the action type ID for RunServerJob, a
 * localized name and TaskType.Action. The overrides build the configuration, validation and report
 * services, each new per call over the shared Module.
 */
using Meldanix.Common.Core;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using System;
using TaskConfiguration = Meldanix.Workflow.Tasks.Actions.CreateServerJob.TaskConfiguration;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CreateServerJob
{
    [TaskTypeSystemCategory]
    [SupportsWorkItemContentType(WorkItemType.Document)]
    internal class Service : ServiceBase
    {
        /// <summary>
        /// Derived from ActionType.RunServerJob once and shared by all instances.
        /// </summary>
        public static readonly Guid ActionTypeID = WorkflowUtils.GetActionTypeID(ActionType.RunServerJob);

        public Service(ConfigurationModule module)
            : base(module, ActionTypeID, Strings.GetString("STR_RC_WFACTION_SYS_CREATE_SERVER_JOB"), TaskType.Action)
        { }

        public override long HelpTopicID => 1032;

        public override bool IsObsolete => true;

        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            return new ConfigurationService(Module, this);
        }

        protected override ITaskTypeValidationService GetValidationService()
        {
            return new ValidationService(Module);
        }

        /// <summary>
        /// The report service receives this service as its task type service.
        /// </summary>
        protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
        {
            return new ConfigurationReportService(Module, this);
        }
    }
}

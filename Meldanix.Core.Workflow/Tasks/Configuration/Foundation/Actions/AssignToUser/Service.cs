/*
 * Registers the Assign to User action type with its ID, localized name, help topic and
 * load-balancing keyword. The attributes declare that it may suspend for a required task
 * assignment. The overrides create the configuration, validation, report and dependency services,
 * each tied to the module, passing this service where the constructor takes it. CurrentQueueID is
 * the default QueueID that ConfigurationService writes, and ValidationService skips its queue
 * checks when it sees this value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.AssignToUser;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.AssignToUser;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.AssignToUser
{
    /// <summary>
    ///     The task type service.
    /// </summary>
    [SuspendedTaskType(SuspendedTaskType.TaskAssignmentRequired)]
    [TaskTypeOwner(TaskTypeOwner.Core)]
    [TaskTypeSystemCategory]
    [SupportsWorkItemContentType(WorkItemType.All)]
    class Service : ServiceBase
    {
        /// <summary>
        /// This queue ID with value -1 is stored as the default QueueID. ValidationService compares
        /// against it and returns before any repository lookup when it matches.
        /// </summary>
        public static readonly ItemID CurrentQueueID = new ItemID(RepositoryItemType.Queue, -1);
        public Service(
            ConfigurationModule module )
            : base( module, ActionTypeID, Strings.GetString( "STR_RC_WFACTION_SYS_ASSIGN_TO_USER" ), TaskType.Action )
        {
        }
        /// <summary>
        /// Static initializers run before any instance constructor, so ActionTypeID is already set
        /// when the constructor above passes it to the base class.
        /// </summary>
        public static readonly Guid ActionTypeID = WorkflowUtils.GetActionTypeID(ActionType.AssignToUser);
        /// <summary>
        /// Gets the help topic ID for this task type.
        /// </summary>
        /// <value>The help topic id.</value>
        public override long HelpTopicID
        {
            get { return 1005; }
        }

        /// <summary>
        /// Gets the meta keywords.
        /// </summary>
        /// <value>The meta keywords.</value>
        public override IEnumerable<string> MetaKeywords
        {
            get
            {
                return new[]
                       {
                           StandardMetaKeywords.LoadBalancing
                       };
            }
        }

        /// <summary>
        /// Gets the services for this TaskType when it is loaded in-process.
        /// </summary>
        public override TaskTypeRelatedConfigurationInfo RelatedConfigurationInfo
        {
            get
            {
                return TaskTypeRelatedConfigurationInfo.Create( TaskTypeRelatedConfigurationInfoMode.CurrentIntegrationToken,
                        SupportedWorkItemContentTypes );
            }
        }

        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            // Each call creates a new service instance and passes this task type service along
            // with the module.
            return new ConfigurationService( Module, this );
        }

        protected override ITaskTypeValidationService GetValidationService()
        {
            return new ValidationService( Module );
        }

        protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
        {
            return new ConfigurationReportService( Module, this );
        }

        protected override IEnumerable<Guid> GetRelatedTaskTypes()
        {
            // Names AssignUserAction as the single related task type.
            return WorkflowUtils.GetActionTypeID(ActionType.AssignUserAction).AsEnumerable();
        }

        protected override ITaskTypeDependencyService GetDependencyService()
        {
            return new DependencyService( Module );
        }
    }
}

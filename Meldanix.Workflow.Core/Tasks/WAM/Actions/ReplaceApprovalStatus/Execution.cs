/*
 * Changes approval statuses on a work item's approval in a configured approval queue, either for
 * all users (Group) or only for the session's own user (User). Execute resolves the queue, turns
 * the configured statuses into an optional from-status and a target to-status, and calls the
 * matching replace method on the item's approval. A suspended task returned by that call is
 * wrapped in the result. Resume then continues it through the legacy workflow and wraps any
 * further suspended task. This task does not set LastExecutionStatus.
 */
namespace Meldanix.Workflow.Core.Tasks.WAM.Actions.ReplaceApprovalStatus
{
    using System;
    using System.Diagnostics.CodeAnalysis;

    using Meldanix.Workflow.Internal;
    using Meldanix.Workflow.Providers;
    using Meldanix.Workflow.Services;
    using Meldanix.Workflow.Shared;
    using Meldanix.Workflow.Shared.WAM;
    using Meldanix.Workflow.SuspendedTasks;
    using Meldanix.Workflow.Tasks;
    using Meldanix.Workflow.Tasks.WAM.Actions.ReplaceApprovalStatus;
    using Meldanix.Workflow.WAM;

    [ExcludeFromCodeCoverage]
    internal class Execution : WAMExecutionBase<TaskConfiguration, IWorkItem>
    {
        private readonly ILegacyWorkflow _legacyWorkflow;
        private readonly IQueueProvider _queueProvider;
        private readonly ITaskExecutionService _taskExecutionService;

        public Execution(
            ILegacyWorkflow legacyWorkflow, IQueueProvider queueProvider, ITaskExecutionService taskExecutionService)
        {
            Guard.VerifyArgumentNotNull(legacyWorkflow, nameof(legacyWorkflow));
            Guard.VerifyArgumentNotNull(queueProvider, nameof(queueProvider));
            Guard.VerifyArgumentNotNull(taskExecutionService, nameof(taskExecutionService));

            _legacyWorkflow = legacyWorkflow;
            _queueProvider = queueProvider;
            _taskExecutionService = taskExecutionService;
        }

        /// <seealso cref="ITaskExecutionModule.Execute"/>
        public override ExecutionResult Execute(
            ISession session, IWorkItem item, IQueue queue, TaskConfiguration configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));

            ExecutionResult result = ExecutionResult.None;
            // The `as` cast turns a queue that is not an approval queue into null, so a wrong
            // queue type throws the same configuration exception as a missing queue.
            var approvalQueue
                = _queueProvider.GetQueue(session.DataSourceName, configuration.QueueID) as IApprovalQueue;
            if (approvalQueue == null)
            {
                throw new TaskTypeConfigurationException("Approval queue not configured or found");
            }

            ApprovalStatusType? from = null;
            // A FromStatus of -1 leaves from as null rather than naming a status. Any other value,
            // such as Under_Review's numeric value, is cast directly to that status.
            if ((long)configuration.FromStatus != -1)
            {
                from = (ApprovalStatusType)configuration.FromStatus;
            }

            // ToStatus has no -1 case and is always cast directly, so it must hold a valid
            // ApprovalStatusType value.
            ApprovalStatusType to = (ApprovalStatusType)configuration.ToStatus;

            ISuspendedTask suspendedTask = null;
            IWorkItemApproval instance
                = approvalQueue.ApprovalProcess.GetWorkItemApproval(item);
            // A null approval means the item is not in the queue's approval process, and the task
            // cannot go on.
            if (instance == null)
            {
                throw new Exception(
                    string.Format(
                        "Work Item {0} not found in Approval Process {1}",
                        item.IdentificationStringShort,
                        approvalQueue.ApprovalProcess));
            }

            switch (configuration.UserType)
            {
                // Group applies the change across all users of the approval through
                // ReplaceAllUsersApprovalStatus.
                case UserTypeEnum.Group:
                    suspendedTask = instance.ReplaceAllUsersApprovalStatus(
                        session,
                        approvalQueue,
                        from,
                        to,
                        true,
                        args.AllowedSuspendedTaskTypes,
                        args.ScopedPropertyBag);
                    break;

                case UserTypeEnum.User:
                    // User targets the session's own UserID, not a user taken from configuration.
                    suspendedTask = instance.ReplaceUserApprovalStatus(
                        session,
                        approvalQueue,
                        session.UserID,
                        from,
                        to,
                        true,
                        args.AllowedSuspendedTaskTypes,
                        args.ScopedPropertyBag);
                    break;

                // Any UserType other than Group or User is treated as a configuration error.
                default:
                    throw new TaskTypeConfigurationException("User not configured");
            }

            // Without a suspended task the result stays ExecutionResult.None.
            if (suspendedTask != null)
            {
                result =
                    new ExecutionResult(
                        new SuspendedTaskContainer(suspendedTask));
            }

            return result;
        }

        /// <seealso cref="ITaskExecutionModule.Resume"/>
        public override ExecutionResult Resume(
            ISession session,
            IWorkItem item,
            IQueue queue,
            TaskConfiguration configuration,
            ITaskExecutionArgs args,
            ISuspendedTask resumedTask)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));
            Guard.VerifyArgumentNotNull(resumedTask, nameof(resumedTask));

            var result = ExecutionResult.None;
            // The cast throws if the resumed task is not the SuspendedTaskContainer that Execute
            // wraps its tasks in.
            var suspendedTask = (SuspendedTaskContainer)resumedTask;
            ISuspendedTask resumeResult = suspendedTask.Resume(_legacyWorkflow);
            // A non-null result means the work suspended again and is rewrapped. A null result
            // means the resumed work has finished.
            if (resumeResult != null)
            {
                result = new ExecutionResult(new SuspendedTaskContainer(resumeResult));
            }

            return result;
        }
    }
}

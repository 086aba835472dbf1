/*
 * Escalates a work item's overdue approvers in a configured approval queue to a configured user or
 * to the users of an approval role. Execute finds the queue and the item's approval, then adds up
 * the process's reminder intervals to work out when each under-review approver becomes overdue.
 * For each overdue approver it collects replacements and hands the swap to the approval's
 * EscalateApprover. LastExecutionStatus starts as UnhandledException and becomes Success only when
 * an escalation succeeds. An escalation that yields a suspended task ends Execute with that task
 * wrapped, and Resume later continues it through the legacy workflow.
 */
namespace Meldanix.Workflow.Core.Tasks.WAM.Actions.EscalateExpiredApprovals
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;

    using Meldanix.Providers;
    using Meldanix.Types;
    using Meldanix.Workflow.Internal;
    using Meldanix.Workflow.Providers;
    using Meldanix.Workflow.PropertyBags;
    using Meldanix.Workflow.Services;
    using Meldanix.Workflow.Shared;
    using Guard = Meldanix.Workflow.Shared.Guard;
    using Meldanix.Workflow.Shared.WAM;
    using Meldanix.Workflow.SuspendedTasks;
    using Meldanix.Workflow.Tasks;
    using Meldanix.Workflow.Tasks.WAM.Actions.EscalateExpiredApprovals;
    using Meldanix.Workflow.WAM;
    using Meldanix.Workflow.WAM.Providers;

    [ExcludeFromCodeCoverage]
    internal class Execution : WAMExecutionBase<TaskConfiguration, IWorkItem>
    {
        private readonly ITaskExecutionUtils _taskExecutionUtils;
        private readonly ILegacyWorkflow _legacyWorkflow;
        private readonly IQueueProvider _queueProvider;
        private readonly IApprovalRoleProvider _approvalRoleProvider;
        private readonly ICachedUserInfoProvider _cachedUserInfoProvider;
        private readonly ITaskExecutionService _taskExecutionService;

        /// <summary>
        /// Every dependency is null-checked before any field is assigned, so a null argument throws
        /// and leaves no half-built instance.
        /// </summary>
        public Execution(
            ITaskExecutionUtils taskExecutionUtils,
            ILegacyWorkflow legacyWorkflow,
            IQueueProvider queueProvider,
            IApprovalRoleProvider approvalRoleProvider,
            ICachedUserInfoProvider cachedUserInfoProvider,
            ITaskExecutionService taskExecutionService)
        {
            Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
            Guard.VerifyArgumentNotNull(legacyWorkflow, nameof(legacyWorkflow));
            Guard.VerifyArgumentNotNull(queueProvider, nameof(queueProvider));
            Guard.VerifyArgumentNotNull(approvalRoleProvider, nameof(approvalRoleProvider));
            Guard.VerifyArgumentNotNull(cachedUserInfoProvider, nameof(cachedUserInfoProvider));
            Guard.VerifyArgumentNotNull(taskExecutionService, nameof(taskExecutionService));

            _taskExecutionUtils = taskExecutionUtils;
            _legacyWorkflow = legacyWorkflow;
            _queueProvider = queueProvider;
            _approvalRoleProvider = approvalRoleProvider;
            _cachedUserInfoProvider = cachedUserInfoProvider;
            _taskExecutionService = taskExecutionService;
        }

        /// <seealso cref="ITaskExecutionModule.Execute"/>
        public override ExecutionResult Execute(
            ISession session, IWorkItem item, IQueue queue, TaskConfiguration configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            // The queue argument is not used by Execute; the approval queue comes from
            // configuration.QueueID instead.
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));

            _taskExecutionUtils.WorkItems.GetWorkItemAs<IDocument>(item);

            // A QueueID of 0 counts as not configured and is rejected before any lookup is tried.
            if (configuration.QueueID == 0)
            {
                throw new TaskTypeConfigurationException("Approval queue not configured or found");
            }

            var elQueue = GetApprovalQueue(session, _queueProvider, configuration.QueueID);
            // The status is set only after the queue lookup. Any later exception, or a run in
            // which no approver is escalated, leaves it as UnhandledException.
            args.LastExecutionStatus = LastExecutionStatus.UnhandledException;

            // A null approval means the item is not in this queue's approval process, so there is
            // nothing to escalate.
            IWorkItemApproval approval = elQueue.ApprovalProcess.GetWorkItemApproval(item);
            if (approval == null)
            {
                throw new Exception(
                    "Work Item " + item.IdentificationStringShort + " not found in Approval Process " + elQueue.ApprovalProcess);
            }

            var reminders = elQueue.ApprovalProcess.OrderedReminderNotifications;

            // With no reminders, no approver can ever reach the sent-all-reminders state that
            // escalation requires, so the task stops here and returns.
            if (reminders.Count == 0)
            {
                args.WorkflowTrace.Write("The item cannot be escalated as there are no reminder notifications "
                    + "configured for the Approval Process");
                return ExecutionResult.None;
            }

            // Worked example: reminders of 2, 3 and 5 days give a total of 10.
            long totalTimeToAllReminders = 0;
            for (int remindersCount = 0; remindersCount < reminders.Count; remindersCount++)
            {
                totalTimeToAllReminders += reminders[remindersCount].DaysInterval;
            }

            // The last reminder's interval is counted a second time, as the wait after the final
            // reminder before escalating. With 2, 3 and 5 this adds 5, giving 15 days in all.
            var finalDaysToEscalation = reminders.Last().DaysInterval;

            // Each current approver is judged on its own, so in one run some approvers can be
            // escalated while others are skipped.
            foreach (var approver in approval.GetCurrentApproversForProcessLevel(session))
            {
                // Only approvers whose status is still Under_Review can be escalated; every other
                // status is skipped.
                if (approver.ApprovalStatus != ApprovalStatusType.Under_Review)
                {
                    continue;
                }

                var notificationSeqNumber = approver.NotificationSeqNumber;
                // An approver qualifies only once its sequence number has reached the reminder
                // count. With 3 reminders, a sequence number of 2 is skipped and 3 goes on.
                if (notificationSeqNumber < reminders.Count)
                {
                    if (notificationSeqNumber == 0)
                    {
                        args.WorkflowTrace.Write($"Item is not due for escalation for approver {approver.User.DisplayName} as none of the reminders have been sent");
                    }
                    else
                    {
                        args.WorkflowTrace.Write($"Item is not due for escalation for approver {approver.User.DisplayName} as {notificationSeqNumber} out of {reminders.Count} reminders have only been sent");
                    }

                    continue;
                }

                var timeToCheck = totalTimeToAllReminders + finalDaysToEscalation;
                // The due time counts from the approver's last status change. With the 15-day
                // example, the approver becomes due 15 days after ApprovalStatusChangedDateTime.
                var itemDueForEscalation = approver.ApprovalStatusChangedDateTime.AddDays(timeToCheck);
                // The due time is compared with the data source's time, not the local clock, so
                // the outcome follows the data source.
                if (itemDueForEscalation > _taskExecutionUtils.GetDataSourceTime(session))
                {
                    args.WorkflowTrace.Write("Item is not due for escalation for approver {0} until: {1}", approver.User.DisplayName, itemDueForEscalation);
                    continue;
                }

                args.WorkflowTrace.Write("Item is due for escalation for approver {0}", approver.User.DisplayName);

                // The current user and MustApprove are captured before the escalation call, which
                // receives them as the approver being replaced.
                var oldApprover = approver.User;
                var oldMustApprove = approver.MustApprove;
                // Using a set means a user returned more than once, for example by the role, is
                // only added once, as judged by the set's equality.
                var newApprovers = new HashSet<IUserInfo>();

                switch (configuration.EscalateToType)
                {
                    case EscalateToType.User:
                        // If no user is found for UserID, the set stays empty and the approver is
                        // reported as having no escalation target further down.
                        IUserInfo target = _cachedUserInfoProvider.GetUserInfo(
                            session.DataSourceName, configuration.UserID);
                        if (target != null)
                        {
                            newApprovers.Add(target);
                        }

                        break;
                    case EscalateToType.ApprovalRole:
                        // The property is written before any replacement is known. It therefore
                        // stays set even when no replacement is found or the escalation returns
                        // false.
                        if (configuration.SetPropertyToEscatedUserProperty)
                        {
                            var propertyBag = _taskExecutionUtils.PropertyBags.GetPropertyBag(
                                args.Session,
                                configuration.PropertyBagType,
                                item,
                                args);
                            // The flag chooses whether the approver's user ID or its user name is
                            // written.
                            if (configuration.SetPropertyToEscatedUserID)
                            {
                                propertyBag.Set(configuration.PropertyNameForEscatedUserProperty, approver.UserID);
                            }
                            else
                            {
                                propertyBag.Set(
                                    configuration.PropertyNameForEscatedUserProperty,
                                    approver.User.Name);
                            }
                        }

                        IApprovalRole role = _approvalRoleProvider.GetApprovalRole(
                            session.DataSourceName, configuration.RoleID);
                        // The false argument is passed as shown; all users the role returns for
                        // this item become candidates.
                        foreach (var user in role.GetUsersInfo(session, item, false))
                        {
                            newApprovers.Add(user);
                        }

                        break;
                }

                // Removing the current approver stops an escalation onto the same person. For
                // example, a role of {A, B} with approver A leaves {B}; a role of {A} alone leaves
                // nothing.
                newApprovers.Remove(oldApprover);
                if (newApprovers.Count == 0)
                {
                    args.WorkflowTrace.Write(
                        "Unable to find an approver to escalate to for approver " + oldApprover.DisplayName);
                    continue;
                }

                ISuspendedTask suspendedTask;
                // Only a true return marks Success. A false return leaves the status as it was,
                // which is Success if an earlier approver in this loop was escalated.
                if (approval.EscalateApprover(
                    session,
                    elQueue,
                    args.AllowedSuspendedTaskTypes,
                    args.ScopedPropertyBag,
                    oldApprover,
                    newApprovers,
                    oldMustApprove,
                    out suspendedTask))
                {
                    args.LastExecutionStatus = LastExecutionStatus.Success;
                }

                // A suspended task ends Execute at once, so approvers after this one are not
                // looked at in this run.
                if (suspendedTask != null)
                {
                    return new ExecutionResult(new SuspendedTaskContainer(suspendedTask));
                }
            }

            // Reached when no escalation produced a suspended task, including when every approver
            // was skipped.
            return ExecutionResult.None;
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
            // The cast throws if the resumed task is not a SuspendedTaskContainer, which is the
            // type Execute wraps its suspended tasks in.
            var suspendedTask = (SuspendedTaskContainer)resumedTask;
            ISuspendedTask resumeResult = suspendedTask.Resume(_legacyWorkflow);
            // A non-null result means the work suspended again, so it is rewrapped. A null result
            // ends the task with ExecutionResult.None.
            if (resumeResult != null)
            {
                result = new ExecutionResult(new SuspendedTaskContainer(resumeResult));
            }

            return result;
        }
    }
}

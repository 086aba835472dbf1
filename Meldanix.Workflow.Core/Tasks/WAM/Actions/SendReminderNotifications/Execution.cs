/*
 * Sends due reminder notifications to approvers whose approval of a work item is still pending,
 * then updates each approver's stored reminder position. The approval queue named by
 * configuration.QueueID supplies the approval process and its ordered reminder list. The item's
 * approval record supplies the approvers at its current level. For each pending approver, the
 * stored sequence number picks the next reminder. That reminder is sent once the time spent in
 * pending status exceeds the sum of the day intervals up to and including it.
 */
using Meldanix.Workflow.Data;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.WAM.Actions.SendReminderNotifications;
using Meldanix.Workflow.WAM;
using System;

namespace Meldanix.Workflow.Core.Tasks.WAM.Actions.SendReminderNotifications
{
	class Execution : WAMExecutionBase<TaskConfiguration, IWorkItem>
	{
		private readonly ITaskExecutionUtils _taskExecutionUtils;
		private readonly IQueueProvider _queueProvider;
		private readonly IApprovalsDataAccess _approvalsDataAccess;

		public Execution(ITaskExecutionUtils taskExecutionUtils, 
			IQueueProvider queueProvider,
			IApprovalsDataAccess approvalsDataAccess) : base()
		{
			Guard.VerifyArgumentNotNull(taskExecutionUtils, "taskExecutionUtils");
			Guard.VerifyArgumentNotNull(queueProvider, "queueProvider");
			Guard.VerifyArgumentNotNull(approvalsDataAccess, "approvalsDataAccess");

			_taskExecutionUtils = taskExecutionUtils;
			_queueProvider = queueProvider;
			_approvalsDataAccess = approvalsDataAccess;
		}

		public override ExecutionResult Execute(Meldanix.ISession session, IWorkItem content, IQueue queue, TaskConfiguration configuration, ITaskExecutionArgs args)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			Guard.VerifyArgumentNotNull(content, "content");
			Guard.DoNotVerify(queue);
			Guard.VerifyArgumentNotNull(configuration, "configuration");
			Guard.VerifyArgumentNotNull(args, "args");
			
			var approvalQueue = _queueProvider.GetQueue(session.DataSourceName, configuration.QueueID) as IApprovalQueue;
			var approvalProcess = approvalQueue.ApprovalProcess;

			// Defaults to Failure, so a run that sends nothing reports Failure, including the
			// early return when no reminders are configured. It becomes Success only after a
			// reminder is sent and the new position is saved.
			args.LastExecutionStatus = LastExecutionStatus.Failure;

			var orderedReminderNotifications = approvalProcess.OrderedReminderNotifications;
			if (orderedReminderNotifications.Count == 0)
			{
				args.WorkflowTrace.Write($"No reminder notifications are configured for approval process {approvalProcess}");
				return ExecutionResult.None;
			}

			var workItemApproval = approvalProcess.GetWorkItemApproval(content);

			if (workItemApproval == null)
			{
				throw new Exception($"Work Item {content.IdentificationStringShort} not found in Approval Process {approvalProcess.ToString()}");
			}

			var workItemApproverStatuses = workItemApproval.GetCurrentApproversForProcessLevel(session);
			foreach(var workItemApproverStatus in workItemApproverStatuses)
			{
				if (workItemApproverStatus.ApprovalStatus == Shared.WAM.ApprovalStatusType.Pending)
				{
					var notificationSeqNumber = workItemApproverStatus.NotificationSeqNumber;
					// An approver whose sequence number has reached the list's length has had
					// every reminder and is skipped. This check also keeps the index below within
					// range.
					if (orderedReminderNotifications.Count > notificationSeqNumber)
					{
						var reminderNotification = orderedReminderNotifications[Convert.ToInt32(notificationSeqNumber)];
						var timeElapsedInPendingStatus = _taskExecutionUtils.GetDataSourceTime(session) - workItemApproverStatus.ApprovalStatusChangedDateTime;
						long daysInterval = 0;
						// The due threshold is the running total of intervals through the current
						// reminder. With intervals 2, 3 and 5 and a sequence number of 1, the sum
						// is 5, so the reminder goes out only after more than 5 days in pending
						// status.
						for (int i = 0; i <= notificationSeqNumber; i++)
						{
							daysInterval += orderedReminderNotifications[i].DaysInterval;
						}

						if (timeElapsedInPendingStatus.TotalDays > daysInterval)
						{
							reminderNotification.SendNotification(session: session,
								userID: workItemApproverStatus.UserID,
								content: content,
								approvalQueue: approvalQueue,
								useSpecificAddress: configuration.UseSpecifiedAddress,
								useUserAddress: configuration.UseUsersAddress,
								senderAddress: configuration.SenderAddress);

							// The next position defaults to one past the reminder just sent. It
							// then moves to the first reminder whose cumulative interval still
							// exceeds the elapsed days. With intervals 2, 3 and 5, sequence 0 and
							// 6 days elapsed, the sums run 2, 5, 10, so the position becomes 2 and
							// reminder 1 is passed over. If no sum exceeds the elapsed days, the
							// position stays at sequence plus one.
							var toBeNotificationSeqNumber = notificationSeqNumber + 1;
							long newDaysInterval = 0;
							for (int i = 0; i < orderedReminderNotifications.Count; i++)
							{
								newDaysInterval += orderedReminderNotifications[i].DaysInterval;
								if (newDaysInterval > timeElapsedInPendingStatus.TotalDays)
								{
									toBeNotificationSeqNumber = i;
									break;
								}
							}

							_approvalsDataAccess.SetWorkItemApproverNotificationSeqNumber(
								datasourcename: session.DataSourceName,
								processID: workItemApproval.ApprovalProcessID,
								levelID: workItemApproval.ApprovalLevelID,
								contentID: content.ID,
								classID: content.ClassID,
								contentType: content.WorkItemType,
								userID: workItemApproverStatus.UserID,
								notifySeqNum: toBeNotificationSeqNumber);

							args.LastExecutionStatus = LastExecutionStatus.Success;
						}
					}
				}
			}

			return ExecutionResult.None;
		}
	}
}

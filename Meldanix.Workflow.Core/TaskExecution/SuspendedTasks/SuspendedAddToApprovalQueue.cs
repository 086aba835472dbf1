/*
 * Adds a work item to an approval queue in two stages. First the load-balance and system-work task
 * lists run; then, only if the item is still in the approval queue, the queue's add-content
 * handler is called. Process is the entry point: when the task lists suspend, it builds a
 * container holding the session, queue implementation, item and settings, wraps the inner
 * suspended task and returns that container. Resume continues the inner task and, once it
 * completes, repeats the same membership check and handler call. When the item has left the queue,
 * a trace message is written and null is returned.
 */
using System;
using System.Collections.Generic;
using Meldanix.Common.Core;
using Meldanix.Core;
using Meldanix.Workflow.Core.Trace;
using Meldanix.Workflow.Core.WAM;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.TaskExecution;
using Meldanix.Workflow.WAM;

namespace Meldanix.Workflow.Core.TaskExecution.SuspendedTasks
{
    internal class SuspendedAddToApprovalQueue : SuspendedTaskContainer, ITaskExecutor
    {
        /// <summary>
        /// Kept so Resume checks membership and calls the handler with the session that Process was
        /// given.
        /// </summary>
        private Meldanix.Core.Session _session;
        private ApprovalQueueImpl _approvalQueueImpl;
        private IWorkItem _workItem;
        /// <summary>
        /// Kept so Resume calls the handler with the options of the original request.
        /// </summary>
        private AddWorkItemSettings _addItemToQueueOptions;

        public SuspendedAddToApprovalQueue(
            Meldanix.Core.Session session,
            ApprovalQueueImpl approvalQueueImpl,
            IWorkItem workItem,
            AddWorkItemSettings addItemToQueueOptions)
            : base(session)
        {
            Guard.VerifyArgumentNotNull(session, nameof (session));
            Guard.DoNotVerify(approvalQueueImpl);
            Guard.DoNotVerify((object) workItem);
            Guard.DoNotVerify(addItemToQueueOptions);
            this._session = session;
            this._approvalQueueImpl = approvalQueueImpl;
            this._workItem = workItem;
            this._addItemToQueueOptions = addItemToQueueOptions;
        }

        /// <summary>
        /// Returns a suspended task when system work suspends. Otherwise it returns whatever the
        /// add-content handler returns, or null when the item is no longer in the approval queue.
        /// </summary>
        public static SuspendedTask Process(
            Meldanix.ISession session,
            IApprovalQueueImpl approvalQueueImplIn,
            IWorkItem workItem,
            AddWorkItemSettings addItemToQueueOptions)
        {
            Guard.VerifyArgumentNotNull(session, nameof (session));
            Guard.DoNotVerify(approvalQueueImplIn);
            Guard.DoNotVerify((object) workItem);
            Guard.DoNotVerify(addItemToQueueOptions);
            // The interface argument is cast to the concrete ApprovalQueueImpl; any other
            // implementation throws InvalidCastException here.
            ApprovalQueueImpl approvalQueueImpl = (ApprovalQueueImpl) approvalQueueImplIn;
            // Membership is checked after this call, matching the traced case where the item
            // leaves the approval queue during system work.
            TaskExecutionResult taskExecutionResult = approvalQueueImpl.ApprovalQueue.ExecuteLoadBalanceAndSystemWorkTaskLists(session, workItem, addItemToQueueOptions.ExecuteSystemWork, addItemToQueueOptions.AllowedSuspendedTaskTypes, addItemToQueueOptions.ScopedPropertyBag);
            if (taskExecutionResult.SuspendedTask != null)
            {
                // The container stores everything needed to finish the same steps after the inner
                // task completes.
                SuspendedAddToApprovalQueue addToApprovalQueue = new SuspendedAddToApprovalQueue((Meldanix.Core.Session) session, approvalQueueImpl, workItem, addItemToQueueOptions);
                addToApprovalQueue.SetInnerSuspendedTask(taskExecutionResult.SuspendedTask);
                return (SuspendedTask) addToApprovalQueue;
            }
            if (SuspendedAddToApprovalQueue.IsItemInApprovalQueue((Meldanix.Core.Session) session, workItem, approvalQueueImpl))
                return approvalQueueImpl.QueueVarietyAddContentHandler((Meldanix.Core.Session) session, workItem, addItemToQueueOptions);
            WorkflowTrace.GetWorkflowTrace((ISession) session).Write("Item was transitioned out of approval queue during system work.  It will not be added to the approval process.");
            return (SuspendedTask) null;
        }

        /// <summary>
        /// Works like Process, but the task lists have already run. A further suspension replaces
        /// the inner task and returns this container again.
        /// </summary>
        public override SuspendedTask Resume()
        {
            SuspendedTask suspendedTask = this.InnerSuspendedTask.Resume();
            if (suspendedTask != null)
            {
                this.SetInnerSuspendedTask(suspendedTask);
                return (SuspendedTask) this;
            }
            if (SuspendedAddToApprovalQueue.IsItemInApprovalQueue((Meldanix.Core.Session) this._session, this._workItem, this._approvalQueueImpl))
                return this._approvalQueueImpl.QueueVarietyAddContentHandler((Meldanix.Core.Session) this._session, this._workItem, this._addItemToQueueOptions);
            WorkflowTrace.GetWorkflowTrace((ISession) this._session).Write("Item was transitioned out of approval queue during system work.  It will not be added to the approval process.");
            return (SuspendedTask) null;
        }

        /// <summary>
        /// Looks up the approval queue's life cycle and asks it which queue now holds the item.
        /// Returns true only when that queue exists and has the approval queue's ID; a missing life
        /// cycle or an item in no queue of it gives false.
        /// </summary>
        private static bool IsItemInApprovalQueue(
            Meldanix.Core.Session session,
            IWorkItem workItem,
            ApprovalQueueImpl approvalQueueImpl)
        {
            Guard.VerifyArgumentNotNull(session, nameof (session));
            Guard.DoNotVerify((object) workItem);
            Guard.DoNotVerify(approvalQueueImpl);
            IQueue queue = (IQueue) null;
            ILifeCycle lifeCycle = ServiceProvider.GetRequiredService<ILifeCycleProvider>().GetLifeCycle(session.DataSourceName, approvalQueueImpl.ApprovalQueue.LifeCycleID);
            if (lifeCycle != null)
                queue = lifeCycle.GetQueueContainingWorkItem(session.DataSourceName, workItem);
            return !(queue == null || queue.ID != approvalQueueImpl.ApprovalQueue.ID);
        }

        Guid ITaskExecutor.ID => throw new NotImplementedException();

        public ISuspendedTask CurrentSuspendedTask => (ISuspendedTask) this;

        long ITaskExecutor.ProcessedItemCount => throw new NotImplementedException();

        long ITaskExecutor.TotalItemCount => throw new NotImplementedException();

        IEnumerable<WorkItemID> ITaskExecutor.LockedWorkItems => throw new NotImplementedException();

        IEnumerable<WorkItemID> ITaskExecutor.NotInQueueWorkItems => throw new NotImplementedException();

        IEnumerable<WorkItemID> ITaskExecutor.NotOwnedByUserWorkItems => throw new NotImplementedException();

        IQueue ITaskExecutor.Queue => throw new NotImplementedException();

        IApiTask ITaskExecutor.ApiTask => throw new NotImplementedException();

        IWorkItem ITaskExecutor.ApiTaskCreatedWorkItem => throw new NotImplementedException();

        ExecutionResult ITaskExecutor.Execute()
        {
            throw new NotImplementedException();
        }

        IReadOnlyList<WorkItemID> ITaskExecutor.WorkItemsNotInQueue => throw new NotImplementedException();

        IEnumerable<Tuple<WorkItemID, long>> ITaskExecutor.WorkItemsLockedByOtherUsers => throw new NotImplementedException();

        IReadOnlyList<WorkItemID> ITaskExecutor.WorkItemsOwnedByOtherUsers => throw new NotImplementedException();
    }
}

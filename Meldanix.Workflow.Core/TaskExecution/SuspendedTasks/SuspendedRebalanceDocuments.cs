/*
 * Rebalances a fixed list of work items within one queue, item by item, and can pause when a
 * rebalance suspends. The constructor checks the user's rebalance rights and copies the list.
 * Execute walks the list by index, skipping items that are no longer in the queue and recording
 * them in DocumentsNotInQueue. When a rebalance suspends, the suspension becomes the inner task
 * and this container is returned. Resume finishes that inner task and then calls Execute, which
 * continues from the next index.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Meldanix;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core;
using Meldanix.Workflow.Core.Trace;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.TaskExecution;
using Microsoft.Extensions.Logging;

namespace Meldanix.Workflow.Core.TaskExecution.SuspendedTasks
{
    internal class SuspendedRebalanceDocuments : SuspendedTaskContainer, ITaskExecutor
    {
        public SuspendedRebalanceDocuments(ISession session, IQueue queue, IEnumerable<IWorkItem> workItemList,
            IEnumerable<SuspendedTaskType> allowedSuspendedTaskTypes)
            : base((Meldanix.Core.Session)session)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(queue, nameof(queue));
            Guard.VerifyArgumentNotNull(workItemList, nameof(workItemList));
            Guard.DoNotVerify(allowedSuspendedTaskTypes);

            string validationMessage;
            // The rights check runs at construction. A user without rebalance rights gets an
            // InvalidOperationException carrying the service's message before any item is touched.
            if (!ServiceProvider.GetRequiredService<IQueueService>().CanUserRebalance(Session, queue, out validationMessage))
            {
                throw new InvalidOperationException(validationMessage);
            }

            _queue = queue;
            // Copying the list fixes the item set and its count for the whole run, whatever later
            // happens to the caller's sequence.
            _workItemList = new List<IWorkItem>(workItemList);
            _allowedSuspendedTaskTypes = allowedSuspendedTaskTypes;
            // The session is kept as the concrete type because the queue lookup needs its
            // DataSourceName.
            _session = (Meldanix.Core.Session)session;
            _workflowTrace = WorkflowTrace.GetWorkflowTrace(session);
        }

        /// <summary>
        /// Items found missing from the queue build up here across resumptions; a missing item
        /// listed twice in the input is recorded twice.
        /// </summary>
        public IEnumerable<IWorkItem> DocumentsNotInQueue
        {
            get { return _documentsNotInQueue; }
        }

        public SuspendedTask Execute()
        {
            var queueProvider = ServiceProvider.GetRequiredService<IQueueProvider>();

            // Resume is running through the loop
            while (_currentIndex + 1 != _workItemList.Count)
            {
                // _currentIndex holds the last index started, so each pass moves to the next one.
                // With three items the loop visits 0, 1 and 2, then stops when _currentIndex
                // reaches 2. An empty list runs nothing and returns null.
                ++_currentIndex;
                _currentWorkItem = _workItemList[_currentIndex];

                // Need to check that the document is still in the queue
                var currentQueue = queueProvider.GetQueuesForItem(_session.DataSourceName, _currentWorkItem).Find(_queue.ID);
                // Find by the queue's ID gives null when the item's current queues no longer
                // include this one, and such items are skipped without a rebalance.
                if (currentQueue == null)
                {
                    _documentsNotInQueue.Add(_currentWorkItem);
                    _workflowTrace.Write("Cannot rebalance item {0} as it is no longer in queue {1}", _currentWorkItem.IdentificationStringShort, _queue);
                    continue;
                }

                var executeResult = _queue.RebalanceWorkItem(Session, _currentWorkItem, false, _allowedSuspendedTaskTypes);

                // If something suspended, just return out
                SetInnerSuspendedTask(executeResult.SuspendedTask);
                // Breaking here leaves _currentIndex on the suspended item, so the Execute that
                // follows a finished Resume moves past it instead of rebalancing it again.
                if (InnerSuspendedTask != null)
                {
                    break;
                }
            }

            if (InnerSuspendedTask != null)
            {
                return this;
            }
            return null;
        }

        /// <summary>
        /// This assumes that Execute has returned this: it calls Resume on InnerSuspendedTask
        /// without a null check.
        /// </summary>
        public override SuspendedTask Resume()
        {
            // Send the request to finish what was suspended
            SetInnerSuspendedTask(InnerSuspendedTask.Resume());
            // SetInnerSuspendedTask has just stored the inner task's result. A null result means
            // that work finished, so Execute goes on with the rest of the list.
            if (InnerSuspendedTask == null)
            {
                // Finished it up, continue running through the loop
                return Execute();
            }

            // Returned another suspended task
            return this;
        }

        private IQueue _queue;

        private List<IWorkItem> _workItemList;
        private IEnumerable<SuspendedTaskType> _allowedSuspendedTaskTypes;
        private readonly Meldanix.Core.Session _session;
        private IWorkItem _currentWorkItem;
        /// <summary>
        /// The value -1 means no item has been started, so the first pass uses index 0.
        /// </summary>
        private int _currentIndex = -1;
        private List<IWorkItem> _documentsNotInQueue = new List<IWorkItem>();
        private IWorkflowTrace _workflowTrace;

        /// <summary>
        /// Every explicit ITaskExecutor member here throws NotSupportedException;
        /// CurrentSuspendedTask returns this container.
        /// </summary>
        Guid ITaskExecutor.ID { get { throw new NotSupportedException(); } }

        public ISuspendedTask CurrentSuspendedTask { get { return this; } }

        long ITaskExecutor.ProcessedItemCount { get { throw new NotSupportedException(); } }
        long ITaskExecutor.TotalItemCount { get { throw new NotSupportedException(); } }


        IEnumerable<WorkItemID> ITaskExecutor.LockedWorkItems { get { throw new NotSupportedException(); } }

        IEnumerable<WorkItemID> ITaskExecutor.NotInQueueWorkItems { get { throw new NotSupportedException(); } }

        IEnumerable<WorkItemID> ITaskExecutor.NotOwnedByUserWorkItems { get { throw new NotSupportedException(); } }

        IReadOnlyList<WorkItemID> ITaskExecutor.WorkItemsNotInQueue { get { throw new NotSupportedException(); } }

        IEnumerable<Tuple<WorkItemID, long>> ITaskExecutor.WorkItemsLockedByOtherUsers { get { throw new NotSupportedException(); } }

        IReadOnlyList<WorkItemID> ITaskExecutor.WorkItemsOwnedByOtherUsers { get { throw new NotSupportedException(); } }

        IQueue ITaskExecutor.Queue { get { throw new NotSupportedException(); } }

        IApiTask ITaskExecutor.ApiTask { get { throw new NotSupportedException(); } }

        IWorkItem ITaskExecutor.ApiTaskCreatedWorkItem { get { throw new NotSupportedException(); } }

        Meldanix.Workflow.Tasks.ExecutionResult ITaskExecutor.Execute()
        {
            throw new NotSupportedException();
        }
    }
}

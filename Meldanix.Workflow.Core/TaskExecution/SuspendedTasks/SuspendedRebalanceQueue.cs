/*
 * Rebalances every work item the queue returns from GetAllWorkItems, pausing wherever a rebalance
 * suspends. Execute opens the queue's result set on first use and rebalances each item in turn. A
 * suspension becomes the inner task and this container is returned. Resume finishes that inner
 * task and re-enters Execute, which carries on through the same open result set. A completed pass
 * disposes the result set and returns null.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Meldanix;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core;
using Meldanix.Workflow.Core.WorkItemQuery.Results;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.TaskExecution;
using Microsoft.Extensions.Logging;

namespace Meldanix.Workflow.Core.TaskExecution.SuspendedTasks
{
    internal class SuspendedRebalanceQueue : SuspendedTaskContainer, ITaskExecutor
    {
        public SuspendedRebalanceQueue(ISession session, IQueue queue, IEnumerable<SuspendedTaskType> allowedSuspendedTaskTypes, bool validateUserHasRights)
            : base((Meldanix.Core.Session)session)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(queue, nameof(queue));
            Guard.DoNotVerify(allowedSuspendedTaskTypes);

            string validationMessage;
            // Passing false for validateUserHasRights skips the rights check entirely; true makes
            // a user without rights fail here with the service's message.
            if (validateUserHasRights && !ServiceProvider.GetRequiredService<IQueueService>().CanUserRebalance(Session, queue, out validationMessage))
            {
                throw new InvalidOperationException(validationMessage);
            }

            _queue = queue;
            _allowedSuspendedTaskTypes = allowedSuspendedTaskTypes;
        }

        public SuspendedTask Execute()
        {
            // The result set is fetched only when the field is null, so the Execute called from
            // Resume continues the open enumeration rather than restarting. After a completed pass
            // the field is null again, and calling Execute once more would fetch anew and
            // rebalance the whole queue again.
            if (_documents == null)
            {
                _documents = (IWorkItemResultsImpl)_queue.GetAllWorkItems(Session);
            }

            // Resume is running through the loop
            while (_documents.MoveNext())
            {
                _currentDocument = _documents.Current;

                var executeResult = _queue.RebalanceWorkItem(Session, _currentDocument, false, _allowedSuspendedTaskTypes);

                // If something suspended, just return out
                SetInnerSuspendedTask(executeResult.SuspendedTask);
                // Returning from inside the loop leaves the result set open and positioned on the
                // suspended item, so the next MoveNext moves past it.
                if (InnerSuspendedTask != null)
                {
                    return this;
                }
            }

            // Finished running through the loop
            ((IDisposable)_documents).Dispose();
            // Nulling the field lets a later Dispose skip the result set, and returning null
            // signals that the queue is done.
            _documents = null;
            return null;
        }

        /// <summary>
        /// This is meant to follow an Execute that returned this, because InnerSuspendedTask is
        /// resumed without a null check.
        /// </summary>
        public override SuspendedTask Resume()
        {
            // Send the request to finish what was suspended
            SetInnerSuspendedTask(InnerSuspendedTask.Resume());
            // A null here means the inner work completed, and Execute continues with the next work
            // item; otherwise the new suspension replaces the old one.
            if (InnerSuspendedTask == null)
            {
                // Finished it up, continue running through the loop
                return Execute();
            }

            // Returned another suspended task
            return this;
        }

        /// <summary>
        /// The result set is still held only when the run stopped partway, since a finished Execute
        /// has already disposed it and set the field to null.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    if (_documents != null)
                    {
                        _documents.Dispose();
                        _documents = null;
                    }
                }
                _isDisposed = true;
            }

            base.Dispose(disposing);
        }

        private IQueue _queue;

        private IWorkItemResultsImpl _documents;

        private IEnumerable<SuspendedTaskType> _allowedSuspendedTaskTypes;

        private IWorkItem _currentDocument;
        private bool _isDisposed;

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

/*
 * Runs system work on every work item that a queue returns, one item at a time, and can pause
 * partway through. Execute fetches the queue's items, resets the processed count and hands control
 * to Resume, which drives the loop through ITaskExecutionServiceInternal.ExecuteSystemWork. When
 * an item's system work suspends, that suspension becomes the inner task and this container is
 * returned. The next Resume finishes that inner task before moving on to the following item. Once
 * the items run out, the result set is disposed and null is returned.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Meldanix;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core;
using Meldanix.Logging;
using Meldanix.Types;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.TaskExecution;
using Microsoft.Extensions.Logging;
using Meldanix.Workflow.Core.WorkItemQuery.Results;

namespace Meldanix.Workflow.Core.TaskExecution.SuspendedTasks
{
    internal class SuspendedExecuteSystemWork : SuspendedTaskContainer, ITaskExecutor
    {
        /// <summary>Initializes a new instance of the <see cref="SuspendedExecuteSystemWork" /> class.</summary>
        /// <param name="session"></param>
        /// <param name="queue"></param>
        /// <param name="allowedSuspendedTaskTypes"></param>
        /// <exception cref="ArgumentNullException"><paramref name="session" /> is <see langword="null" /></exception>
        public SuspendedExecuteSystemWork(
          ISession session,
          IQueue queue,
          IEnumerable<SuspendedTaskType> allowedSuspendedTaskTypes)
          : base((Meldanix.Core.Session)session)
        {
            // Only the session is checked here; a null queue goes unnoticed until Execute reads
            // from it.
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.DoNotVerify(queue);
            Guard.DoNotVerify(allowedSuspendedTaskTypes);
            // This overload leaves _progress null, so Resume sends no progress reports.
            _queue = queue;
            _allowedSuspendedTaskTypes = allowedSuspendedTaskTypes;
        }

        /// <summary>Initializes a new instance of the <see cref="SuspendedExecuteSystemWork" /> class.</summary>
        /// <param name="session"></param>
        /// <param name="queue"></param>
        /// <param name="allowedSuspendedTaskTypes"></param>
        /// <param name="progress"></param>
        /// <exception cref="ArgumentNullException"><paramref name="session" /> is <see langword="null" /></exception>
        public SuspendedExecuteSystemWork(
          ISession session,
          IQueue queue,
          IEnumerable<SuspendedTaskType> allowedSuspendedTaskTypes,
          IProgress<ExecuteSystemWorkProgressInfo> progress)
          : base((Meldanix.Core.Session)session)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.DoNotVerify(queue);
            Guard.DoNotVerify(allowedSuspendedTaskTypes);
            Guard.DoNotVerify(progress);
            _queue = queue;
            _allowedSuspendedTaskTypes = allowedSuspendedTaskTypes;
            _progress = progress;
        }

        /// <summary>Executes the action outlined by this task.</summary>
        /// <returns>A suspended task if the execution was suspended.</returns>
        public SuspendedTask Execute()
        {
            // Execute has to run before Resume, because it is what sets _documentResults, and
            // Resume enumerates that field without a null check.
            _systemWorkTaskList = _queue.SystemWorkTaskList;
            _documentResults = (IWorkItemResultsImpl)_queue.GetAllWorkItems(Session);
            _documentResults.AutoFeed = false;
            // The count restarts only here and carries across resumptions, so reported values keep
            // rising over the whole run.
            _itemsProcessed = 0L;
            return Resume();
        }

        /// <summary>Resumes this suspended task.</summary>
        /// <returns>A suspended task if the execution was suspended again.</returns>
        public override SuspendedTask Resume()
        {
            ISuspendedTask suspendedTask = null;
            // On a resumption, the task that suspended earlier is finished first; if it suspends
            // again, the loop is skipped and the container is handed back still holding that task.
            if ( InnerSuspendedTask != null )
            {
                suspendedTask = InnerSuspendedTask.Resume();
            }

            if (suspendedTask is null)
            {
                // The result set keeps its position between calls. After an inner task completes,
                // MoveNext therefore continues with the next item rather than starting again from
                // the first.
                while ( _documentResults.MoveNext() )
                {
                    // An exception for one item is logged with its ID and does not stop the batch.
                    // Because suspendedTask is still null after a throw, that item is then counted
                    // as processed.
                    try
                    {
                        var _documentResultsCurrent = _documentResults.Current;

                        var taskExecutionService = ServiceProvider.GetRequiredService<ITaskExecutionServiceInternal>();
                        // Each item is passed to the service on its own and gets fresh settings
                        // carrying only the allowed suspended task types, so any suspension
                        // returned belongs to that one item.
                        suspendedTask = taskExecutionService.ExecuteSystemWork( Session, _documentResultsCurrent.AsEnumerable(),
                            _queue, new TaskExecutionSettings()
                            {
                                AllowedSuspendedTaskTypes = _allowedSuspendedTaskTypes, 
                            } ).SuspendedTask;
                    }
                    catch ( Exception )
                    {
                        // We're in a batch job, log the error and continue.
                        ErrorViewerWriter.Write( 0,
                            "Failed to execute system work on document ID " + _documentResults.Current.ID.ToString(),
                            Microsoft.Extensions.Logging.LogLevel.Error );
                    }

                    // A suspension leaves the loop before the count is raised, so _itemsProcessed
                    // counts only items that finished or failed.
                    if (suspendedTask != null)
                    {
                        break;
                    }

                    ++_itemsProcessed;
                    // Example: three items with no suspension produce reports of 1, 2 and 3.
                    if (_progress != null)
                        _progress.Report(new ExecuteSystemWorkProgressInfo(_itemsProcessed));
                }
            }

            // The suspension is stored as the inner task and this container is returned, so the
            // caller keeps the same object while Document, Type and the other members read through
            // to the inner task.
            if (suspendedTask != null)
            {
                SetInnerSuspendedTask(suspendedTask);
                return this;
            }



            ( _documentResults as IDisposable )?.Dispose();
            // This point is reached only after every item is handled. Nulling the field lets a
            // later Dispose skip the result set, and returning null tells the caller that nothing
            // remains suspended.
            _documentResults = null;
            return null;
        }


        /// <summary>
        /// Every explicit ITaskExecutor member here throws NotSupportedException;
        /// CurrentSuspendedTask is the usable member and returns this container.
        /// </summary>
        Guid ITaskExecutor.ID { get { throw new NotSupportedException(); } }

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

        public ISuspendedTask CurrentSuspendedTask { get { return this; } }

        /// <summary>
        /// Releases the unmanaged resources used by this object and optionally releases 
        /// the managed resources.
        /// </summary>
        /// <param name="disposing">True to release both managed and unmanaged resources; otherwise, false to release
        /// only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // The _isDisposed flag keeps the result set from being disposed twice, while
            // base.Dispose still runs on each call.
            if (!_isDisposed)
            {
                if (disposing)
                {
                    if (_documentResults != null)
                    {
                        _documentResults.Dispose();
                        _documentResults = null;
                    }
                }
                _isDisposed = true;
            }

            base.Dispose(disposing);
        }

        private IQueue _queue;

        private ITaskList _systemWorkTaskList;

        /// <summary>
        /// This field is non-null from Execute until the loop finishes or the object is disposed.
        /// </summary>
        private IWorkItemResultsImpl _documentResults;
        private IEnumerable<SuspendedTaskType> _allowedSuspendedTaskTypes;
        private IProgress<ExecuteSystemWorkProgressInfo> _progress;
        private long _itemsProcessed;
        private bool _isDisposed;
    }
}

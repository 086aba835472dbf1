/*
 * Moves one work item from a source queue to a destination queue in the same life cycle as a
 * resumable state machine: the pre-transition task list, an optional rule test, adding the item to
 * the destination queue, then the post-transition task list. Execute checks the queues, loads the
 * task lists of the matching transition and starts at Initial. DoTransition advances _state until
 * a step hands back a suspended task, which it keeps as the inner task before returning this.
 * Resume calls DoTransition again, which first resumes the inner task and, once that completes,
 * continues from the saved state. Throughout, it gathers whether the item was transitioned or
 * deleted from every executor it runs.
 */
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.SuspendedTasks;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.TaskExecution;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using IS = Meldanix;

namespace Meldanix.Workflow.Core.TaskExecution.SuspendedTasks
{
    /// <summary>
    /// A suspended document transition
    /// </summary>
    internal class SuspendedTransition : SuspendedTaskContainer, ITaskExecutor, ISuspendedTransition
    {
        /// <summary>
        /// Steps run in declared order; DoTransition moves each to the next, except that a rule
        /// result other than True, or an item no longer in the life cycle, jumps straight to
        /// Finished.
        /// </summary>
        public enum State
        {
            Initial,

            PreTransitionTaskList,
            PreTransitionTest,
            PreTransitionTestResult,

            TransitionDocument,

            PostTransitionTaskList,

            Finished,
        }

        /// <summary>
        /// The add-to-queue options are captured once; removeLBAssignments is inverted into
        /// KeepUserAssignments, and the allowed suspended task types and property bag are reused by
        /// every TaskExecutor this transition creates.
        /// </summary>
        public SuspendedTransition(IS.ISession session,
            IQueue sourceQueue,
            IQueue destinationQueue,
            IWorkItem workItem,
            IEnumerable<SuspendedTaskType> allowedSuspendedTaskTypes,
            IScopedPropertyBag scopedUserProperties,
            bool removeLBAssignments)
            : this((Meldanix.Core.Session)session, sourceQueue, destinationQueue, workItem)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(sourceQueue);
            Guard.DoNotVerify(destinationQueue);
            Guard.DoNotVerify(workItem);
            Guard.DoNotVerify(allowedSuspendedTaskTypes);
            Guard.DoNotVerify(scopedUserProperties);

            _addItemToQueueSettings = new AddWorkItemSettings
            {
                AllowedSuspendedTaskTypes = allowedSuspendedTaskTypes,
                ScopedPropertyBag = scopedUserProperties,
                KeepUserAssignments = !removeLBAssignments
            };
        }

        /// <summary>
        /// The session is cast to Meldanix.Core.Session, so passing any other ISession
        /// implementation makes the cast throw InvalidCastException.
        /// </summary>
        private SuspendedTransition(Meldanix.Core.Session session, IQueue sourceQueue, IQueue destinationQueue, IWorkItem workItem)
            : base(session)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(sourceQueue);
            Guard.DoNotVerify(destinationQueue);
            Guard.DoNotVerify(workItem);

            _sourceQueue = sourceQueue;
            _destinationQueue = destinationQueue;
            _workItem = workItem;
        }

        /// <summary>
        /// Returns true if the document transitioned
        /// </summary>
        public bool DocumentTransitioned
        {
            get { return _documentTransitioned; }
        }

        /// <summary>
        /// Returns true if the document was deleted
        /// </summary>
        public bool DocumentDeleted
        {
            get { return _documentDeleted; }
        }

        bool ISuspendedTransition.ItemTransitioned => _documentTransitioned;

        bool ISuspendedTransition.ItemDeleted => _documentDeleted;

        /// <summary>
        /// Must run before Resume, because it loads the three task lists and sets the starting
        /// state that DoTransition relies on.
        /// </summary>
        public TaskExecutionResult Execute()
        {
            // Both queues must share one life cycle; otherwise ArgumentException is thrown before
            // anything runs.
            if (_sourceQueue.LifeCycleID != _destinationQueue.LifeCycleID)
            {
                throw new ArgumentException("Source and destination queues belong to different life cycles");
            }

            var originalQueue = (IQueue)_sourceQueue.LifeCycle.GetQueueContainingWorkItem(Session.DataSourceName, _workItem);
            // If no queue in the life cycle holds the item, Execute returns null rather than
            // TaskExecutionResult.None, so callers have to handle both outcomes.
            if (null == originalQueue)
            {
                return null;
            }
            // The item has to be in the source queue right now, not just somewhere in the life
            // cycle.
            if (_sourceQueue.ID != originalQueue.ID)
            {
                throw new ArgumentException("Document is not in the source queue");
            }

            // Only the first transition leading to the destination is used; when none exists, all
            // three task lists stay null and only the move itself runs.
            var transition = _sourceQueue.Transitions.Cast<Transition>().FirstOrDefault(o => o.ToQueueID == _destinationQueue.ID);
            if (null != transition)
            {
                _preTransitionTaskList = transition.PreTransitionTaskList;
                // A missing or disabled rule leaves _preTransitionRuleTaskList null, so the rule
                // test step passes with True.
                if (transition.Rule != null &&
                    !transition.Rule.IsDisabled)
                {
                    _preTransitionRuleTaskList = new TemporaryTaskList(transition.Rule, _workItem.WorkItemType, _sourceQueue.IsUnityLifeCycle);
                }
                _postTransitionTaskList = transition.PostTransitionTaskList;
            }

            // Restarts the state machine, so calling Execute a second time runs every step again
            // from the beginning.
            _state = State.Initial;

            var suspendedTask = DoTransition();
            if (null != suspendedTask)
            {
                return new TaskExecutionResult { SuspendedTask = suspendedTask };
            }
            return TaskExecutionResult.None;
        }

        /// <summary>
        /// Returns this while some step is still suspended, and null once the transition has
        /// reached Finished.
        /// </summary>
        public override SuspendedTask Resume()
        {
            var suspendedTask = DoTransition();
            if (null != suspendedTask)
            {
                return this;
            }
            return null;
        }

        /// <summary>
        /// Returns this task as a user string
        /// </summary>
        public override string ToString()
        {
            return "SuspendedTransition: State: " + _state;
        }

        private SuspendedTask DoTransition()
        {
            // ruleResult is a local, so on resume it is not carried over from the previous call;
            // it starts as True and is rebuilt below when needed.
            ExecutionResult ruleResult = ExecutionResult.True;
            ISuspendedTask suspendedTask = null;

            if (null != InnerSuspendedTask)
            {
                SuspendedTask innerSuspendedTask = InnerSuspendedTask;

                // Resumes the inner task; a non-null result means it suspended again, so the
                // transition stays suspended without advancing its own state.
                SetInnerSuspendedTask(innerSuspendedTask.Resume());

                if (null != InnerSuspendedTask)
                {
                    return this;
                }
                // If the inner task came from the rule step, _state already reads
                // PreTransitionTestResult, so the rule outcome must be reread from the rule list;
                // after other steps the value is either overwritten at PreTransitionTest or never
                // read.
                if (null != _preTransitionRuleTaskList)
                {
                    ruleResult = _preTransitionRuleTaskList.LastRuleResult;
                }
                // The flags are read from the inner task that was just resumed, since
                // InnerSuspendedTask is now null.
                SuspendedTask suspendedTransition = innerSuspendedTask;
                if (_documentTransitioned == false && suspendedTransition != null)
                {
                    _documentTransitioned = suspendedTransition.TaskExecutor.DocumentTransitioned;
                }

                if (!_documentDeleted && suspendedTransition != null)
                {
                    _documentDeleted = suspendedTransition.TaskExecutor.DocumentDeleted;
                }
            }

            while (_state != State.Finished)
            {
                // The life cycle check applies before the rule test (only if a rule list exists),
                // before the move, and before the post list (only if one exists), and only once a
                // task list or the move has already run.
                bool checkDocumentIsInLifeCycle = false;
                if (_checkDocumentIsInLifeCycle)
                {
                    if ((_state == State.PreTransitionTest && _preTransitionRuleTaskList != null) ||
                        (_state == State.TransitionDocument || ((_state == State.PostTransitionTaskList) && (null != _postTransitionTaskList))))
                    {
                        checkDocumentIsInLifeCycle = true;
                    }
                }
                // For example, if the pre-transition list deletes the item, this check at
                // TransitionDocument finds it missing and the item is never added to the
                // destination queue.
                if (checkDocumentIsInLifeCycle && !_sourceQueue.LifeCycle.ContainsWorkItem(Session.DataSourceName, _workItem))
                {
                    // the document was deleted in a previous task so finish
                    _state = State.Finished;
                }

                switch (_state)
                {
                    case State.Initial:
                        {
                            _state = State.PreTransitionTaskList;
                        }
                        break;

                    case State.PreTransitionTaskList:
                        {
                            if (null != _preTransitionTaskList)
                            {
                                var settings = new TaskExecutorSettings(_addItemToQueueSettings.AllowedSuspendedTaskTypes, _addItemToQueueSettings.ScopedPropertyBag);
                                var taskExecutor = new TaskExecutor(Session, _sourceQueue, _workItem.AsEnumerable(), _preTransitionTaskList.AsEnumerable(), settings);
                                // A suspended result does not stop this case; the state is still
                                // advanced below, so resuming continues with the next step instead
                                // of running this list again.
                                suspendedTask = (SuspendedTask)taskExecutor.Execute().SuspendedTask;
                                _checkDocumentIsInLifeCycle = true;

                                if (_documentTransitioned == false)
                                {
                                    // The flags only go from false to true; a later step never
                                    // clears what an earlier one reported.
                                    _documentTransitioned = taskExecutor.DocumentTransitioned;
                                }

                                if (!_documentDeleted)
                                {
                                    _documentDeleted = taskExecutor.DocumentDeleted;
                                }
                            }
                            _state = State.PreTransitionTest;
                        }
                        break;

                    case State.PreTransitionTest:
                        {
                            // Reset on each pass through this step so that an earlier rule outcome
                            // cannot leak into this test.
                            ruleResult = ExecutionResult.True;

                            if (null != _preTransitionRuleTaskList)
                            {
                                var settings = new TaskExecutorSettings(_addItemToQueueSettings.AllowedSuspendedTaskTypes, _addItemToQueueSettings.ScopedPropertyBag);
                                var taskExecutor = new TaskExecutor(Session, _sourceQueue, _workItem.AsEnumerable(), _preTransitionRuleTaskList.AsEnumerable(), settings);
                                suspendedTask = (SuspendedTask)taskExecutor.Execute().SuspendedTask;
                                // The rule outcome is taken from the rule list rather than from
                                // the executor's result.
                                ruleResult = _preTransitionRuleTaskList.LastRuleResult;

                                _checkDocumentIsInLifeCycle = true;
                                if (_documentTransitioned == false)
                                {
                                    _documentTransitioned = taskExecutor.DocumentTransitioned;
                                }

                                if (!_documentDeleted)
                                {
                                    _documentDeleted = taskExecutor.DocumentDeleted;
                                }
                            }

                            _state = State.PreTransitionTestResult;
                        }
                        break;

                    case State.PreTransitionTestResult:
                        {
                            if (ruleResult == ExecutionResult.True)
                            {
                                _state = State.TransitionDocument;
                            }
                            else
                            {
                                // Any rule result other than True ends the transition without
                                // moving the item or running the post-transition list.
                                _state = State.Finished;
                            }
                        }
                        break;

                    case State.TransitionDocument:
                        {
                            var settings = _addItemToQueueSettings;
                            // Unlike the task lists, which receive only the allowed types and the
                            // property bag, the move uses the full settings, including
                            // KeepUserAssignments.
                            suspendedTask = _destinationQueue.AddWorkItem(Session, _workItem, settings).SuspendedTask;
                            _state = State.PostTransitionTaskList;
                            _checkDocumentIsInLifeCycle = true;
                            // Marked as transitioned as soon as AddWorkItem returns, even if it
                            // returned a suspended task.
                            _documentTransitioned = true;
                            if (!_documentDeleted)
                            {
                                // The deleted flag can only be read from the add when it suspended
                                // and that task is a SuspendedTask carrying its executor.
                                if (suspendedTask is SuspendedTask taskDoc)
                                {
                                    _documentDeleted = taskDoc.TaskExecutor.DocumentDeleted;
                                }
                            }
                        }
                        break;

                    case State.PostTransitionTaskList:
                        {
                            if (null != _postTransitionTaskList)
                            {
                                var settings = new TaskExecutorSettings(_addItemToQueueSettings.AllowedSuspendedTaskTypes, _addItemToQueueSettings.ScopedPropertyBag);
                                var taskExecutor = new TaskExecutor(Session, _sourceQueue, _workItem.AsEnumerable(), _postTransitionTaskList.AsEnumerable(), settings);
                                suspendedTask = (SuspendedTask)taskExecutor.Execute().SuspendedTask;

                                if (_documentTransitioned == false)
                                {
                                    _documentTransitioned = taskExecutor.DocumentTransitioned;
                                }

                                if (!_documentDeleted)
                                {
                                    _documentDeleted = taskExecutor.DocumentDeleted;
                                }
                            }
                            _state = State.Finished;
                        }
                        break;
                }

                // Leaves the loop as soon as any step suspended; _state already names the step to
                // run on resume.
                if (null != suspendedTask)
                {
                    break;
                }
            }

            if (null != suspendedTask)
            {
                // Stored so that the next Resume call resumes this task first, before any further
                // step runs.
                SetInnerSuspendedTask(suspendedTask);
                return this;
            }
            return null;
        }

        #region ITaskExecutor Members

        /// <summary>
        /// The ITaskExecutor members that count, list or lock items, along with its own Execute,
        /// throw NotSupportedException; the transition serves as an executor only through
        /// CurrentSuspendedTask and its transitioned and deleted flags.
        /// </summary>
        Guid ITaskExecutor.ID { get { throw new NotSupportedException(); } }

        /// <summary>
        /// The transition reports itself as the current suspended task, so callers resume it rather
        /// than the inner task.
        /// </summary>
        public ISuspendedTask CurrentSuspendedTask { get { return this; } }

        long ITaskExecutor.ProcessedItemCount { get { throw new NotSupportedException(); } }

        long ITaskExecutor.TotalItemCount { get { throw new NotSupportedException(); } }

        IEnumerable<WorkItemID> ITaskExecutor.LockedWorkItems { get { throw new NotSupportedException(); } }

        IEnumerable<WorkItemID> ITaskExecutor.NotInQueueWorkItems { get { throw new NotSupportedException(); } }

        IEnumerable<WorkItemID> ITaskExecutor.NotOwnedByUserWorkItems { get { throw new NotSupportedException(); } }

        IReadOnlyList<WorkItemID> ITaskExecutor.WorkItemsNotInQueue => throw new NotSupportedException();

        IEnumerable<Tuple<WorkItemID, long>> ITaskExecutor.WorkItemsLockedByOtherUsers => throw new NotSupportedException();

        IReadOnlyList<WorkItemID> ITaskExecutor.WorkItemsOwnedByOtherUsers => throw new NotSupportedException();

        IQueue ITaskExecutor.Queue { get { throw new NotSupportedException(); } }

        IApiTask ITaskExecutor.ApiTask { get { throw new NotSupportedException(); } }

        IWorkItem ITaskExecutor.ApiTaskCreatedWorkItem { get { throw new NotSupportedException(); } }


        ExecutionResult ITaskExecutor.Execute() { throw new NotSupportedException(); }

        #endregion


        #region Private Members

        private readonly IQueue _sourceQueue;
        private readonly IQueue _destinationQueue;
        private readonly IWorkItem _workItem;
        private readonly AddWorkItemSettings _addItemToQueueSettings;

        /// <summary>
        /// All three are set only in Execute from the matching transition, and each may stay null.
        /// </summary>
        private ITaskList _preTransitionTaskList;
        private TemporaryTaskList _preTransitionRuleTaskList;
        private ITaskList _postTransitionTaskList;

        private State _state;

        /// <summary>
        /// Becomes true once a task list or the move has run, and is never reset, not even by a
        /// later Execute.
        /// </summary>
        private bool _checkDocumentIsInLifeCycle;

        private bool _documentTransitioned = false;
        private bool _documentDeleted = false;

        #endregion
    }
}

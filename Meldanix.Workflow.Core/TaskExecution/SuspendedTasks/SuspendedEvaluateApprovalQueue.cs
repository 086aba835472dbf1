/*
 * Drives one work item through an approval queue's process as a resumable state machine that can
 * pause and pick up again later. Evaluate starts the item at pre-assignment work, error or
 * awaiting approval, depending on whether an approval record exists. Resume continues from the
 * stored state once any inner suspended task has finished. DoProcessing runs state handlers in a
 * loop: they evaluate auto-approval and approval path rules, create or move the item's approval
 * record, assign approvers, count votes, and finally add the item to an outcome queue. A handler
 * that yields a suspended task stops the loop; its next state is kept in _currentState, so the
 * following Resume continues from that point.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core;
using Meldanix.Workflow.Core.Trace;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Shared.WAM;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.TaskExecution;
using Meldanix.Workflow.WAM;
using Meldanix.Workflow.WAM.Services;
using ITask = Meldanix.Workflow.Tasks.ITask;
using InvalidConfigurationException = Meldanix.Core.InvalidConfigurationException;

namespace Meldanix.Workflow.Core.TaskExecution.SuspendedTasks
{
    /// <summary>
    /// Also implements ITaskExecutor, but its only working member there is CurrentSuspendedTask,
    /// which returns this instance; the other explicit ITaskExecutor members throw
    /// NotSupportedException.
    /// </summary>
    internal class SuspendedEvaluateApprovalQueue : SuspendedTaskContainer, ITaskExecutor
    {
        private readonly ILifeCycleProvider _lifeCycleProvider;
        private readonly IWorkflowApprovalService _workflowApprovalService;
        private readonly IApprovalAuditLogService _approvalAuditLogService;
        private readonly IQueue _approvalQueue;
        /// <summary>
        /// Same object as _approvalQueue, cast to IApprovalQueue; every process, rule and
        /// outcome-queue lookup goes through it.
        /// </summary>
        private readonly IApprovalQueue _approvalQueueDetails;
        private readonly IWorkItem _workItem;
        /// <summary>
        /// Settings passed to the outcome queue's AddWorkItem and read for the allowed suspended
        /// task types; after construction it always holds a scoped property bag.
        /// </summary>
        private readonly AddWorkItemSettings _addItemToQueueOptions;
        /// <summary>
        /// Null until Evaluate finds an existing approval for the item or a handler creates one;
        /// most handlers after path evaluation assume it is set.
        /// </summary>
        private IWorkItemApproval _currentWorkItemApproval;
        /// <summary>
        /// Set only when EnsureScopedPropertyBagCreated built the bag itself, so internalResume
        /// clears only bags this instance owns and leaves caller-supplied ones alone.
        /// </summary>
        private IScopedPropertyBag _scopedPropertyBag;

        #region Supporting Class Definitions
        /// <summary>
        /// Steps of the approval state machine; None means "no decision yet" inside handlers, and
        /// Finished ends the DoProcessing loop, either because the item has left the queue or
        /// because it is still waiting for votes.
        /// </summary>
        public enum State
        {
            None = 0,
            InitialNew,          // This is a initial state to indicate starting processing and the WorkItem was new. invalid to interact
            InitialExisting,     // This is a initial state to indicate starting processing and the WorkItem was pre-existing. valid to interact
            ExecutePreAssignmentTaskList,  // This is where we process the pre-assignment task list.
            EvaluateAutoApprovalPaths,     // Evaluate Approval paths, if matched, do immediate transition
            EvaluateApprovalPaths,         // Evaluate Approval paths, if matched, assign to first Approval Level
            EvaluateLevelRule,             // Evaluate the Approval Level rule, to see if can assign users
            AssignFirstApprovers,          // Assign all Approval Roles for the First Level Approvers
            AssignAutoApprovedUsers,       // Assign all auto-approved users on this level
            AssignApprovers,               // Assign all Approval Roles for the current Level Approvers
            ExecutePostAssignmentTaskList, // This is where we process the post-assignment task list
            AwaitingApproval,              // Wait for rejections/ approvals to complete the Level
            MoveToNextLevel,      // Move to the next Level
            TransitionToApproved,          // Transition to the Approved queue
            TransitionToAutoApproved,      // Transition to the auto Approved queue
            TransitionToRejected,          // Transition to the rejected queue
            TransitionToError,             // Transition to the error queue
            TransitionToDefaultDestination,// Approval Process was unconfigured or modified while in use, so transition to the Default Destination
            DoTransition,         // This is generic to move to the specific queues

            Cleanup,              // Always called

            Finished,             // We are done
        }
        #endregion

        #region Instance variables
        /// <summary>
        /// The state the next DoProcessing call starts from; Evaluate sets it, and DoProcessing
        /// writes it back through its out parameter after each run.
        /// </summary>
        private State _currentState;
        #endregion

        #region Constructors
        /// <summary>
        /// The chained private constructor runs first, so the queue type checks and service lookups
        /// already happened when this body runs; the guards here repeat them.
        /// </summary>
        public SuspendedEvaluateApprovalQueue(
            Meldanix.Core.Session session,
            IQueue approvalQueue,
            IWorkItem workItem,
            AddWorkItemSettings addItemToQueueOptions)
            : this(session, approvalQueue, workItem)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(approvalQueue, "approvalQueue");
            Guard.VerifyArgumentNotNull(workItem, "workItem");
            Guard.DoNotVerify(addItemToQueueOptions);

            // Takes a clone of the caller's settings, which EnsureScopedPropertyBagCreated may
            // then fill with a new scoped property bag.
            _addItemToQueueOptions = addItemToQueueOptions.Clone();
            EnsureScopedPropertyBagCreated(session);
        }

        /// <summary>
        /// Builds fresh settings from the allowed task types and an optional scoped bag; a null bag
        /// makes EnsureScopedPropertyBagCreated create one owned by this instance.
        /// </summary>
        public SuspendedEvaluateApprovalQueue(
            Meldanix.Core.Session session,
            IQueue approvalQueue,
            IWorkItem workItem,
            IEnumerable<SuspendedTaskType> allowedSuspendedTaskTypes,
            IScopedPropertyBag scopedPropertyBag)
            : this(session, approvalQueue, workItem)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(approvalQueue, "approvalQueue");
            Guard.VerifyArgumentNotNull(workItem, "workItem");
            Guard.DoNotVerify(allowedSuspendedTaskTypes);
            Guard.DoNotVerify(scopedPropertyBag);

            _addItemToQueueOptions = new AddWorkItemSettings
            {
                AllowedSuspendedTaskTypes = allowedSuspendedTaskTypes,
                ScopedPropertyBag = scopedPropertyBag
            };
            EnsureScopedPropertyBagCreated(session);
        }

        /// <summary>
        /// Same as the overload above but never receives a bag, so a scoped property bag is always
        /// created and later cleared by this instance.
        /// </summary>
        public SuspendedEvaluateApprovalQueue(
            Meldanix.Core.Session session,
            IQueue approvalQueue,
            IWorkItem workItem,
            IEnumerable<SuspendedTaskType> allowedSuspendedTaskTypes)
            : this(session, approvalQueue, workItem)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(approvalQueue, "approvalQueue");
            Guard.VerifyArgumentNotNull(workItem, "workItem");
            Guard.DoNotVerify(allowedSuspendedTaskTypes);

            _addItemToQueueOptions = new AddWorkItemSettings
            {
                AllowedSuspendedTaskTypes = allowedSuspendedTaskTypes
            };
            EnsureScopedPropertyBagCreated(session);
        }

        /// <summary>
        /// Shared setup for every public constructor: resolves the services and rejects queues that
        /// are not usable approval queues.
        /// </summary>
        private SuspendedEvaluateApprovalQueue(Meldanix.Core.Session session, IQueue approvalQueue, IWorkItem workItem)
            :
            base(session)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(approvalQueue, "approvalQueue");
            Guard.VerifyArgumentNotNull(workItem, "workItem");

            // GetRequiredService is used for all three services, so construction fails early if
            // any of them is not registered.
            _lifeCycleProvider = ServiceProvider.GetRequiredService<ILifeCycleProvider>();
            _workflowApprovalService = ServiceProvider.GetRequiredService<IWorkflowApprovalService>();
            _approvalAuditLogService = ServiceProvider.GetRequiredService<IApprovalAuditLogService>();

            // Two checks are needed: the queue must report QueueType.Approval and also implement
            // IApprovalQueue; either failure throws InvalidConfigurationException with the queue
            // in the message.
            if (approvalQueue.QueueType != QueueType.Approval)
                throw new InvalidConfigurationException(
                    $"Queue {approvalQueue}: invalid Variety {approvalQueue.QueueType} (not an Approval Queue)");
            _approvalQueueDetails = approvalQueue as IApprovalQueue;
            if (_approvalQueueDetails == null)
                throw new InvalidConfigurationException($"Queue {approvalQueue}: invalid Approval Queue");
            this._approvalQueue = approvalQueue;
            this._workItem = workItem;
        }
        #endregion

        #region Properties
        /// <summary>
        /// This type does not run as a stand-alone executor, so this ID and the other explicit
        /// ITaskExecutor members below throw when reached through the interface.
        /// </summary>
        Guid ITaskExecutor.ID
        {
            get { throw new NotSupportedException(); }
        }

        #region IApprovalQueueProperties
        public IQueue ApprovalQueue
        {
            get { return _approvalQueue; }
        }

        public IApprovalQueue ApprovalQueueDetails
        {
            get { return _approvalQueueDetails; }
        }

        /// <summary>
        /// Resolved through ApprovalQueueDetails on every read rather than cached, so configuration
        /// changes on the queue are seen by the next state.
        /// </summary>
        public IApprovalProcess ApprovalProcess
        {
            get { return ApprovalQueueDetails.ApprovalProcess; }
        }

        public IQueue ErrorQueue
        {
            get { return ApprovalQueueDetails.ErrorQueue; }
        }

        public IQueue DefaultDestinationQueue
        {
            get { return ApprovalQueueDetails.DefaultDestinationQueue; }
        }

        public IQueue ApprovedQueue
        {
            get { return ApprovalQueueDetails.ApprovedQueue; }
        }

        public IQueue AutoApprovedQueue
        {
            get { return ApprovalQueueDetails.AutoApprovedQueue; }
        }

        public IQueue RejectedQueue
        {
            get { return ApprovalQueueDetails.RejectedQueue; }
        }

        public ITaskList PreAssignmentWorkTaskList
        {
            get { return ApprovalQueueDetails.PreAssignmentWorkTaskList; }
        }

        public ITaskList PostAssignmentWorkTaskList
        {
            get { return ApprovalQueueDetails.PostAssignmentWorkTaskList; }
        }
        #endregion

        public IWorkItem WorkItem
        {
            get { return _workItem; }
        }

        /// <summary>
        /// Private setter: only Evaluate, HandleState_EvaluateApprovalPaths and
        /// EvaluateAutoApprovalPaths replace the current approval record.
        /// </summary>
        public IWorkItemApproval WorkItemApproval
        {
            get { return _currentWorkItemApproval; }
            private set { _currentWorkItemApproval = value; }
        }

        public IEnumerable<SuspendedTaskType> AllowedSuspendedTaskTypes
        {
            get { return AddItemToQueueSettings.AllowedSuspendedTaskTypes; }
        }

        public AddWorkItemSettings AddItemToQueueSettings
        {
            get { return _addItemToQueueOptions; }
        }

        /// <summary>
        /// Returns this container rather than the inner task, so callers always resume through
        /// internalResume.
        /// </summary>
        public ISuspendedTask CurrentSuspendedTask
        {
            get { return this; }
        }

        long ITaskExecutor.ProcessedItemCount
        {
            get { throw new NotSupportedException(); }
        }

        long ITaskExecutor.TotalItemCount
        {
            get { throw new NotSupportedException(); }
        }

        IEnumerable<WorkItemID> ITaskExecutor.LockedWorkItems
        {
            get { throw new NotSupportedException(); }
        }

        IEnumerable<WorkItemID> ITaskExecutor.NotInQueueWorkItems
        {
            get { throw new NotSupportedException(); }
        }

        IEnumerable<WorkItemID> ITaskExecutor.NotOwnedByUserWorkItems
        {
            get { throw new NotSupportedException(); }
        }

        IReadOnlyList<WorkItemID> ITaskExecutor.WorkItemsNotInQueue
        {
            get { throw new NotSupportedException(); }
        }

        IEnumerable<Tuple<WorkItemID, long>> ITaskExecutor.WorkItemsLockedByOtherUsers
        {
            get { throw new NotSupportedException(); }
        }

        IReadOnlyList<WorkItemID> ITaskExecutor.WorkItemsOwnedByOtherUsers
        {
            get { throw new NotSupportedException(); }
        }

        IQueue ITaskExecutor.Queue
        {
            get { throw new NotSupportedException(); }
        }

        IApiTask ITaskExecutor.ApiTask
        {
            get { throw new NotSupportedException(); }
        }

        IWorkItem ITaskExecutor.ApiTaskCreatedWorkItem
        {
            get { throw new NotSupportedException(); }
        }
        #endregion

        /// <summary>
        /// Approval evaluation runs through Evaluate and Resume, not through ITaskExecutor.Execute.
        /// </summary>
        ExecutionResult ITaskExecutor.Execute()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Gives the settings a scoped property bag with unified cache policy when none was
        /// supplied; must run after _addItemToQueueOptions is assigned, which is why each public
        /// constructor calls it last.
        /// </summary>
        private void EnsureScopedPropertyBagCreated(ISession session)
        {
            Guard.DoNotVerify(session);

            // A caller-supplied bag is kept as is and _scopedPropertyBag stays null, so that bag
            // is never cleared here.
            if (_addItemToQueueOptions.ScopedPropertyBag == null)
            {
                var propertyBagProvider = ServiceProvider.GetRequiredService<IPropertyBagProvider>();
                _scopedPropertyBag = propertyBagProvider.CreateScopedPropertyBag(
                    session,
                    PropertyBagCachePolicy.UseUnified);
                _addItemToQueueOptions.ScopedPropertyBag = _scopedPropertyBag;
            }
        }

        /// <summary>
        /// First entry point for a work item arriving in the approval queue; picks a starting state
        /// and runs DoProcessing without the in-queue check that Resume performs.
        /// </summary>
        public SuspendedTask Evaluate()
        {
            // See if we have any existing work item approval!
            WorkItemApproval = ApprovalProcess.GetWorkItemApproval(WorkItem);

            // No approval record yet: the item is new to this process, so first confirm that the
            // process applies to the item's type.
            if (WorkItemApproval == null)
            {
                // Check the approval process, it might not apply
                if (_workflowApprovalService
                        .GetAllApprovalProcessesForWorkItemType(Session, WorkItem)
                        .Find(ApprovalProcess.ID) == null)
                {
                    // A process that does not list the item's type sends it to the error queue,
                    // with an audit entry naming the type and the error queue.
                    Trace(Session, WorkflowTraceLevel.Normal, "Work Item {0} (type) is not associated with process {1}",
                        WorkItem.IdentificationStringShort, ApprovalProcess.ID);
                    _approvalAuditLogService.CreateApprovalProcessUnsupportedDocTypeEntry(Session, WorkItem,
                        ApprovalProcess.ID, ErrorQueue.ID, WorkItem.ItemTypeID);
                    _currentState = State.TransitionToError;
                }
                else
                {
                    // Normal start: pre-assignment work, then auto-approval paths
                    // (WorkItemApproval is still null at that point).
                    _currentState = State.ExecutePreAssignmentTaskList;
                }
            }
            else
            {
                // We are resuming after suspending from Pre/Post Work task list
                _currentState = State.AwaitingApproval;
            }

            // Do any processing that needs to be done!
            return internalResume(false);
        }

        /// <summary>
        /// Shared by Evaluate and Resume. Returns this instance while some inner task is still
        /// suspended and null once processing for the item is complete.
        /// </summary>
        private SuspendedTask internalResume(bool checkiteminqueue)
        {
            ISuspendedTask suspendedTask = null;
            // Do we have some existing suspended task?
            if (InnerSuspendedTask != null)
            {
                // Resume the suspended task
                Trace(Session, "Resume previous suspended Task {0}", InnerSuspendedTask);
                // An inner task that returns a new suspended task is stored again below, and our
                // own state machine is not advanced until it returns null.
                suspendedTask = InnerSuspendedTask.Resume();
            }

            // The inner task finished (or there was none), so continue our own states; on Resume
            // the item may have been moved out meanwhile, which forces Cleanup.
            if (suspendedTask == null)
            {
                // Check that we still own it?
                if (checkiteminqueue && !WorkItemIsInApprovalQueue())
                    _currentState = State.Cleanup;

                // No existing suspended task so do our next piece of work
                suspendedTask = DoProcessing(_currentState, out _currentState);
            }

            // A suspended task from either source becomes the inner task, and this container is
            // what the caller holds and later resumes.
            if (suspendedTask != null)
            {
                Trace(Session, "New suspended Task {0}", suspendedTask);
                // Set the new suspended task so we resume to this next.
                SetInnerSuspendedTask(suspendedTask);
                suspendedTask = this;
            }
            else if (suspendedTask == null && _scopedPropertyBag != null)
            {
                // Processing is complete, so the scoped property bag this instance created is
                // emptied; nothing reads it after this point.
                _scopedPropertyBag.Clear();
            }

            // Either this instance or null, per the branches above.
            return (SuspendedTask)suspendedTask;
        }

        /// <summary>
        /// Resume path: unlike Evaluate, it checks that the item is still in this approval queue
        /// before running any more states.
        /// </summary>
        public override SuspendedTask Resume()
        {
            return internalResume(true);
        }

        /// <summary>
        /// Runs handlers from startingState until Finished or until a handler produces a suspended
        /// task. nextState is always the state to run next, so a stop after suspension resumes at
        /// the state after the handler that suspended.
        /// </summary>
        private ISuspendedTask DoProcessing(State startingState, out State nextState)
        {
            State state = startingState;
            // If the loop never runs (startingState is Finished), the caller's state stays
            // unchanged.
            nextState = state;

            // Local to this call: a Transition* handler sets it and the DoTransition state that
            // follows reads it, so both must run in the same call, which they do because
            // Transition* handlers never suspend.
            IQueue nextQueue = null;
            ISuspendedTask suspendedTask = null;
            // Example for a new item with no task lists or auto paths:
            // ExecutePreAssignmentTaskList, EvaluateAutoApprovalPaths, EvaluateApprovalPaths,
            // AssignAutoApprovedUsers, AssignFirstApprovers, AssignApprovers,
            // ExecutePostAssignmentTaskList, AwaitingApproval.
            while (state != State.Finished)
            {
                Trace(Session, WorkflowTraceLevel.Verbose, "{0} State '{1}'", TraceLinePrefix, state);
                switch (state)
                {
                    case State.ExecutePreAssignmentTaskList:
                        nextState = HandleState_ExecutePreAssignmentTaskList(out suspendedTask);
                        break;
                    case State.ExecutePostAssignmentTaskList:
                        nextState = HandleState_ExecutePostAssignmentTaskList(out suspendedTask);
                        break;
                    case State.EvaluateAutoApprovalPaths:
                        nextState = HandleState_EvaluateAutoApprovalPaths();
                        break;
                    case State.EvaluateApprovalPaths:
                        nextState = HandleState_EvaluateApprovalPaths();
                        break;
                    case State.AssignAutoApprovedUsers:
                        nextState = HandleState_AssignAutoApprovedUsers();
                        break;
                    case State.AssignFirstApprovers:
                        nextState = HandleState_AssignFirstApprovers();
                        break;
                    case State.AssignApprovers:
                        nextState = HandleState_AssignApprovers();
                        break;
                    case State.AwaitingApproval:
                        nextState = HandleState_AwaitingApproval();
                        break;
                    case State.MoveToNextLevel:
                        nextState = HandleState_MoveToNextLevel();
                        break;
                    case State.EvaluateLevelRule:
                        nextState = HandleState_EvaluateLevelRule();
                        break;
                    case State.TransitionToApproved:
                        nextState = HandleState_TransitionToApproved(out nextQueue);
                        break;
                    case State.TransitionToAutoApproved:
                        nextState = HandleState_TransitionToAutoApproved(out nextQueue);
                        break;
                    case State.TransitionToRejected:
                        nextState = HandleState_TransitionToRejected(out nextQueue);
                        break;
                    case State.TransitionToError:
                        nextState = HandleState_TransitionToError(out nextQueue);
                        break;
                    case State.TransitionToDefaultDestination:
                        nextState = HandleState_TransitionToDefaultDestination(out nextQueue);
                        break;
                    case State.DoTransition:
                        // Reaching DoTransition without a target queue set by a Transition* state
                        // in this same call throws rather than guessing a destination.
                        if (nextQueue != null)
                        {
                            nextState = HandleState_DoTransition(nextQueue, out suspendedTask);
                        }
                        else
                            throw new InvalidOperationException("Queue could not be found");
                        break;
                    case State.Cleanup:
                        nextState = HandleState_Cleanup();
                        break;
                    // States with no handler here, such as None, InitialNew or InitialExisting,
                    // end the loop after a trace.
                    default:
                        Trace(Session, WorkflowTraceLevel.Normal, "{0} Invalid State {1}", TraceLinePrefix, state);
                        nextState = State.Finished;
                        break;
                }

                // The state is advanced before the suspension check, so the stored next state
                // already points past the handler that suspended.
                state = nextState;
                if (suspendedTask != null) break;
            }

            return suspendedTask;
        }

        /// <summary>
        /// Runs the queue's pre-assignment task list for the item. A suspended task is passed back
        /// out and the returned state still chooses where to go once that task completes.
        /// </summary>
        private State HandleState_ExecutePreAssignmentTaskList(out ISuspendedTask suspendedTask)
        {
            suspendedTask = null;
            var preAssignmentWorkTaskList = PreAssignmentWorkTaskList;
            // A missing list and an empty list are treated alike: nothing runs and processing goes
            // straight on.
            if (preAssignmentWorkTaskList != null && preAssignmentWorkTaskList.Tasks.Any())
            {
                Trace(Session, WorkflowTraceLevel.Verbose, "{0} Execute Pre-assignment Task List {1}", TraceLinePrefix,
                    preAssignmentWorkTaskList);
                try
                {
                    // Execute's result is cast to SuspendedTask; a null result means the task list
                    // ran to completion without suspending.
                    suspendedTask = (SuspendedTask)preAssignmentWorkTaskList.Execute(Session, ApprovalQueue, WorkItem.AsEnumerable(), AllowedSuspendedTaskTypes);
                }
                catch (TaskExecutionException ex)
                {
                    Trace(Session, WorkflowTraceLevel.Normal,
                        "Assignment work [{0}] '{1}' of approval queue [{2}] '{3}' Failed to execute",
                        preAssignmentWorkTaskList.ID,
                        preAssignmentWorkTaskList.Name, ApprovalQueue.ID, ApprovalQueue.Name);
                    // Audit entry records the innermost exception message, and the item goes to
                    // the error queue instead of continuing with assignment.
                    _approvalAuditLogService.CreateApprovalQueueAssignmentWorkFailedLogEntry(Session, WorkItem,
                        ApprovalQueue.ID, ApprovalProcess.ID, preAssignmentWorkTaskList.ID,
                        ex.GetInnermostMessage());
                    return State.TransitionToError;
                }
            }
            else
            {
                Trace(Session, WorkflowTraceLevel.Verbose, "{0} No Pre-assignment Task List", TraceLinePrefix);
            }

            State nextState;
            // The queue check is skipped while a task is suspended; the task list may have moved
            // the item, in which case the rest of the approval work is abandoned.
            if (suspendedTask == null && !WorkItemIsInApprovalQueue())
            {
                nextState = State.Cleanup;
            }
            else if (WorkItemApproval == null)
	        {
                // No approval record means a first pass, so path selection starts with the
                // auto-approval paths.
                nextState = State.EvaluateAutoApprovalPaths;
	        }
            else
            {
                nextState = State.EvaluateLevelRule; // We are resuming, so go and evaluate the rule!
            }
            return nextState;
        }

        /// <summary>
        /// A matched or failed auto-approval path decides the state; if none matched (null), the
        /// normal approval paths are tried.
        /// </summary>
        private State HandleState_EvaluateAutoApprovalPaths()
        {
            var autoApprovalState = EvaluateAutoApprovalPaths();
            return autoApprovalState ?? State.EvaluateApprovalPaths;
        }

        /// <summary>
        /// Picks the first approval path, in OrderedApprovalPaths order, whose rule evaluates true,
        /// records the choice in the audit log, and puts the item's approval record at that path's
        /// first level.
        /// </summary>
        private State HandleState_EvaluateApprovalPaths()
        {
            var approvalProcess = ApprovalProcess;
            State nextState = State.None;
            IApprovalPath foundApprovalPath = null;

            // A path whose rule cannot be found or throws stops the search and sends the item to
            // error, even if a later path would have matched.
            foreach (IApprovalPath approvalPath in approvalProcess.OrderedApprovalPaths)
            {
                // foreach path while rule does not apply
                IApprovalRule approvalPathRule;
                bool ruleSuccess;
                if (!TryEvaluateApprovalPathRule(approvalPath, out approvalPathRule, out ruleSuccess))
                {
                    nextState = State.TransitionToError;
                    break;
                }

                if (ruleSuccess)
                {
                    foundApprovalPath = approvalPath;
                    break;
                }
            }

            // None here means no evaluation failure occurred; the search either found a path or
            // ran out of paths.
            if (nextState == State.None)
            {
                if (foundApprovalPath == null)
                {
                    Trace(Session, WorkflowTraceLevel.Warning, "{0} No Approval Path Rule triggered", TraceLinePrefix);
                    // With no path matching, the item skips the process and goes to the default
                    // destination queue.
                    nextState = State.TransitionToDefaultDestination;
                }
                else
                {
                    Trace(Session, WorkflowTraceLevel.Verbose, "{0} Approval Path {1} Rule {2} Seq {3} triggered",
                        TraceLinePrefix, foundApprovalPath, foundApprovalPath.ApprovalRuleID,
                        foundApprovalPath.Sequence);
                    _approvalAuditLogService.CreateItemAssignedToApprovalPathEntry(Session, WorkItem,
                        approvalProcess.ID, foundApprovalPath.ID);

                    // Get the first level for this approval path
                    IApprovalLevel approvalFirstLevel;
                    // A path with no levels cannot be assigned, so the item goes to error.
                    if (!foundApprovalPath.OrderedApprovalLevels.TryGetFirstItem(out approvalFirstLevel))
                    {
                        Trace(Session, WorkflowTraceLevel.Normal, "{0} Approval Path {1} First Level not found",
                            TraceLinePrefix, foundApprovalPath);
                        nextState = State.TransitionToError;
                    }
                    else
                    {
                        _approvalAuditLogService.CreateItemAssignedToFirstApprovalLevelEntry(Session, WorkItem,
                            approvalProcess.ID, foundApprovalPath.ID, approvalFirstLevel.ID);
                        // A record already exists when MoveToNextLevel found the old path no
                        // longer applies and restarted path selection; the record is moved to the
                        // new first level instead of being recreated.
                        if (WorkItemApproval != null)
                        {
                            // We are retrying so update the existing Work Item!
                            WorkItemApproval.ApprovalLevel = approvalFirstLevel;
                            if (!WorkItemApproval.Persist(false))
                            {
                                var message =
                                    $"{TraceLinePrefix} Could not update workitemapproval row for {approvalFirstLevel} Level for Work Item {WorkItem.IdentificationStringShort}";
                                Trace(Session, WorkflowTraceLevel.Normal, message);
                                throw new InvalidOperationException(message);
                            }
                        }
                        else
                        {
                            // Persist(true) is used where a new row is created, Persist(false)
                            // where an existing one is updated; a failure to create or store
                            // throws and aborts processing.
                            WorkItemApproval = ApprovalProcess.CreateWorkItemApproval(
                                WorkItem,
                                foundApprovalPath,
                                approvalFirstLevel);

                            if (WorkItemApproval == null || !WorkItemApproval.Persist(true))
                            {
                                var message =
                                    $"{TraceLinePrefix} Could not create workitemapproval row for {approvalFirstLevel} Level for Work Item {WorkItem.IdentificationStringShort}";
                                Trace(Session, WorkflowTraceLevel.Normal, message);
                                throw new InvalidOperationException(message);
                            }
                        }
                        // Assignment order for a newly selected path: auto-approved users, then
                        // first approvers, then the general approver assignment.
                        nextState = State.AssignAutoApprovedUsers;
                    }
                }
            }

            return nextState;
        }

        /// <summary>
        /// Delegates to the approval record; the returned state fixes the order after path
        /// selection, before first-level approvers are assigned.
        /// </summary>
        private State HandleState_AssignAutoApprovedUsers()
        {
            WorkItemApproval.AssignAutoApprovedUsers(Session, ApprovalQueue);
            return State.AssignFirstApprovers;
        }

        /// <summary>
        /// Always continues to AssignApprovers, which carries the error handling for role and user
        /// problems.
        /// </summary>
        private State HandleState_AssignFirstApprovers()
        {
            WorkItemApproval.AssignFirstApprovers(Session, ApprovalQueue);
            return State.AssignApprovers;
        }

        /// <summary>
        /// Assigns approvers for the current level, then runs post-assignment work. Each known
        /// assignment failure is traced, written to the audit log with the current path and level,
        /// and sends the item to error; other exceptions propagate.
        /// </summary>
        private State HandleState_AssignApprovers()
        {
            State nextState;
            try
            {
                WorkItemApproval.AssignApprovers(Session, ApprovalQueue, WorkItem);
                nextState = State.ExecutePostAssignmentTaskList;
            }
            catch (ApprovalRoleNoMembersException ex)
            {
                Trace(Session, WorkflowTraceLevel.Normal, "Approval Role [{0}] {1} returned no users", ex.Role.ID,
                    ex.Role.Name);
                _approvalAuditLogService.CreateApprovalRoleInvalidUserLogEntryEntry(Session, WorkItem,
                    ApprovalProcess.ID, WorkItemApproval.ApprovalPathID, WorkItemApproval.ApprovalLevelID,
                    ex.Role.ID, ex.Message);
                // Role that resolved to no users: the item cannot be assigned, so it goes to
                // error.
                nextState = State.TransitionToError;
            }
            catch (ApprovalRoleScriptExecuteException ex)
            {
                Trace(Session, WorkflowTraceLevel.Normal,
                    "Approval Role [{0}] {1} Failed to execute Unity Script",
                    ex.Role.ID, ex.Role.Name);
                _approvalAuditLogService.CreateApprovalRoleScriptExecFailedLogEntry(Session, WorkItem,
                    ApprovalProcess.ID, WorkItemApproval.ApprovalPathID, WorkItemApproval.ApprovalLevelID,
                    ex.Role.ID, ex.InnerException.Message);
                nextState = State.TransitionToError;
            }
            catch (ApprovalUserDeletedException ex)
            {
                Trace(Session, WorkflowTraceLevel.Normal,
                    "Approval User [{0}] {1} cannot be assigned to the document as the user account is deleted",
                    ex.UserInfo.ID,
                    ex.UserInfo.Name);
                _approvalAuditLogService.CreateAssignDeletedApprovalUserLogEntry(Session,
                    WorkItem, ApprovalProcess.ID, WorkItemApproval.ApprovalPathID, WorkItemApproval.ApprovalLevelID,
                    ex.UserInfo);
                nextState = State.TransitionToError;
            }
            catch (FailedToEvaluateUserRuleException ex)
            {
                // The trace text depends on whether the rule's condition was unconfigured or
                // failed to evaluate, but the audit entry and the error outcome are the same for
                // both.
                if (ex.FailureType == UserRuleFailureType.UnconfiguredCondition)
                {
                    Trace(Session, WorkflowTraceLevel.Normal,
                        "{0} Approval User Rule {1} Rule Id {2} Condition {3} unconfigured {4}",
                        TraceLinePrefix, ex.UserRule, ex.UserRule.ApprovalRuleID, ex.Condition.ID, ex.Message);
                }
                else
                {
                    Trace(Session, WorkflowTraceLevel.Normal,
                        "{0} Approval User Rule {1} Rule Id {2} failed to evaluate: {3}",
                        TraceLinePrefix, ex.UserRule, ex.UserRule.ApprovalRuleID, ex.Message);
                }

                _approvalAuditLogService.CreateApprovalUserRuleEvaluationFailedEntry(Session, WorkItem,
                    ApprovalProcess.ID, WorkItemApproval.ApprovalPathID, ex.UserRule.LevelID, ex.UserRule.ID,
                    ex.UserRule.ApprovalRuleID, ErrorQueue.ID);
                nextState = State.TransitionToError;
            }
            catch (EmptyApprovalRoleMemberException ex)
            {
                Trace(Session, WorkflowTraceLevel.Normal, "The approval role [{0}] {1} did not return any users",
                    ex.Role.ID, ex.Role.Name);
                _approvalAuditLogService.CreateApprovalRoleEmptyUserLogEntry(Session, WorkItem,
                    ApprovalProcess.ID, WorkItemApproval.ApprovalPathID, WorkItemApproval.ApprovalLevelID,
                    ex.Role.ID);
                nextState = State.TransitionToError;
            }

            // Only a clean assignment continues to post-assignment work.
            return nextState;
        }

        /// <summary>
        /// Mirrors the pre-assignment handler for the post-assignment task list but always proceeds
        /// to AwaitingApproval; a suspended task returned here makes the next resume start there.
        /// </summary>
        private State HandleState_ExecutePostAssignmentTaskList(out ISuspendedTask suspendedTask)
        {
            suspendedTask = null;
            var postAssignmentWorkTaskList = PostAssignmentWorkTaskList;
            if (postAssignmentWorkTaskList != null && postAssignmentWorkTaskList.Tasks.Any())
            {
                Trace(Session, WorkflowTraceLevel.Verbose, "{0} Execute Post-assignment Task List {1}", TraceLinePrefix,
                    postAssignmentWorkTaskList);
                try
                {
                    suspendedTask = (SuspendedTask)postAssignmentWorkTaskList.Execute(
                        Session,
                        ApprovalQueue,
                        WorkItem.AsEnumerable(),
                        AllowedSuspendedTaskTypes);
                }
                catch (TaskExecutionException ex)
                {
                    Trace(Session, WorkflowTraceLevel.Normal,
                        "Assignment work [{0}] '{1}' of approval queue [{2}] '{3}' Failed to execute",
                        postAssignmentWorkTaskList.ID,
                        postAssignmentWorkTaskList.Name, ApprovalQueue.ID, ApprovalQueue.Name);
                    _approvalAuditLogService.CreateApprovalQueueAssignmentWorkFailedLogEntry(Session, WorkItem,
                        ApprovalQueue.ID, ApprovalProcess.ID, postAssignmentWorkTaskList.ID, ex.GetInnermostMessage());
                    return State.TransitionToError;
                }
            }
            else
            {
                Trace(Session, WorkflowTraceLevel.Verbose, "{0} No Post-assignment Task List", TraceLinePrefix);
            }

            // As in pre-assignment: when no task suspended and the item has left this queue,
            // processing stops without counting votes.
            if (suspendedTask == null && !WorkItemIsInApprovalQueue())
            {
                // If this is null i.e work task has not suspended itself, then if document is no longer in queue, then abort.
                return State.Cleanup;
            }

            return State.AwaitingApproval;
        }

        /// <summary>
        /// Counts the current level's approver statuses and decides: reject, move to the next
        /// level, skip an empty level, or stay (Finished) until more votes arrive.
        /// </summary>
        private State HandleState_AwaitingApproval()
        {
            State nextState = State.None;

            // Current approvers for the process level; an empty list means nobody can act on this
            // level.
            var approvers = WorkItemApproval.GetCurrentApproversForProcessLevel(Session);
            if (approvers.Count == 0)
            {
                Trace(Session, WorkflowTraceLevel.Warning, "{0} Level {1}: No Approvers for Item", TraceLinePrefix,
                    WorkItemApproval.ApprovalLevelID);
                _approvalAuditLogService.CreateItemSkippedApprovalLevelEntry(Session, WorkItem,
                    WorkItemApproval.ApprovalProcessID, WorkItemApproval.ApprovalPathID,
                    WorkItemApproval.ApprovalLevelID);
                // The level is skipped with an audit entry rather than left waiting forever.
                nextState = State.MoveToNextLevel;
            }
            else
            {
                long minimumApprove = 0;
                long minimumReject = 0;

                // Example with 3 approvers: Unanimous needs 3 approvals and 1 rejection rejects;
                // Majority needs 1 approval and rejects only on 3. Other types leave the minimum
                // at 0, so one Approved status still makes the level eligible.
                switch (WorkItemApproval.ApprovalLevel.ApprovalType)
                {
                    case ApprovalType.UnanimousApproval:
                        minimumApprove = approvers.Count;
                        break;

                    case ApprovalType.MajorityApproval:
                        minimumApprove = 1;
                        break;
                }

                // Ensures the required approvals do not exceed the number of approvers, sending
                // the item to error otherwise.
                if (minimumApprove > approvers.Count)
                {
                    Trace(Session, WorkflowTraceLevel.Normal,
                        "{0} Level {1}: Minimum Approvers {2} is more than actual Approvers {3}", TraceLinePrefix,
                        WorkItemApproval.ApprovalLevel, minimumApprove, approvers.Count);
                    nextState = State.TransitionToError;
                }
                else
                {
                    // One more rejection than the approvals that can still be spared makes
                    // approval impossible: count 3, minimum 3 gives 1; count 3, minimum 1 gives 3.
                    minimumReject = approvers.Count - minimumApprove + 1;
                    long countApprove = 0;
                    long countReject = 0;

                    Trace(Session, WorkflowTraceLevel.Verbose,
                        "{0} Level {1}: Got {2} Approvers Min Approve {3} Min Reject {4}", TraceLinePrefix,
                        WorkItemApproval.ApprovalLevel, approvers.Count, minimumApprove, minimumReject);

                    bool eligible = false, unchanged = false;
                    // Loaded lazily on the first pending approver and reused for the rest, keyed
                    // by user ID.
                    Dictionary<long, IWorkItemApproverStatus> existingApprovals = null;
                    foreach (IWorkItemApproverStatus status in approvers)
                    {
                        Trace(Session, WorkflowTraceLevel.Verbose,
                            "{0} Level {1}: Approver {2}", TraceLinePrefix, WorkItemApproval.ApprovalLevel, status.ToString());

                        var approvalStatus = status.ApprovalStatus;

                        // A pending vote may be filled in from the same user's decision elsewhere
                        // in this process.
                        if (approvalStatus == ApprovalStatusType.NeedsApproval)
                        {
                            if (existingApprovals == null)
                            {
                                existingApprovals =
                                    WorkItemApproval.GetExistingUserApprovalsForProcess(Session);
                            }

                            IWorkItemApproverStatus existingCheck;
                            // A prior decision by the same user replaces the pending status unless
                            // it was Cleared, so a Cleared record leaves the vote pending here.
                            if (existingApprovals.TryGetValue(status.UserID, out existingCheck))
                            {
                                Trace(Session, WorkflowTraceLevel.Verbose,
                                    "{0} Level {1}: Existing Approver {2}", TraceLinePrefix,
                                    WorkItemApproval.ApprovalLevel, 
                                    existingCheck.ToString());

                                // Default to existing status
                                if ( existingCheck.ApprovalStatus != ApprovalStatusType.Cleared )
                                    approvalStatus = existingCheck.ApprovalStatus;
                                

                                // Reuses the earlier approval and writes it onto the current level
                                // so later evaluations see it directly.
                                if (approvalStatus == ApprovalStatusType.Approved)
                                {
                                    // Update use row to being approved. also update any others involved in chain to be approved
                                    WorkItemApproval.MarkApproveOnCurrentLevelBecauseApprovedOnAnotherLevel(Session,
                                        status.UserID, existingCheck.ApprovalLevelID);

                                    Trace(Session, WorkflowTraceLevel.Verbose,
                                        "{0} Level {1}: Mark as Approved because same Approver {2} has already approved on level # {3}", TraceLinePrefix,
                                        WorkItemApproval.ApprovalLevel, 
                                        existingCheck.ToString(),
                                        existingCheck.ApprovalLevelID);
                                }
                            }
                            else
                            {

                                // A mandatory approver with no prior decision blocks the level;
                                // setting Finished ends the scan at once, leaving the item
                                // waiting.
                                if (status.MustApprove)
                                {
                                    // Doc can only move when this approval is made
                                    Trace(Session, WorkflowTraceLevel.Verbose, "{0} Level {1}: Unchanged", TraceLinePrefix,
                                        WorkItemApproval.ApprovalLevel);
                                    unchanged = true;
                                    nextState = State.Finished;
                                }
                            }
                        }

                        // Approvals count toward the minimum; once reached, the level becomes
                        // eligible, but the scan goes on so a later rejection can still reject.
                        if (approvalStatus == ApprovalStatusType.Approved)
                        {
                            if (++countApprove >= minimumApprove)
                            {
                                eligible = true;
                                Trace(Session, WorkflowTraceLevel.Verbose, "{0} Level {1}: Approvers {2} Min {3}",
                                    TraceLinePrefix, WorkItemApproval.ApprovalLevel, countApprove,
                                    minimumApprove);
                            }
                        }
                        else if (approvalStatus == ApprovalStatusType.Rejected)
                        {
                            // A rejection from a mandatory approver rejects at once; the
                            // short-circuit means it is not added to countReject.
                            if (status.MustApprove || ++countReject >= minimumReject)
                            {
                                Trace(Session, WorkflowTraceLevel.Verbose, "{0} Level {1}: Rejected",
                                    TraceLinePrefix,
                                    WorkItemApproval.ApprovalLevel);
                                nextState = State.TransitionToRejected;
                            }
                        }

                        // Any decided outcome (rejected or blocked) stops the scan; remaining
                        // approvers are not examined.
                        if (nextState != State.None)
                            break;
                    }

                    // No rejection and no block: move on if enough approvals were seen, otherwise
                    // keep waiting.
                    if (nextState == State.None)
                    {
                        if (eligible && !unchanged)
                        {
                            nextState = State.MoveToNextLevel;
                        }
                        else
                        {
                            Trace(Session, WorkflowTraceLevel.Verbose, "{0} Level {1}: Unchanged", TraceLinePrefix,
                                WorkItemApproval.ApprovalLevel);
                            nextState = State.Finished;
                        }
                    }

                    // if the current level is not unanimous, clear the approvals that are still pending
                    if (nextState != State.Finished && WorkItemApproval.ApprovalLevel.ApprovalType != ApprovalType.UnanimousApproval)
                    {
                        // Cleared without a second evaluation: this evaluation goes on to the
                        // next level itself.
                        WorkItemApproval.ReplaceAllUsersApprovalStatus(
                            Session, ApprovalQueue, ApprovalStatusType.NeedsApproval,
                            ApprovalStatusType.Cleared, false, _addItemToQueueOptions.AllowedSuspendedTaskTypes,
                            _addItemToQueueOptions.ScopedPropertyBag);
                    }
                }
            }

            return nextState;
        }

        /// <summary>
        /// Advances after a level completes. Auto-approval paths are checked again first, then the
        /// current path's rule is re-checked; a path that no longer applies restarts path
        /// selection, otherwise the record moves to the next level or the item is approved.
        /// </summary>
        private State HandleState_MoveToNextLevel()
        {
            State nextState = State.None;

            // An auto-approval match or failure here overrides the rest of the level progression.
            var autoApprovalState = EvaluateAutoApprovalPaths();
            if (autoApprovalState != null)
            {
                nextState = autoApprovalState.GetValueOrDefault();
            }
            else
            {
                bool requiredToEvaluate = false;
                IApprovalRule approvalRule;

                // With no path on the record, the short-circuit skips evaluation and
                // requiredToEvaluate stays false, so it is handled like a path whose rule no
                // longer matches; only a failed evaluation goes to error.
                if (WorkItemApproval.ApprovalPath == null ||
                    TryEvaluateApprovalPathRule(WorkItemApproval.ApprovalPath, out approvalRule, out requiredToEvaluate))
                {
                    // The path rule is now false (or there is no path): current approvers are
                    // removed and a path is chosen again from the start.
                    if (!requiredToEvaluate)
                    {
                        // Path rule invalidated
                        Trace(Session, WorkflowTraceLevel.Warning,
                            "{0} Approval Path {1} Rule {2} Seq {3} no longer triggered", TraceLinePrefix,
                            WorkItemApproval.ApprovalPath,
                            WorkItemApproval.ApprovalPath?.ApprovalRuleID, WorkItemApproval.ApprovalPath?.Sequence);

                        // remove the approval status's
                        if (WorkItemApproval.RemoveCurrentWorkItemApprovers(Session))
                        {
                            Trace(Session, WorkflowTraceLevel.Warning,
                                "{0} Approval Path {1} Level {2}: Removed all current approvers", TraceLinePrefix,
                                WorkItemApproval.ApprovalPath, WorkItemApproval.ApprovalLevel);
                        }

                        // Go to assignment path evaluation
                        nextState = State.EvaluateApprovalPaths;
                    }
                    else
                    {
                        // Set the startingApprovalLevel' sequence to be the one after this one
                        // NOTE if we retry Suspended Tasks for some level then this might be the setran again.
                        IApprovalPath currentApprovalPath = WorkItemApproval.ApprovalPath;
                        IApprovalLevel nextApprovalLevel = null;

                        // Example: levels with IDs 10, 20, 30 and current level 20 match at index
                        // 1, so the next level is 30; current level 30 matches only at the final
                        // index, so no next level is found.
                        int cntLevels = currentApprovalPath.OrderedApprovalLevels.Count;
                        int finalCheck = cntLevels - 1;
                        for (int i = 0; i < cntLevels; i++)
                        {
                            // NOTE we need to have cast the ID, because Levels are not guaranteed to have unique ID
                            if (currentApprovalPath.OrderedApprovalLevels[i].ID ==
                                WorkItemApproval.ApprovalLevelID && (i != finalCheck))
                            {
                                nextApprovalLevel = currentApprovalPath.OrderedApprovalLevels[i + 1];
                                break;
                            }
                        }

                        // A next level updates the stored record; a failed update throws and
                        // aborts processing.
                        if (nextApprovalLevel != null)
                        {
                            // Update the existing Work Item approval to the next level
                            WorkItemApproval.ApprovalLevel = nextApprovalLevel;
                            if (!WorkItemApproval.Persist(false))
                            {
                                var message = string.Format("{0} Could not update workitemapproval row for {1} Level",
                                    TraceLinePrefix, nextApprovalLevel);
                                Trace(Session, WorkflowTraceLevel.Normal, message);
                                throw new InvalidOperationException(message);
                            }

                            // The next level goes through pre-assignment work again; since the
                            // record exists, that handler continues to EvaluateLevelRule.
                            nextState = State.ExecutePreAssignmentTaskList;
                        }
                        else
                        {
                            // No more Approval levels, so go to the next queue
                            Trace(Session, WorkflowTraceLevel.Verbose, "{0} Level {1}: No more Approval Levels",
                                TraceLinePrefix, WorkItemApproval.ApprovalLevel);
                            // Past the last level the item is approved.
                            nextState = State.TransitionToApproved;
                        }
                    }
                }
                else
                {
                    nextState = State.TransitionToError;
                }
            }

            return nextState;
        }

        /// <summary>
        /// Decides whether the current level applies to the item: true assigns its approvers, false
        /// sends the item to the approved queue, and a rule that cannot be found or evaluated goes
        /// to error.
        /// </summary>
        private State HandleState_EvaluateLevelRule()
        {
            State nextState;

            IApprovalRule approvalLevelRule;
            bool levelRuleSuccess;
            if (TryEvaluateApprovalLevelRule(WorkItemApproval.ApprovalLevel, out approvalLevelRule,
                out levelRuleSuccess))
            {
                // Audit entry records the item being assigned to this level before approvers are
                // assigned.
                if (levelRuleSuccess)
                {
                    _approvalAuditLogService.CreateItemAssignedToApprovalLevelEntry(Session, WorkItem,
                        WorkItemApproval.ApprovalProcessID, WorkItemApproval.ApprovalPathID,
                        WorkItemApproval.ApprovalLevelID);
                    nextState = State.AssignApprovers;
                }
                else
                {
                    // A false level rule ends the process as approved; later levels are not
                    // evaluated.
                    nextState = State.TransitionToApproved;
                }
            }
            else
            {
                nextState = State.TransitionToError;
            }

            return nextState;
        }

        /// <summary>
        /// Marks the record Approved, stores it and writes the approval audit entry; the return
        /// value of Persist is not checked here, unlike in the level updates.
        /// </summary>
        private State HandleState_TransitionToApproved(out IQueue nextQueue)
        {
            nextQueue = ApprovedQueue;

            WorkItemApproval.ApprovalStatus = ApprovalStatusType.Approved;
            WorkItemApproval.Persist(false);
            Trace(Session, "{0} Transitioning to Approved Queue {1}", TraceLinePrefix, nextQueue);
            _approvalAuditLogService.CreateItemApprovedEntry(Session, WorkItem, WorkItemApproval.ApprovalProcessID,
                WorkItemApproval.ApprovalPathID, nextQueue.ID);

            return State.DoTransition;
        }

        /// <summary>
        /// Same outcome as Approved but flagged AutoApprovedByRule and sent to the auto-approved
        /// queue; its audit entry was already written when the auto path matched.
        /// </summary>
        private State HandleState_TransitionToAutoApproved(out IQueue nextQueue)
        {
            nextQueue = AutoApprovedQueue;

            WorkItemApproval.ApprovalStatus = ApprovalStatusType.Approved;
            WorkItemApproval.AddFlag(WorkItemApprovalFlags.AutoApprovedByRule);
            WorkItemApproval.Persist(false);
            Trace(Session, "{0} Transitioning to Auto-approved Queue {1}", TraceLinePrefix, nextQueue);

            return State.DoTransition;
        }

        /// <summary>
        /// Sets Rejected on the record and audits it with the rejected queue as target.
        /// </summary>
        private State HandleState_TransitionToRejected(out IQueue nextQueue)
        {
            nextQueue = RejectedQueue;

            WorkItemApproval.ApprovalStatus = ApprovalStatusType.Rejected;
            WorkItemApproval.Persist(false);
            Trace(Session, "{0} Transitioning to Rejected Queue {1}", TraceLinePrefix, nextQueue);
            _approvalAuditLogService.CreateItemRejectedEntry(Session, WorkItem, WorkItemApproval.ApprovalProcessID,
                WorkItemApproval.ApprovalPathID, nextQueue.ID);

            return State.DoTransition;
        }

        /// <summary>
        /// Does not touch WorkItemApproval, which can still be null here; the failing handler
        /// already wrote the audit entry describing the cause.
        /// </summary>
        private State HandleState_TransitionToError(out IQueue nextQueue)
        {
            nextQueue = ErrorQueue;
            Trace(Session, "{0} Transitioning to Error Queue {1}", TraceLinePrefix, nextQueue);

            return State.DoTransition;
        }

        /// <summary>
        /// Reached when no approval path matched; the audit entry records the item skipping the
        /// process.
        /// </summary>
        private State HandleState_TransitionToDefaultDestination(out IQueue nextQueue)
        {
            nextQueue = DefaultDestinationQueue;
            Trace(Session, "{0} Transitioning to Default Destination Queue {1}", TraceLinePrefix, nextQueue);
            _approvalAuditLogService.CreateItemSkippedApprovalProcessEntry(Session, WorkItem, ApprovalProcess.ID,
                nextQueue.ID);

            return State.DoTransition;
        }

        /// <summary>
        /// Adds the item to the chosen queue with this instance's settings; a suspended task from
        /// that queue's entry work is passed out and stops DoProcessing.
        /// </summary>
        private State HandleState_DoTransition(IQueue toQueue, out ISuspendedTask suspendedTask)
        {
            Guard.VerifyArgumentNotNull(toQueue, "toQueue");

            AddWorkItemResult addResult = toQueue.AddWorkItem(Session, WorkItem, AddItemToQueueSettings);
            suspendedTask = addResult.SuspendedTask;

            // Cleanup follows either way, so resuming after a suspension on arrival simply
            // finishes.
            return State.Cleanup;
        }

        /// <summary>
        /// Terminal step before Finished, reached after a transition and whenever the item has left
        /// the approval queue.
        /// </summary>
        private State HandleState_Cleanup()
        {
            // Do nothing because approval queue module cleaned up when it triggered the event.
            return State.Finished;
        }

        /// <summary>
        /// True only when the queue currently holding the item in the approval queue's lifecycle is
        /// this approval queue; a missing lifecycle counts as the item having left the workflow.
        /// </summary>
        private bool WorkItemIsInApprovalQueue()
        {
            bool result = false;
            // Looked up by the approval queue's LifeCycleID and the session's data source, on each
            // call.
            var lifecycle = _lifeCycleProvider.GetLifeCycle(Session.DataSourceName, ApprovalQueue.LifeCycleID);
            IQueue approvalQueue = null;
            if (lifecycle != null)
            {
                approvalQueue = lifecycle.GetQueueContainingWorkItem(Session.DataSourceName, WorkItem);
            }

            if (approvalQueue == null)
            {
                Trace(Session, WorkflowTraceLevel.Warning, "{0} Item removed from Workflow", TraceLinePrefix);
            }
            else if (approvalQueue.ID != ApprovalQueue.ID)
            {
                Trace(Session, WorkflowTraceLevel.Warning, "{0} Item in Queue {1}", TraceLinePrefix, approvalQueue);
            }
            else
            {
                // Compared by ID, so the item still counts as present when a different IQueue
                // instance represents the same queue.
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Returns true when the path's rule was found and evaluated without throwing; evalResult
        /// then holds the rule outcome, and it stays false on any failure.
        /// </summary>
        private bool TryEvaluateApprovalPathRule(IApprovalPath path, out IApprovalRule rule, out bool evalResult)
        {
            Guard.VerifyArgumentNotNull(path, "path");

            bool result = false;
            evalResult = false;

            // The unconfigured-condition catch must precede the general one; both write the same
            // path-failure audit entry and differ only in the trace text.
            if (ApprovalProcess.TryGetApprovalRule(path.ApprovalRuleID, out rule))
            {
                try
                {
                    evalResult = rule.Evaluate(Session, ApprovalQueueDetails, WorkItem);
                    result = true;
                }
                catch (ConditionUnconfiguredException ex)
                {
                    Trace(Session, WorkflowTraceLevel.Normal,
                        $"{TraceLinePrefix} Approval Path {path} Rule Id {rule.ID} Seq {path.Sequence} Condition {ex.Condition.ID} unconfigured {ex.Message}");
                    _approvalAuditLogService.CreateApprovalPathEvaluationFailedEntry(Session, WorkItem,
                        ApprovalProcess.ID, path.ID, rule.ID, ErrorQueue.ID);
                }
                catch (Exception ex)
                {
                    Trace(Session, WorkflowTraceLevel.Normal,
                        $"{TraceLinePrefix} Approval Path {path} Rule Id {rule.ID} Seq {path.Sequence} Condition failed to evaluate: {ex.Message}");
                    _approvalAuditLogService.CreateApprovalPathEvaluationFailedEntry(Session, WorkItem,
                        ApprovalProcess.ID, path.ID, rule.ID, ErrorQueue.ID);
                }
            }
            else
            {
                // A missing rule is traced but gets no audit entry, and callers still treat it as
                // a failed evaluation.
                Trace(Session, WorkflowTraceLevel.Normal,
                    $"{TraceLinePrefix} Approval Path {path} Rule Id {path.ApprovalRuleID} Seq {path.Sequence} not found");
            }

            return result;
        }

        /// <summary>
        /// Same contract as TryEvaluateApprovalPathRule for auto-approval paths; failures use the
        /// same path-evaluation audit entry with the auto path's ID.
        /// </summary>
        private bool TryEvaluateAutoApprovalPathRule(IAutoApprovalPath path, out IApprovalRule rule, out bool evalResult)
        {
            Guard.VerifyArgumentNotNull(path, "path");

            bool result = false;
            evalResult = false;

            if (ApprovalProcess.TryGetApprovalRule(path.ApprovalRuleID, out rule))
            {
                try
                {
                    evalResult = rule.Evaluate(Session, ApprovalQueueDetails, WorkItem);
                    result = true;
                }
                catch (ConditionUnconfiguredException ex)
                {
                    Trace(Session, WorkflowTraceLevel.Normal,
                        $"{TraceLinePrefix} Auto-Approval Path {path} Rule Id {rule.ID} Seq {path.Sequence} Condition {ex.Condition.ID} unconfigured {ex.Message}");
                    _approvalAuditLogService.CreateApprovalPathEvaluationFailedEntry(Session, WorkItem,
                        ApprovalProcess.ID, path.ID, rule.ID, ErrorQueue.ID);
                }
                catch (Exception ex)
                {
                    Trace(Session, WorkflowTraceLevel.Normal,
                        $"{TraceLinePrefix} Auto-Approval Path {path} Rule Id {rule.ID} Seq {path.Sequence} Condition failed to evaluate: {ex.Message}");
                    _approvalAuditLogService.CreateApprovalPathEvaluationFailedEntry(Session, WorkItem,
                        ApprovalProcess.ID, path.ID, rule.ID, ErrorQueue.ID);
                }
            }
            else
            {
                Trace(Session, WorkflowTraceLevel.Normal,
                    $"{TraceLinePrefix} Auto-Approval Path {path} Rule Id {path.ApprovalRuleID} Seq {path.Sequence} not found");
            }

            return result;
        }

        /// <summary>
        /// Same contract for a level's rule; failures write a level-evaluation audit entry naming
        /// the level and rule.
        /// </summary>
        private bool TryEvaluateApprovalLevelRule(IApprovalLevel level, out IApprovalRule rule, out bool evalResult)
        {
            Guard.VerifyArgumentNotNull(level, "level");

            bool result = false;
            evalResult = false;

            if (ApprovalProcess.TryGetApprovalRule(level.ApprovalRuleID, out rule))
            {
                try
                {
                    evalResult = rule.Evaluate(Session, ApprovalQueueDetails, WorkItem);
                    result = true;
                }
                catch (ConditionUnconfiguredException ex)
                {
                    Trace(Session, WorkflowTraceLevel.Normal,
                        "{0} Approval Level {1} Rule Id {2} Condition {3} unconfigured {4}",
                        TraceLinePrefix,
                        level, rule.ID, ex.Condition.ID, ex.Message);
                    _approvalAuditLogService.CreateApprovalLevelEvaluationFailedEntry(Session, WorkItem,
                        ApprovalProcess.ID, WorkItemApproval.ApprovalPathID, level.ID, rule.ID, ErrorQueue.ID);
                }
                catch (Exception ex)
                {
                    Trace(Session, WorkflowTraceLevel.Normal,
                        "{0} Approval Level {1} Rule Id {2} Condition failed to evaluate: {3}",
                        TraceLinePrefix,
                        level, rule.ID,
                        ex.Message);
                    _approvalAuditLogService.CreateApprovalLevelEvaluationFailedEntry(Session, WorkItem,
                        ApprovalProcess.ID, level.ApprovalPathID, level.ID, rule.ID, ErrorQueue.ID);
                }
            }
            else
            {
                Trace(Session, WorkflowTraceLevel.Normal, "{0} Approval Level {1} Rule Id {2} not found",
                    TraceLinePrefix,
                    level, level.ApprovalRuleID);
            }

            return result;
        }

        /// <summary>
        /// Null means no auto-approval path applied and normal handling should continue; otherwise
        /// the state is TransitionToAutoApproved for the first path whose rule is true or
        /// TransitionToError when a rule cannot be evaluated.
        /// </summary>
        private State? EvaluateAutoApprovalPaths()
        {
            State? resultState = null;
            foreach (var autoApprovalPath in ApprovalProcess.OrderedAutoApprovalPaths)
            {
                IApprovalRule approvalPathRule;
                bool ruleSuccess;
                // As with normal paths, the first evaluation failure stops the scan, so later auto
                // paths are not tried.
                if (!TryEvaluateAutoApprovalPathRule(autoApprovalPath, out approvalPathRule, out ruleSuccess))
                {
                    resultState = State.TransitionToError;
                    break;
                }

                if (ruleSuccess)
                {
                    Trace(Session, WorkflowTraceLevel.Verbose, "{0} Auto-approval Path {1} Rule {2} Seq {3} triggered",
                        TraceLinePrefix, autoApprovalPath, approvalPathRule, autoApprovalPath.Sequence);
                    _approvalAuditLogService.CreateItemAutoApprovedEntry(Session, WorkItem,
                        ApprovalProcess.ID, autoApprovalPath.ID, AutoApprovedQueue.ID);

                    // An existing record, such as on a later level, is kept and only its status is
                    // changed by TransitionToAutoApproved.
                    if (WorkItemApproval == null)
                    {
                        // A new record has no level (null), is stored at once, and gets the system
                        // auto-approver assigned so the outcome has an approver.
                        WorkItemApproval = ApprovalProcess.CreateWorkItemApproval(WorkItem, autoApprovalPath, null);
                        WorkItemApproval.Persist(true);
                        WorkItemApproval.AssignSystemAutoApprover(Session);
                    }

                    resultState = State.TransitionToAutoApproved;
                    break;
                }
            }

            return resultState;
        }

        #region Trace
        /// <summary>
        /// Writes at Verbose level; the other overload takes an explicit level.
        /// </summary>
        protected static void Trace(ISession session, string message, params object[] args)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(message);
            Guard.DoNotVerify(args);

            var trace = WorkflowTrace.GetWorkflowTrace(session);
            trace.Write(WorkflowTraceLevel.Verbose, 1, message, args);
        }

        protected static void Trace(ISession session, WorkflowTraceLevel level, string message, params object[] args)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(message);
            Guard.DoNotVerify(args);

            var trace = WorkflowTrace.GetWorkflowTrace(session);
            trace.Write(level, 1, message, args);
        }

        /// <summary>
        /// Built on each read from the work item, queue and process, so every trace line names the
        /// item and the process it is evaluated against.
        /// </summary>
        private string TraceLinePrefix
        {
            get
            {
                return
                    $"{WorkItem.WorkItemType} {WorkItem.ID}({WorkItem.ClassID}) Approval Queue {ApprovalQueue} Process {ApprovalProcess}:";
            }
        }
        #endregion
    }
}

/*
 * Checks out a document by taking its edit lock, on the current work item or on each item found
 * through a related-items configuration. Success or failure is reported through
 * args.LastExecutionStatus, and the method always returns ExecutionResult.None. InternalExecute
 * judges success from the lock status reported by TryLock. When the configuration asks for
 * check-in after task execution, it puts a document whose status was NotLocked on the args auto
 * check-in list, which the check-in task removes documents from.
 */
using Meldanix.Workflow;
using Meldanix.Workflow.Internal;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.CheckOutDocument;
using Meldanix.Workflow.WorkItemQuery.Results;

namespace Meldanix.Workflow.Core.Tasks.Actions.CheckOutDocument
{
    internal class Execution : ExecutionBase<TaskConfiguration, IWorkItem>
    {
        private readonly ITaskExecutionUtils _taskExecutionUtils;
        private readonly ISessionCache _sessionCache;
        public Execution(ITaskExecutionUtils taskExecutionUtils, ISessionCache sessionCache)
        {
            Guard.VerifyArgumentNotNull(taskExecutionUtils, "taskExecutionUtils");
            Guard.VerifyArgumentNotNull(sessionCache, "sessionCache");

            _taskExecutionUtils = taskExecutionUtils;
            _sessionCache = sessionCache;
        }

        public override ExecutionResult Execute(Meldanix.ISession session, IWorkItem item, IQueue queue, TaskConfiguration configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(item, "item");
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(configuration, "configuration");
            Guard.VerifyArgumentNotNull(args, "args");

            ExecutionResult exe = ExecutionResult.None;

            if (configuration.RelatedConfiguration == null)
            {
                // If the keywords are read-only, the check-out is skipped and LastExecutionStatus
                // is left untouched.
                if (!_taskExecutionUtils.Keywords.CheckIfKeywordsAreReadOnly(item, args))
                {
                    if (InternalExecute(session, item, configuration, args))
                    {
                        args.LastExecutionStatus = LastExecutionStatus.COMPLETED;
                    }
                    else
                    {
                        args.LastExecutionStatus = LastExecutionStatus.ERROR;
                    }
                }
            }
            else
            {
                // This preset means an empty search, or any failed item, leaves the status as
                // ERROR.
                args.LastExecutionStatus = LastExecutionStatus.ERROR;
                using (IRelatedWorkItemResults searchResults = _taskExecutionUtils.WorkItems.GetRelatedItems(session, item, true, args, configuration.RelatedConfiguration))
                {
                    // This flag starts true only when the search has items and is cleared by any
                    // failure, so COMPLETED requires every related item to be checked out. For
                    // example, with three items of which two succeed, the status stays ERROR; with
                    // no items, HasWorkItems is false and the status also stays ERROR.
                    bool atLeastOneCheckOut = searchResults.HasWorkItems;

                    while (searchResults.MoveNext())
                    {
                        // The loop does not stop at a failure, so the remaining related items are
                        // still checked out.
                        if (!InternalExecute(session, searchResults.Current, configuration, args))
                        {
                            atLeastOneCheckOut = false;
                        }
                    }

                    if (atLeastOneCheckOut)
                    {
                        args.LastExecutionStatus = LastExecutionStatus.COMPLETED;
                    }
                }
            }

            return exe;
        }

        private bool InternalExecute(ISession session, IWorkItem itemIn, TaskConfiguration configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(itemIn, "itemIn");
            Guard.VerifyArgumentNotNull(configuration, "configuration");
            Guard.VerifyArgumentNotNull(args, "args");

            bool checkedOut = false;
            Meldanix.IDocument doc = _taskExecutionUtils.WorkItems.GetWorkItemAs<Meldanix.IDocument>(itemIn);
            Meldanix.IDocumentLockStatus lockStatus;
            // The boolean result of TryLock is ignored; success is decided only from lockStatus
            // below.
            doc.TryLock(Meldanix.LockTypes.Edit, out lockStatus);
            // Both NotLocked and LockedCheckedIn count as a successful check-out.
            if (lockStatus.Status == Meldanix.DocumentLock.NotLocked || lockStatus.Status == Meldanix.DocumentLock.LockedCheckedIn)
            {
                checkedOut = true;
                // Only the NotLocked case is queued for automatic check-in; LockedCheckedIn
                // succeeds without being queued.
                if (configuration.CheckInAfterTaskExecution && lockStatus.Status == Meldanix.DocumentLock.NotLocked)
                {
                    args.AddDocumentToAutoCheckInList(doc);
                    args.WorkflowTrace.Write($"Marking document '{doc.Name}' to be checked in after Task execution.");
                }
            }
            else if (lockStatus.Status == Meldanix.DocumentLock.LockedCheckedOut && lockStatus.UserWithLock.ID == session.UserID)
            {
                // A lock already held by the same user ID as the session also counts as success,
                // so checking the document out again does not fail.
                checkedOut = true;
            }

            if (!checkedOut)
            {
                // Any other lock status, such as LockedCheckedOut by a different user, reaches
                // this point and makes the method return false.
                args.WorkflowTrace.Write($"Failed to check out document {doc.Name}. Probably it was checked out by another user.");
            }

            return checkedOut;
        }
    }
}

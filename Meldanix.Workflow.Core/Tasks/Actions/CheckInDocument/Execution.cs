/*
 * Checks in a document by releasing its edit lock, either on the current work item or on each item
 * found through a related-items configuration. The outcome is recorded in args.LastExecutionStatus
 * rather than in the returned result. A successful unlock also takes the document off the args
 * auto check-in list, which is the list the check-out task fills when it is configured to check in
 * after task execution.
 */
using Meldanix.Workflow;
using Meldanix.Workflow.Internal;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.CheckInDocument;
using Meldanix.Workflow.WorkItemQuery.Results;

namespace Meldanix.Workflow.Core.Tasks.Actions.CheckInDocument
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

            // This value is returned unchanged; callers read the outcome only from
            // args.LastExecutionStatus.
            ExecutionResult result = ExecutionResult.None;

            if (configuration.RelatedConfiguration == null)
            {
                // When the item's keywords are read-only, nothing is unlocked and
                // LastExecutionStatus is left as it was before this call.
                if (!_taskExecutionUtils.Keywords.CheckIfKeywordsAreReadOnly(item, args))
                {
                    InternalExecute(session, item, configuration, args);
                }
            }
            else
            {
                // This preset means a search that returns no related items ends as ERROR.
                args.LastExecutionStatus = LastExecutionStatus.ERROR;
                // The related search is run with false here, whereas the check-out task passes
                // true. The results are disposed when the block ends.
                using (IRelatedWorkItemResults searchResults = _taskExecutionUtils.WorkItems.GetRelatedItems(session, item, false, args, configuration.RelatedConfiguration))
                {
                    bool foundRelatedItems = false;
                    while (searchResults.MoveNext())
                    {
                        foundRelatedItems = true;
                        InternalExecute(session, searchResults.Current, configuration, args);
                    }

                    if (foundRelatedItems)
                    {
                        args.LastExecutionStatus = LastExecutionStatus.COMPLETED;
                    }
                }
            }

            return result;
        }

        private void InternalExecute(ISession session, IWorkItem itemIn, TaskConfiguration configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(itemIn, "itemIn");
            Guard.VerifyArgumentNotNull(configuration, "configuration");
            Guard.VerifyArgumentNotNull(args, "args");

            Meldanix.IDocument doc = _taskExecutionUtils.WorkItems.GetWorkItemAs<Meldanix.IDocument>(itemIn);
            // A false return from TryUnlock for the Edit lock is traced and marks the status
            // ERROR.
            if (doc.TryUnlock(Meldanix.LockTypes.Edit))
            {
                // Removing the document from the auto check-in list keeps it out of the automatic
                // check-in that the check-out task queued.
                args.RemoveDocumentFromAutoCheckInList(doc);
                args.LastExecutionStatus = LastExecutionStatus.COMPLETED;
            }
            else
            {
                args.WorkflowTrace.Write("Failed to check in document " + doc.Name + ". Probably it was not checked out by current session.");
                args.LastExecutionStatus = LastExecutionStatus.ERROR;
            }
        }
    }
}

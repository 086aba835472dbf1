/*
 * Rule that tests where a work item, or its related items, stands in the workflow. It checks
 * either for any of a configured set of queues, or for any queue at all, optionally not counting
 * the queue currently running the rule. Configured queue IDs are first resolved into queue
 * objects, which are needed only when AnywhereInWF is off. Three evaluation paths follow: a
 * related-item query whose filter depends on the mode, a count of the item's queues from the
 * provider, or a membership check through the workflow service against the resolved list. Related
 * results are disposed unless they are handed on inside the result.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Rules.ItemInWorkflow;
using Meldanix.Common.Core;
using System.Linq;
using Meldanix;
using Meldanix.Workflow.WorkItemQuery;
using Meldanix.Workflow.WorkItemQuery.Results;

namespace Meldanix.Workflow.Core.Tasks.Rules.ItemInWorkflow {   
    internal class Execution : ExecutionBase<TaskConfiguration, IWorkItem> {
        private readonly IQueueProvider _queueProvider;
        private readonly ITaskExecutionUtils _taskExecutionUtils;
        private readonly IWorkflowService _wfService;

        public Execution(IQueueProvider queueProvider, ITaskExecutionUtils taskExecutionUtils, IWorkflowService wfService) {
            Guard.VerifyArgumentNotNull(queueProvider, nameof(queueProvider));
            Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));            
            Guard.VerifyArgumentNotNull(wfService, nameof(wfService));
          
            _queueProvider = queueProvider;
            _taskExecutionUtils = taskExecutionUtils;
            _wfService = wfService;
        }

        public override ExecutionResult Execute(ISession session, IWorkItem item, IQueue queue, TaskConfiguration configuration, ITaskExecutionArgs args) {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));

            var result = ExecutionResult.False;
            // Stays null in AnywhereInWF mode. Only the branches taken when AnywhereInWF is off
            // read it.
            CoreObjectList<IQueue> queues = null;

            if (!configuration.AnywhereInWF) {
                // An empty QueueIDs list is a configuration error only in the specific-queue mode.
                if (!configuration.QueueIDs.Any()) {
                    throw new TaskTypeConfigurationException("No queues were configured");
                }
                queues = new CoreObjectList<IQueue>();
                foreach (long queueId in configuration.QueueIDs) {
                    IQueue testQueue = _queueProvider.GetQueue(session.DataSourceName, queueId);
                    // IDs that no longer resolve to a queue are skipped without error, so the list
                    // can end up shorter than the configuration.
                    if (testQueue != null) {
                        queues.Add(testQueue);
                    }
                }
            }

            if (configuration.RelatedConfiguration != null) {// Related documents          
                IRelatedWorkItemResults relatedItems = null;
                try {
                    // The current queue can be excluded only when one was supplied. With a null
                    // queue the rule falls through to the unfiltered All query.
                    if (configuration.AnywhereInWF && configuration.ExcludeCurrentQueue && queue != null) {
                        // AsEnumerable wraps the single current queue ID so it can serve as the
                        // exclusion list.
                        relatedItems = _taskExecutionUtils.WorkItems.GetRelatedItems(session, item, true, args, configuration.RelatedConfiguration,
                            Shared.RelatedFilterType.ExcludeQueueProvidedInFilters, queue.ID.AsEnumerable());
                    }
                    else if (configuration.AnywhereInWF) {
                        relatedItems = _taskExecutionUtils.WorkItems.GetRelatedItems(session, item, true, args, configuration.RelatedConfiguration,
                            Shared.RelatedFilterType.All, null);
                    }
                    else {
                        // Filters by the IDs of the queues that resolved, not by the raw
                        // configured IDs.
                        relatedItems = _taskExecutionUtils.WorkItems.GetRelatedItems(session, item, true, args, configuration.RelatedConfiguration,
                            Shared.RelatedFilterType.IncludeQueueProvidedInFilters, queues.Select(o => o.ID));
                    }
                    if (!relatedItems.HasWorkItems) {
                        result = ExecutionResult.False;
                    }
                    else if (configuration.UseRelatedDocuments) {
                        result = new ExecutionResult(relatedItems);
                    }
                    else {
                        result = ExecutionResult.True;
                    }
                }
                finally {
                    // Ownership of the set passes to the caller only with a RelatedItems result.
                    // Otherwise the set is released here, even after an exception.
                    if (relatedItems != null && result.Type != ExecutionResultType.RelatedItems) {
                        relatedItems.Dispose();
                    }
                }
            }
            else if (configuration.AnywhereInWF) {
                // The provider returns the queues that hold the item, and the branches below only
                // count them.
                ICoreObjectList<IQueue> testQueues = _queueProvider.GetQueuesForItem(session.DataSourceName, item, true);
                if (configuration.ExcludeCurrentQueue && queue != null) {
                    // True when the item is in at least two queues, since one of them must differ
                    // from the current queue, or when it is in exactly one queue that is not the
                    // current one. Example: queues {5} with current queue 5 give False, while {5,
                    // 7} or {7} give True.
                    result = testQueues.HasAtLeast(2) || (testQueues.HasItems() && testQueues.FirstOrDefault().ID != queue.ID) ? ExecutionResult.True : ExecutionResult.False;
                }
                else {
                    result = testQueues.HasItems() ? ExecutionResult.True : ExecutionResult.False;
                }
            }
            else {
                // Specific-queue mode without related items: the workflow service decides
                // membership against the resolved queue list.
                result = _wfService.IsItemInQueues(session.DataSourceName, item, queues) ? ExecutionResult.True : ExecutionResult.False;
            }

            return result;
        }
    }
}

/*
 * Rule that checks queue membership: it answers True when the work item sits in the configured
 * queue or, with related-item settings, when any related item does. A non-positive QueueID is
 * rejected before anything is queried. The related path asks the task utilities for related items
 * filtered to that one queue and may hand the set on inside the result. The direct path resolves
 * the queue through the provider and asks it whether it holds the item.
 */
using System;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Rules.ItemInQueue;
using Meldanix.Workflow.WorkItemQuery;
using Meldanix.Workflow.WorkItemQuery.Results;

namespace Meldanix.Workflow.Core.Tasks.Rules.ItemInQueue {   
    internal class Execution : ExecutionBase<TaskConfiguration, IWorkItem> {
        private readonly IQueueProvider _queueProvider;
        private readonly ITaskExecutionUtils _taskExecutionUtils;

        public Execution(IQueueProvider queueProvider, ITaskExecutionUtils taskExecutionUtils)
        {
            Guard.VerifyArgumentNotNull(queueProvider, nameof(queueProvider));
            Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));

            _queueProvider = queueProvider;
            _taskExecutionUtils = taskExecutionUtils;
        }       

        public override ExecutionResult Execute(ISession session, IWorkItem item, IQueue queue, TaskConfiguration configuration, ITaskExecutionArgs args) {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));

            // Default answer for the direct path when the queue cannot be found or does not
            // contain the item.
            var result = ExecutionResult.False;
            if (configuration.QueueID <= 0) {
                throw new TaskTypeConfigurationException("QueueID was not configured for rule");
            }            

            if (configuration.RelatedConfiguration != null) {// Related documents          
                IRelatedWorkItemResults relatedItems = null;
                try {
                    // Passing the queue ID with IncludeQueueProvidedInFilters limits the related
                    // items to those in that queue.
                    relatedItems = _taskExecutionUtils.WorkItems.GetRelatedItems(session, item, true, args, configuration.RelatedConfiguration,
                        Shared.RelatedFilterType.IncludeQueueProvidedInFilters, new long[] {configuration.QueueID});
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
                    // The set stays open only when it was handed on in the result. Otherwise it is
                    // disposed, even when an exception occurred after the query.
                    if (relatedItems != null && result.Type != ExecutionResultType.RelatedItems) {
                        relatedItems.Dispose();
                    }
                }
            }
            else {
                IQueue testQueue = _queueProvider.GetQueue(session.DataSourceName, configuration.QueueID);
                // Here the membership test takes the whole session, whereas the life cycle rule
                // passes only the data source name.
                if (testQueue != null && testQueue.ContainsWorkItem(session, item)) {
                    result = ExecutionResult.True;
                }
            }
            return result;
        }
    }
}

/*
 * Rule that decides whether a work item belongs to a configured life cycle or, when related-item
 * settings are present, whether any related item does. Execute first rejects a missing life cycle
 * ID. It then takes one of two paths: a filtered related-item query through the task utilities, or
 * a lookup of the life cycle through the provider followed by a membership test. The answer is
 * True, False, or a result that carries the related items themselves for later tasks.
 */
using System;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Rules.ItemInLifeCycle;
using Meldanix.Workflow.WorkItemQuery;
using Meldanix.Workflow.WorkItemQuery.Results;

namespace Meldanix.Workflow.Core.Tasks.Rules.ItemInLifeCycle {   
    internal class Execution : ExecutionBase<TaskConfiguration, IWorkItem> {
        private readonly ILifeCycleProvider _lifeCycleProvider;
        private readonly ITaskExecutionUtils _taskExecutionUtils;

        public Execution(ILifeCycleProvider lifeCycleProvider, ITaskExecutionUtils taskExecutionUtils)
        {
            Guard.VerifyArgumentNotNull(lifeCycleProvider, nameof(lifeCycleProvider));
            Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));

            _lifeCycleProvider = lifeCycleProvider;
            _taskExecutionUtils = taskExecutionUtils;
        }

        public override ExecutionResult Execute(ISession session, IWorkItem content, IQueue queue, TaskConfiguration configuration, ITaskExecutionArgs args) {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(content, nameof(content));
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));

            // Starts as False, so a path that sets nothing returns False. The finally block also
            // sees a non-related result if the query throws.
            var result = ExecutionResult.False;

            // Zero or negative IDs count as unconfigured. The check runs before any query, so a
            // bad configuration fails the same way on both paths.
            if (configuration.LifeCycleID <= 0) {
                throw new TaskTypeConfigurationException("LifeCycleID property was not configured for rule");
            }
            
            if (configuration.RelatedConfiguration != null) {// Related documents            
                IRelatedWorkItemResults relatedItems = null;
                try {
                    // The filter type together with the single-element ID array limits the related
                    // items to those in this life cycle.
                    relatedItems = _taskExecutionUtils.WorkItems.GetRelatedItems(session, content, true, args, configuration.RelatedConfiguration,
                        Shared.RelatedFilterType.IncludeLifeCycleProvidedInFilters, new long[] {configuration.LifeCycleID});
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
                    // When the result carries the related items, they stay open for the caller. In
                    // every other case, including an exception after the query returned, the set
                    // is disposed here.
                    if (relatedItems != null && result.Type != ExecutionResultType.RelatedItems) {
                        relatedItems.Dispose();
                    }
                }

            }
            else {
                // A life cycle that cannot be found comes back as null and yields False rather
                // than an exception.
                ILifeCycle testLifeCycle = _lifeCycleProvider.GetLifeCycle(session.DataSourceName, configuration.LifeCycleID);
                if ( testLifeCycle != null && testLifeCycle.ContainsWorkItem(session.DataSourceName, content)) {
                    result = ExecutionResult.True;
                }               
            }          
            return result;
        }
    }
}

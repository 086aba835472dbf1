/*
 * Adds a work item, or each work item related to it, to a queue of a lifecycle chosen by the task
 * configuration. Execute either handles the item directly or walks the related items that
 * ITaskExecutionUtils returns, passing each one to InternalExecute. InternalExecute resolves the
 * lifecycle and queue through GetLifeCycle and GetQueue, then adds the item to that queue. When an
 * add suspends, the related-items enumerator is stored on the suspended task so that Resume can
 * first finish the suspended work and then carry on from the next related item.
 */
using System;
using Meldanix.Logging;
using Meldanix.Workflow;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.SuspendedTasks;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.AddItemToOtherLifeCycle;
using Microsoft.Extensions.Logging;
using Meldanix.Workflow.Internal;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.WorkItemQuery.Results;

namespace Meldanix.Workflow.Core.Tasks.Actions.AddItemToOtherLifeCycle
{
    internal class Execution : ExecutionBase<TaskConfiguration, IWorkItem>
    {
        /// <summary>
        /// Resolves lifecycles, either by configured id or from the data source's list when the id
        /// comes from a property.
        /// </summary>
        private readonly ILifeCycleProvider _lifeCycleProvider;
        private readonly ITaskExecutionUtils _taskExecutionUtils;
        /// <summary>
        /// Reads the lifecycle and queue name/id values out of the item's property bag.
        /// </summary>
        private readonly IPropertyBagService _propertyBagService;
        /// <summary>
        /// Passed to SuspendedTaskContainer.Resume when a suspended add is continued.
        /// </summary>
        private readonly ILegacyWorkflow _legacyWorkflow;
        // Constructor
        public Execution(ILifeCycleProvider lifeCycleProvider, ITaskExecutionUtils taskExecutionUtils, IPropertyBagService propertyBagService, ILegacyWorkflow legacyWorkflow)
        {
            // The constructor rejects nulls, so every other member uses these fields without
            // checking them.
            Guard.VerifyArgumentNotNull(lifeCycleProvider, "lifeCycleProvider");
            Guard.VerifyArgumentNotNull(taskExecutionUtils, "taskExecutionUtils");
            Guard.VerifyArgumentNotNull(propertyBagService, "propertyBagService");
            Guard.VerifyArgumentNotNull(legacyWorkflow, "legacyWorkflow");

            this._lifeCycleProvider = lifeCycleProvider;
            this._taskExecutionUtils = taskExecutionUtils;
            this._propertyBagService = propertyBagService;
            this._legacyWorkflow = legacyWorkflow;
        }

        public override ExecutionResult Execute(ISession session, IWorkItem item, IQueue queue, TaskConfiguration configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(item, "item");
            // The queue argument is deliberately left unchecked and unused; the target queue
            // always comes from GetQueue.
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(configuration, "configuration");
            Guard.VerifyArgumentNotNull(args, "args");

            var executionResult = ExecutionResult.None;

            // The status starts as Failure and is raised to Success only when an item is actually
            // added or the related search found items. A direct item that is already in the
            // lifecycle leaves it at Failure.
            args.LastExecutionStatus = LastExecutionStatus.Failure;

            if (configuration.RelatedConfiguration == null)
            {
                executionResult = InternalExecute(session, item, configuration: configuration, args: args);
            }
            else
            {
                IRelatedWorkItemResults relatedResults = null;
                try
                {
                    // The true argument and the related configuration are passed through
                    // unchanged; the enumerator returned here is owned by this method unless it is
                    // handed to a suspended task.
                    relatedResults = _taskExecutionUtils.WorkItems.GetRelatedItems(
                        session, item, true, args, configuration.RelatedConfiguration);

                    while (relatedResults.MoveNext())
                    {
                        // executionResult keeps only the outcome of the latest related item. If
                        // every item is added without suspending, the method returns None.
                        executionResult = InternalExecute(session, relatedResults.Current, configuration: configuration, args: args);
                        if (executionResult.Type == ExecutionResultType.Suspended)
                        {
                            ((SuspendedTaskContainer)executionResult.SuspendedTask).RelatedItems = relatedResults;
                            // Stopping here leaves the enumerator positioned on the suspended
                            // item, so Resume continues with the item after it instead of starting
                            // over.
                            break;
                        }
                    }

                    // Success depends on whether any related items existed, not on whether each
                    // one was added. Items that were already in the lifecycle still count.
                    if (relatedResults.HasWorkItems)
                    {
                        args.LastExecutionStatus = LastExecutionStatus.Success;
                    }
                }
                finally
                {
                    // The enumerator is disposed only when it was not handed to a suspended task.
                    // This also covers an exception thrown part way through, because the result is
                    // then not Suspended.
                    if (executionResult.Type != ExecutionResultType.Suspended && relatedResults != null)
                    {
                        relatedResults.Dispose();
                    }
                }
            }
            return executionResult;
        }

        /// <summary>
        /// Resume first lets the suspended add run to completion. For related configurations, it
        /// then resumes the loop over the remaining related items stored on the container.
        /// </summary>
        public override ExecutionResult Resume(ISession session, IWorkItem item, IQueue queue, TaskConfiguration configuration, ITaskExecutionArgs args, ISuspendedTask resumedTaskIn)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(item, "item");
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(configuration, "configuration");
            Guard.VerifyArgumentNotNull(args, "args");
            Guard.VerifyArgumentNotNull(resumedTaskIn, "resumedTaskIn");

            var result = ExecutionResult.None;

            var resumedTask = (SuspendedTaskContainer)resumedTaskIn;
            // If the resumed task suspends again, the same enumerator is moved onto the new
            // container. It must not be disposed, because the rest of the loop still needs it.
            result = InternalResume(session, item, resumedTask, args);
            if (result.Type == ExecutionResultType.Suspended)
            {
                ((SuspendedTaskContainer)result.SuspendedTask).RelatedItems = resumedTask.RelatedItems;
                return result;
            }

            // Without a related configuration there is nothing left to iterate, so the result of
            // the resumed task is returned as is.
            if (configuration.RelatedConfiguration != null)
            {
                IRelatedWorkItemResults relatedWorkItemResults = null;
                try
                {
                    // This reuses the enumerator stored by Execute or an earlier Resume. MoveNext
                    // continues from where the previous run stopped.
                    relatedWorkItemResults = resumedTask.RelatedItems;
                    while (relatedWorkItemResults.MoveNext())
                    {
                        result = InternalExecute(session, relatedWorkItemResults.Current, configuration: configuration, args: args);
                        if (result.Type == ExecutionResultType.Suspended)
                        {
                            ((SuspendedTaskContainer)result.SuspendedTask).RelatedItems = relatedWorkItemResults;
                            break;
                        }
                    }
                }
                finally
                {
                    // Disposal follows the same ownership rule as in Execute: the enumerator is
                    // kept alive only while a suspended task still refers to it.
                    if (result.Type != ExecutionResultType.Suspended && relatedWorkItemResults != null)
                    {
                        relatedWorkItemResults.Dispose();
                    }
                }
            }
            return result;
        }


        private ExecutionResult InternalExecute(ISession session, IWorkItem content, TaskConfiguration configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(content, "content");
            Guard.VerifyArgumentNotNull(configuration, "configuration");
            Guard.VerifyArgumentNotNull(args, "args");

            ExecutionResult executionResult = ExecutionResult.None;
            // The property bag is built for the item actually being processed, so in the related
            // case each related item supplies its own lifecycle and queue property values.
            IPropertyBag propertyBag = _taskExecutionUtils.PropertyBags.GetPropertyBag(session, configuration.PropertyBagType, content, args);

            ILifeCycle lifeCycle = GetLifeCycle(session, args, propertyBag, configuration);
            // An item already in the target lifecycle is only traced. No add happens, and
            // LastExecutionStatus is not changed here.
            if (lifeCycle.ContainsWorkItem(session.DataSourceName, content))
            {
                args.WorkflowTrace.Write(WorkflowTraceLevel.Verbose, string.Format("Work Item {0} is already in Lifecycle {1}", content.IdentificationStringShort, lifeCycle));
            }
            else
            {
                // Because && binds tighter than ||, this reads as two separate cases. A non-unity
                // lifecycle accepts only Document items. A unity lifecycle accepts only items
                // whose type equals the lifecycle's WorkItemType. For example, a Document added to
                // a unity lifecycle of another type is rejected.
                if (lifeCycle.IsUnityLifeCycle == false && content.WorkItemType != WorkItemType.Document ||
                    lifeCycle.IsUnityLifeCycle == true && content.WorkItemType != lifeCycle.WorkItemType)
                {
                    throw new TaskTypeConfigurationException(string.Format("Work Item {0} has Invalid Content Type for Lifecycle {1} (Expected '{2}' Actual '{3}')",
                                               content.IdentificationStringShort, lifeCycle, lifeCycle.WorkItemType, content.WorkItemType));
                }
                IQueue queue = GetQueue(session, lifeCycle, args, propertyBag, configuration);

                // The add uses the caller's allowed suspended task types and scoped property bag,
                // so the queue may start work that suspends.
                AddWorkItemResult result = queue.AddWorkItem(
                   session, content,
                   new AddWorkItemSettings
                   {
                       AllowedSuspendedTaskTypes = args.AllowedSuspendedTaskTypes,
                       ScopedPropertyBag = args.ScopedPropertyBag
                   });

                // A suspended task from the queue is wrapped so that Execute and Resume can attach
                // the related-items enumerator to it.
                if (result.SuspendedTask != null)
                {
                    executionResult = new ExecutionResult(new SuspendedTaskContainer(result.SuspendedTask));
                }

                args.LastExecutionStatus = LastExecutionStatus.Success;
            }
            return executionResult;
        }

        private ExecutionResult InternalResume(ISession session, IWorkItem content, SuspendedTaskContainer resumeTask, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(content, "content");
            Guard.VerifyArgumentNotNull(resumeTask, "resumeTask");
            Guard.VerifyArgumentNotNull(args, "args");

            var executionResult = ExecutionResult.None;
            // A null return means the resumed work finished; anything else is wrapped as a new
            // suspension.
            ISuspendedTask suspendedTask = resumeTask.Resume(_legacyWorkflow);
            if (suspendedTask != null)
            {
                executionResult = new ExecutionResult(new SuspendedTaskContainer(suspendedTask));
            }
            return executionResult;
        }

        /// <summary>
        /// Gets the life cycle.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="args">The task execution arguments.</param>
        /// <param name="propertyBag">The property bag.</param>
        /// <param name="configuration">The configuration.</param>
        /// <returns>The life cycle.</returns>
        /// <exception cref="TaskTypeConfigurationException">Thrown when the life cycle is not found.</exception>
        public ILifeCycle GetLifeCycle(ISession session, ITaskExecutionArgs args, IPropertyBag propertyBag, TaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(args, nameof(args));
            Guard.VerifyArgumentNotNull(propertyBag, nameof(propertyBag));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            ILifeCycle lifeCycle = null;
            // A non-blank property name takes precedence over the configured LifeCycleID.
            if (!string.IsNullOrWhiteSpace(configuration.LifeCyclePropertyName))
            {
                if(_propertyBagService.TryGetProperty(propertyBag, args.WorkflowTrace, configuration.LifeCyclePropertyName, out string lifeCyclePropertyValue))
                {
                    var lifeCycles = _lifeCycleProvider.GetLifeCycles(session.DataSourceName);

                    // The property value is first matched as a lifecycle name.
                    lifeCycle = lifeCycles.Find(lifeCyclePropertyValue);
                    if (lifeCycle == null)
                    {
                        long longVersionId = 0;
                        // If the name match fails, the value is tried as a numeric id. For
                        // example, "42" with no lifecycle named "42" is looked up as id 42.
                        if (long.TryParse(lifeCyclePropertyValue, out longVersionId))
                        {
                            lifeCycle = lifeCycles.Find(longVersionId);
                        }
                    }

                    if (lifeCycle == null)
                    {
                        // A missing property or an unmatched value is logged to both the error
                        // viewer and the workflow trace. The method then falls through to the
                        // common exception below.
                        string message = "Property Name '" + configuration.LifeCyclePropertyName + "' Value '" + lifeCyclePropertyValue + "' is not a valid Lifecycle Name/Id";
                        ErrorViewerWriter.Write(0, message, LogLevel.Error);
                        args.WorkflowTrace.Write(WorkflowTraceLevel.Error, message);
                    }
                }
                else
                {
                    string message = "Lifecycle Name/Id Property Name '" + configuration.LifeCyclePropertyName + "' not found.";
                    ErrorViewerWriter.Write(0, message, LogLevel.Error);
                    args.WorkflowTrace.Write(WorkflowTraceLevel.Error, message);
                }
            }
            else
            {
                // The configured id is used directly when no property name is set.
                lifeCycle = _lifeCycleProvider.GetLifeCycle(session.DataSourceName, configuration.LifeCycleID);
            }
            if (lifeCycle == null)
            {
                // Every path that ends without a lifecycle, including a lookup by LifeCycleID that
                // finds nothing, ends in this exception.
                throw new TaskTypeConfigurationException("Invalid Lifecycle configured");
            }
            return lifeCycle;
        }

        /// <summary>
        /// Gets the queue.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="lifeCycle">The life cycle.</param>
        /// <param name="args">The task execution arguments.</param>
        /// <param name="propertyBag">The property bag.</param>
        /// <param name="configuration">The configuration.</param>
        /// <returns>The queue.</returns>
        /// <exception cref="TaskTypeConfigurationException">Thrown when the queue is invalid.</exception>
        public IQueue GetQueue(ISession session, ILifeCycle lifeCycle, ITaskExecutionArgs args, IPropertyBag propertyBag, TaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(lifeCycle, nameof(lifeCycle));
            Guard.VerifyArgumentNotNull(args, nameof(args));
            Guard.VerifyArgumentNotNull(propertyBag, nameof(propertyBag));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            IQueue queue = null;
            // The queue list is read up front, even on the branches that use InitialQueue and
            // never look at it.
            var queues = lifeCycle.GetQueues();
            if (configuration.GetQueueFromProperty)
            {
                // A blank queue property name means the lifecycle's initial queue is used.
                // UseInitialQueue is not consulted in that case.
                if (string.IsNullOrWhiteSpace(configuration.QueuePropertyName))
                {
                    queue = lifeCycle.InitialQueue;
                }
                else if(propertyBag.ContainsKey(configuration.QueuePropertyName))
                {
                    string queuePropertyValue = _propertyBagService.GetProperty<string>(propertyBag, args.WorkflowTrace, configuration.QueuePropertyName);
                    // As with lifecycles, the value is matched as a queue name first and then
                    // parsed as a numeric id. For example, "7" with no queue named "7" becomes
                    // Find(7).
                    queue = queues.Find(queuePropertyValue);
                    if (queue == null)
                    {
                        long longVersionId = 0;
                        if (long.TryParse(queuePropertyValue, out longVersionId))
                        {
                            queue = queues.Find(longVersionId);
                        }
                    }

                    if (queue == null)
                    {
                        string message = "Property Name '" + configuration.QueuePropertyName + "' Value '" + queuePropertyValue + "' is not a valid Queue Name/Id";
                        ErrorViewerWriter.Write(0, message, LogLevel.Error);
                        args.WorkflowTrace.Write(WorkflowTraceLevel.Error, message);
                    }
                }
                else if(configuration.UseInitialQueue)
                {
                    queue = lifeCycle.InitialQueue;
                }
                else
                {
                    string message = "Queue Name/Id Property Name '" + configuration.QueuePropertyName + "' not found.";
                    ErrorViewerWriter.Write(0, message, LogLevel.Error);
                    args.WorkflowTrace.Write(WorkflowTraceLevel.Error, message);
                }
            }
            else
            {
                // Outside the property mode, the configured QueueID is looked up among the
                // lifecycle's queues.
                queue = queues.Find(configuration.QueueID);
            }

            if (queue == null)
            {
                // All failed lookups end here after any logging, so the add in InternalExecute
                // never receives a null queue.
                throw new TaskTypeConfigurationException("Invalid Queue configured");
            }
            return queue;
        }
    }
}

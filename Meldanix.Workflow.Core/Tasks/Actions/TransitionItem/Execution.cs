/*
 * Moves a work item, or each item related to it, from a source queue to a destination queue in the
 * same life cycle, and handles transitions that suspend part way through. Execute picks either the
 * item itself or the related-item results from RelatedConfiguration and calls InternalExecute for
 * each item. InternalExecute resolves the queues through GetDestinationQueue, GetSourceQueue and
 * GetQueue, checks that they fit together, and calls TransitionWorkItem. When a transition
 * suspends, the related-item enumerator is stored on the returned SuspendedTaskContainer and left
 * undisposed. Resume can then finish the suspended transition through InternalResume and continue
 * with the remaining related items. DetermineReturnCode turns the transition flags into the
 * ExecutionResult returned to the engine.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Core.TaskExecution;
using Meldanix.Workflow.Tasks.Actions.TransitionItem;
using Meldanix.Core;
using Meldanix.Logging;
using TaskExecutionResult = Meldanix.Workflow.TaskExecution.TaskExecutionResult;
using Meldanix.Localization;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Logging.Legacy;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Core.TaskExecution.SuspendedTasks;
using Meldanix.Workflow.WorkItemQuery.Results;
using Meldanix.Workflow.SuspendedTasks;
using SuspendedTaskContainer = Meldanix.Workflow.SuspendedTasks.SuspendedTaskContainer;
using ExecutionResult = Meldanix.Workflow.Tasks.ExecutionResult;

namespace Meldanix.Workflow.Core.Tasks.Actions.TransitionItem
{
    internal class Execution :
        ExecutionBase<TaskConfiguration, IWorkItem>
    {
        private readonly ILifeCycleProvider _lifeCycleProvider;
        private readonly ITaskExecutionUtils _taskExecutionUtils;
        private readonly IPropertyBagService _propertyBagService;
        private readonly IQueueProvider _queueProvider;

        public Execution(
            ILifeCycleProvider lifeCycleProvider,
            ITaskExecutionUtils taskExecutionUtils,
            IPropertyBagService propertyBagService,
            IQueueProvider queueProvider)
        {
            Guard.VerifyArgumentNotNull(lifeCycleProvider, "lifeCycleProvider");
            Guard.VerifyArgumentNotNull(taskExecutionUtils, "taskExecutionUtils");
            Guard.VerifyArgumentNotNull(propertyBagService, "propertyBagService");
            Guard.VerifyArgumentNotNull(queueProvider, "queueProvider");

            _lifeCycleProvider = lifeCycleProvider;
            _taskExecutionUtils = taskExecutionUtils;
            _propertyBagService = propertyBagService;
            _queueProvider = queueProvider;
        }

        /// <summary>
        /// With related items, the returned result is the one from the last item processed, or the
        /// suspended result that stopped the loop.
        /// </summary>
        public override ExecutionResult Execute( ISession session, IWorkItem item, IQueue queue, TaskConfiguration configuration, ITaskExecutionArgs args )
        {
            Guard.VerifyArgumentNotNull( session, "session" );
            Guard.VerifyArgumentNotNull( item, "item" );
            Guard.DoNotVerify( queue );
            Guard.VerifyArgumentNotNull( configuration, "configuration" );
            Guard.VerifyArgumentNotNull( args, "args" );
            ExecutionResult result = ExecutionResult.None;

            // The status starts as Failed. It is raised to Success by a completed transition in
            // InternalExecute, or, for related items, whenever the results report any work items.
            args.LastExecutionStatus = LastExecutionStatus.Failed;
            // Scope is the life cycle of the queue the task runs in, or 0 without a queue.
            // DetermineReturnCode compares it with the destination's life cycle.
            long scope = queue == null ? 0 : queue.LifeCycleID;

            if ( configuration.RelatedConfiguration == null )
            {
                // Execute without a related item
                result = InternalExecute( session, item, args, scope, configuration );
            }
            else
            {
                // Execute on related items
                IRelatedWorkItemResults relatedItems = null;
                // The finally block disposes the results unless the last result suspended. In that
                // case ownership passes to the suspended task, and Resume disposes it later.
                try
                {
                    relatedItems = _taskExecutionUtils.WorkItems
                        .GetRelatedItems(session, item, true, args, configuration.RelatedConfiguration);

                    // Iteration stops at the first suspended transition, leaving the enumerator
                    // positioned after that item.
                    while ( relatedItems.MoveNext() )
                    {
                        result = InternalExecute( session, relatedItems.Current, args, scope, configuration );

                        // Attaching the live enumerator to the container lets Resume carry on with
                        // the items after the one that suspended.
                        if ( result.Type == ExecutionResultType.SuspendTask )
                        {
                            ((SuspendedTaskContainer)result.SuspendedTask).RelatedItems = relatedItems;
                            break;
                        }
                    }
                    
                    // Success is set whenever related items exist, even if individual items were
                    // only traced and skipped inside InternalExecute. With no related items the
                    // status stays Failed.
                    if (relatedItems.HasWorkItems)
                    {
                        args.LastExecutionStatus = LastExecutionStatus.Success;
                    }
                }

                finally
                {
                   // When task is suspended we release the resource only after suspended task is resumed
                    if ( result.Type != ExecutionResultType.SuspendTask
                        && relatedItems != null )
                    {
                       // should reset related item if not suspended task
                       relatedItems.Dispose();
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Finishes a suspended transition, then processes the related items still left in the
        /// enumerator stored by Execute or by an earlier Resume. resumeTask must be a
        /// SuspendedTaskContainer, or the casts throw.
        /// </summary>
        public override ExecutionResult Resume( ISession session, IWorkItem item, IQueue queue, TaskConfiguration configuration, ITaskExecutionArgs args, ISuspendedTask resumeTask )
        {
            Guard.VerifyArgumentNotNull( session, "session" );
            Guard.VerifyArgumentNotNull( item, "item" );
            Guard.DoNotVerify( queue );
            Guard.VerifyArgumentNotNull( configuration, "configuration" );
            Guard.VerifyArgumentNotNull( args, "args" );
            Guard.VerifyArgumentNotNull( resumeTask, "resumeTask" );
            ExecutionResult result = ExecutionResult.None;

            // Resume on initial item
            result = InternalResume( session, item, resumeTask, args, configuration );

            // Check result for another suspended task
            if ( result.Type == ExecutionResultType.SuspendTask )
            {
                // If the resumed transition suspends again, the new container inherits the same
                // unprocessed enumerator, so a later Resume still sees the remaining items.
                SuspendedTaskContainer suspendedTaskContainer = (SuspendedTaskContainer)resumeTask;
                ((SuspendedTaskContainer)result.SuspendedTask).RelatedItems = suspendedTaskContainer.RelatedItems;

                return result;
            }

            // Without a related configuration, the resumed item was the only item, so its result
            // is final.
            if ( configuration.RelatedConfiguration == null )
            {
                // Do nothing
                return result;
            }

            // Resume operations on related items
            IEnumerator<IWorkItem> unprocessedRelatedItems = null;
            try
            {
                // This is the enumerator saved at suspension, already past the suspended item, so
                // MoveNext continues from the next one. The cast back to IRelatedWorkItemResults
                // relies on Execute having stored that type.
                unprocessedRelatedItems = ((SuspendedTaskContainer)resumeTask).RelatedItems;
                // InternalExecute only ever sets Success, never Failed, so once set here the
                // status stays Success whatever the per-item outcomes are.
                args.LastExecutionStatus = LastExecutionStatus.Success;
                
                while ( unprocessedRelatedItems.MoveNext() )
                {
                    result = InternalExecute( session, unprocessedRelatedItems.Current, args, queue == null ? 0 : queue.LifeCycleID, configuration );

                    if ( result.Type == ExecutionResultType.SuspendTask )
                    {
                        ((SuspendedTaskContainer)result.SuspendedTask).RelatedItems = (IRelatedWorkItemResults)unprocessedRelatedItems;
                        break;
                    }
                }
            }
            finally
            {
                // When task is suspended we release the resource only after suspended task is resumed
                if ( result.Type != ExecutionResultType.SuspendTask
                    && unprocessedRelatedItems != null )
                {
                    // The enumerator is disposed only when the loop ended without suspending;
                    // otherwise the new suspended container keeps it.
                    unprocessedRelatedItems.Dispose();
                }
            }

            return result;
        }

        /// <summary>
        /// The destination is resolved first because its life cycle is used to find the item's
        /// current queue. Unresolved queues and parent items throw. An item outside that life
        /// cycle, not in the source queue, in a different life cycle from the destination, or whose
        /// source equals its destination is only traced and returns None.
        /// </summary>
        private ExecutionResult InternalExecute( ISession session, IWorkItem item, ITaskExecutionArgs args, long scope, TaskConfiguration configuration )
        {
            Guard.VerifyArgumentNotNull( session, "session" );
            Guard.VerifyArgumentNotNull( item, "item" );
            Guard.VerifyArgumentNotNull( args, "args" );
            Guard.VerifyArgumentGreaterThanEqualZero( scope, "scope" );
            Guard.VerifyArgumentNotNull( configuration, "configuration" );

            ExecutionResult result = ExecutionResult.None;

            IQueue destinationQueue = GetDestinationQueue( session, args, item, configuration );
            if ( destinationQueue == null )
            {
                throw new TaskTypeConfigurationException(
                    "Work item " + item.IdentificationStringShort + " was not transitioned: Invalid destination queue" );
            }

            // The current queue is looked up in the destination's life cycle, so an item held only
            // in another life cycle gets null and is traced instead of moved.
            IQueue currentQueue = destinationQueue.LifeCycle.GetQueueContainingWorkItem( session.DataSourceName, item );
            if ( currentQueue == null )
            {
                string msg = string.Format( "Work item {0} was not transitioned: Work item is not in life cycle {1}",
                                            item.IdentificationStringShort, destinationQueue.LifeCycle );
                args.WorkflowTrace.Write( WorkflowTraceLevel.Error, msg );
                return result;
            }

            // When no source is configured, GetSourceQueue returns currentQueue itself, so the
            // "not in source queue" check below always passes.
            IQueue sourceQueue = GetSourceQueue( session, args, item, currentQueue, configuration );
            if ( sourceQueue == null )
            {
                throw new TaskTypeConfigurationException(
                    "Work item " + item.IdentificationStringShort + " was not transitioned: Invalid source queue" );
            }

            // If the configured source queue is a relationship then remove user assignments
            bool removeUserAssignments = false;
            // The RemoveUserAssignments setting only takes effect when the source queue is load
            // balanced by relationship; for any other type it is forced to false.
            if ( sourceQueue.LoadBalanceType == Meldanix.Workflow.LoadBalancer.LoadBalanceType.Relationship )
            {
                removeUserAssignments = configuration.RemoveUserAssignments;
            }

            // verify that the item is in the source queue
            if ( sourceQueue.ID != currentQueue.ID )
            {
                args.WorkflowTrace.Write(
                    WorkflowTraceLevel.Error,
                    string.Format( "Work item {0} was not transitioned: Work item not in source queue {1}",
                                    item.IdentificationStringShort, sourceQueue ) );
                return result;
            }

            // verify that the queues are in the same life cycle
            if ( sourceQueue.LifeCycleID != destinationQueue.LifeCycleID )
            {
                args.WorkflowTrace.Write(
                    WorkflowTraceLevel.Warn,
                    string.Format( "Work item {0} was not transitioned: Source queue {1} is in life cycle {2}; ",
                                    item.IdentificationStringShort, sourceQueue, sourceQueue.LifeCycle ) +
                    string.Format( "Destination queue {0} is in life cycle {1}", destinationQueue, destinationQueue.LifeCycle ) );
                return result;
            }

            // verify the destination and source queues are different
            if ( sourceQueue.ID == destinationQueue.ID )
            {
                args.WorkflowTrace.Write(
                    WorkflowTraceLevel.Error,
                    string.Format( "Work item {0} was not transitioned: Source queue same as destination queue {1}",
                                    item.IdentificationStringShort, sourceQueue ) );
                return result;
            }

            // verify that the work item isn't linked parent item
            IWorkItemInQueue sourceQueueWorkItem = sourceQueue.GetWorkItem( session, item );
            // Linked parent items are refused with an exception rather than a trace, which aborts
            // the whole task, including any remaining related items.
            if ( sourceQueueWorkItem != null && sourceQueueWorkItem.IsParentItem ) {
                throw new InvalidOperationException( Strings.GetString("STR_RC_PARENT_ITEM_NOT_TRANSITIONED1", item.NameLocalized ) );
            }

            // Transition item
            TaskExecutionResult transitionResult = sourceQueue.TransitionWorkItem( session, destinationQueue, item,
                                           args.AllowedSuspendedTaskTypes, args.ScopedPropertyBag, removeUserAssignments,
                                           out bool itemTransitioned, out bool itemDeleted );

            // A suspended transition is wrapped in a SuspendedTaskContainer so Execute and Resume
            // can attach the related-item enumerator. The status is not raised here and stays as
            // it was.
            if ( transitionResult.SuspendedTask != null )
            {
                // Return suspended task
                result = new ExecutionResult( new SuspendedTaskContainer( transitionResult.SuspendedTask ) );
            }
            else
            {
                // Return return code
                result = DetermineReturnCode( session, itemTransitioned, itemDeleted,
                    relatedItemTransitioned: configuration.RelatedConfiguration != null,
                    actionLifeCycleID: scope, destinationLifeCycleID: destinationQueue.LifeCycleID );

                // Success is recorded only for transitions that finished without suspending.
                args.LastExecutionStatus = LastExecutionStatus.Success;
            }

            return result;
        }

        #region Private Methods

        /// <summary>
        /// The transitioned and deleted flags are read from the suspended transition itself,
        /// because the resumed call only returns a further suspended task or null.
        /// </summary>
        private ExecutionResult InternalResume( ISession session, IWorkItem item, ISuspendedTask resumedTask, ITaskExecutionArgs args, TaskConfiguration configuration )
        {
            Guard.VerifyArgumentNotNull( session, "session" );
            Guard.VerifyArgumentNotNull( item, "item" );
            Guard.VerifyArgumentNotNull( resumedTask, "resumedTask" );
            Guard.VerifyArgumentNotNull( args, "args" );
            Guard.VerifyArgumentNotNull( configuration, "configuration" );
            ExecutionResult result = ExecutionResult.None;

            bool transferablItemTransitioned = false;
            bool transferableItemDeleted = false;

            // The container must hold an object that is both an ISuspendedTransition and a
            // SuspendedTask, or these casts throw InvalidCastException.
            ISuspendedTransition containedTransition = (ISuspendedTransition)((SuspendedTaskContainer)resumedTask).SuspendedTask;
            transferablItemTransitioned = containedTransition.ItemTransitioned;
            transferableItemDeleted = containedTransition.ItemDeleted;

            // Resume suspended task
            ISuspendedTask containedTask = ((SuspendedTask)containedTransition).Resume();

            // A non-null task means the resumed transition suspended again and must be resumed
            // once more.
            if ( containedTask != null )
            {
                // Another suspended task
                result = new ExecutionResult( new SuspendedTaskContainer( containedTask ) );
            }
            else
            {
                // Return return code if did not suspend
                result = DetermineReturnCode( session, transferablItemTransitioned, transferableItemDeleted,
                    relatedItemTransitioned: configuration.RelatedConfiguration != null,
                    actionLifeCycleID: 0, destinationLifeCycleID: 0 );
                // Both life cycle IDs are passed as 0, so the life cycle comparison in
                // DetermineReturnCode always matches. Without a related configuration, a resumed
                // item that moved therefore yields DocumentTransitioned.
                args.LastExecutionStatus = LastExecutionStatus.Success;
            }
            
            return result;
        }

        /// <summary>
        /// No fallback applies to the destination. A null from GetQueue makes InternalExecute throw
        /// a configuration exception.
        /// </summary>
        private IQueue GetDestinationQueue( ISession session, ITaskExecutionArgs args, IWorkItem item, TaskConfiguration
                                                                                                       configuration )
        {
            Guard.VerifyArgumentNotNull( session, "session" );
            Guard.VerifyArgumentNotNull( args, "args" );
            Guard.VerifyArgumentNotNull( item, "item" );
            Guard.VerifyArgumentNotNull( configuration, "configuration" );

            IQueue destinationQueue = GetQueue( session, args, item, configuration.DestinationQueueID,
                                                configuration.DestinationQueuePropertyName, configuration.IsDestinationQueueFromProperty, configuration );
            return destinationQueue;
        }

        private IQueue GetSourceQueue( ISession session, ITaskExecutionArgs args, IWorkItem item, IQueue
                                                                                                  currentQueue, TaskConfiguration configuration )
        {
            // Guards have been used at the method level
            Guard.VerifyArgumentNotNull( session, "session" );
            Guard.VerifyArgumentNotNull( args, "args" );
            Guard.VerifyArgumentNotNull( item, "item" );
            Guard.VerifyArgumentNotNull( currentQueue, "currentQueue" );
            Guard.VerifyArgumentNotNull( configuration, "configuration" );

            // The source counts as unconfigured only when both the ID is 0 and the property name
            // is blank. If a name is set but IsSourceQueueFromProperty is false, GetQueue logs
            // "Property Name was not configured" and returns null, and InternalExecute then
            // throws.
            if ( configuration.SourceQueueID == 0 && string.IsNullOrWhiteSpace( configuration.SourceQueuePropertyName ) )
            {
                return currentQueue;
            }
            IQueue sourceQueue = GetQueue( session, args, item, configuration.SourceQueueID,
                                           configuration.SourceQueuePropertyName, configuration.IsSourceQueueFromProperty, configuration );
            return sourceQueue;
        }

        /// <summary>
        /// A positive queueID takes priority over any property settings. Otherwise the property
        /// value is tried first as a numeric queue ID and then as a queue name, matched
        /// case-insensitively in the current culture. For example, a value of "42" first looks up
        /// queue 42; if none exists, it looks for a queue named "42".
        /// </summary>
        private IQueue GetQueue( ISession session, ITaskExecutionArgs args, IWorkItem item, long queueID, string propertyName, bool isFromProperty, TaskConfiguration configuration )
        {
            // Guards have been used at the method level
            Guard.VerifyArgumentNotNull( session, "session" );
            Guard.VerifyArgumentNotNull( args, "args" );
            Guard.VerifyArgumentNotNull( item, "item" );
            Guard.VerifyArgumentGreaterThanEqualZero( queueID, "queueID" );
            Guard.DoNotVerify( propertyName );
            Guard.VerifyArgumentNotNull( configuration, "configuration" );

            IQueue queue = null;
            if ( queueID > 0 )
            {
                queue = _queueProvider.GetQueue( session.DataSourceName, queueID );
            }
            else if ( isFromProperty && !string.IsNullOrWhiteSpace( propertyName ) )
            {
                IPropertyBag propertyBag = _taskExecutionUtils.PropertyBags
                    .GetPropertyBag(session, configuration.PropertyBagType, item, args);

                if ( _propertyBagService.TryGetProperty( propertyBag, args.WorkflowTrace, propertyName, out string propertyValue ) )
                {
                    long propertyLifeCycleValue = 0;
                    // The parsed number is used as a queue ID in the _queueProvider.GetQueue call.
                    if (long.TryParse(propertyValue, out propertyLifeCycleValue))
                    {
                        queue = _queueProvider.GetQueue(session.DataSourceName, propertyLifeCycleValue);
                    }

                    if ( queue == null )
                    {
                        // Look for a queue of the specified name, because there can be duplicate life cycles with same name we will find a queue
                        // that has the same lifecycle as the life cycle configured on this task.
                        IEnumerable<IQueue> queues = _queueProvider.GetQueues( session.DataSourceName ).Where( q => string.Equals( q.Name, propertyValue, StringComparison.CurrentCultureIgnoreCase ) );
                        // Several queues can share a name. In that case the configured LifeCycleID
                        // chooses among them, for example two queues named "Review" in life cycles
                        // 5 and 9 with LifeCycleID 9 pick the one in 9. An invalid LifeCycleID
                        // throws, and no match leaves queue null.
                        if ( queues.Count() > 1 )
                        {
                            long lifeCycleID = configuration.LifeCycleID;

                            // Make sure that the life cycle ID is valid
                            if ( lifeCycleID <= 0 || _lifeCycleProvider.GetLifeCycle( session.DataSourceName, lifeCycleID ) == null )
                            {
                                throw new TaskTypeConfigurationException( string.Format( "Invalid life cycle ID configured: {0}",
                                    lifeCycleID ) );
                            }

                            // Find the first queue configured with the specified life cycle.
                            queue = queues.Where( q => q.LifeCycleID == lifeCycleID ).FirstOrDefault();
                        }
                        else
                        {
                            queue = queues.FirstOrDefault();
                        }
                    }

                    // Every failed lookup is written at Error level to the error viewer and at
                    // Debug level to the workflow trace, and null is returned for the caller to
                    // handle.
                    if ( queue == null )
                    {
                        string msg = "Property name '" + propertyName + "' has the value '" + propertyValue + "' which is not a valid queue id or name";
                        ErrorViewerWriter.Write(0, msg, Microsoft.Extensions.Logging.LogLevel.Error);
                        args.WorkflowTrace.Write(WorkflowTraceLevel.Debug, msg);
                    }
                }
                else
                {
                    string msg = "Property '" + propertyName + "' does not exist";
                    ErrorViewerWriter.Write(0, msg, Microsoft.Extensions.Logging.LogLevel.Error);
                    args.WorkflowTrace.Write(WorkflowTraceLevel.Debug, msg);
                }
            }
            else
            {
                string msg = "Property Name was not configured";
                ErrorViewerWriter.Write(0, msg, Microsoft.Extensions.Logging.LogLevel.Error);
                args.WorkflowTrace.Write(WorkflowTraceLevel.Debug, msg);
            }

            return queue;
        }

        /// <summary>
        /// Whenever related items were processed, the result is None. Otherwise deletion takes
        /// priority over transition, and a transition counts only when the action's life cycle
        /// equals the destination's. For example, a task in life cycle 3 moving an item to a queue
        /// in life cycle 3 gives DocumentTransitioned, while a destination in life cycle 7, or a
        /// scope of 0 with destination life cycle 3, gives None.
        /// </summary>
        private ExecutionResult DetermineReturnCode( ISession session, bool workItemTransitioned,
                                                     bool workItemDeleted,
                                                     bool relatedItemTransitioned,
                                                     long actionLifeCycleID,
                                                     long destinationLifeCycleID )
        {
            Guard.VerifyArgumentNotNull( session, "session" );
            Guard.VerifyArgumentGreaterThanEqualZero( destinationLifeCycleID, "destinationLifeCycleID" );
            Guard.VerifyArgumentGreaterThanEqualZero( actionLifeCycleID, "actionLifeCycleID" );

            ExecutionResult result = ExecutionResult.None;

            // Only process the item if the related item has not transitioned
            if ( !relatedItemTransitioned  )
            {
                if ( workItemDeleted )
                {
                    result = ExecutionResult.DocumentDeleted;
                }
                else if ( workItemTransitioned && actionLifeCycleID == destinationLifeCycleID)
                {
                    result = ExecutionResult.DocumentTransitioned;
                }                
            }

            return result;
        }

        #endregion
    }
}

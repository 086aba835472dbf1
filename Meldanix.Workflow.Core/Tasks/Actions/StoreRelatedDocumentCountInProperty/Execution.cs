/*
 * Counts the related items of a work item and stores that count as a numeric property in one of
 * the item's property bags. Execute presets a failed status, checks that a destination property is
 * configured, and walks the related-item results only to count them. It then fetches the property
 * bag of the configured type, writes a trace line and sets the property. Success is recorded only
 * after the property has been set.
 */
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.StoreRelatedDocumentCountInProperty;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.WorkItemQuery.Results;

namespace Meldanix.Workflow.Core.Tasks.Actions.StoreRelatedDocumentCountInProperty
{
    internal class Execution :
        ExecutionBase<TaskConfiguration, IWorkItem>
    {
        private readonly ITaskExecutionUtils _taskExecutionUtils;
        private readonly IPropertyBagService _propertyBagService;
        public Execution(ITaskExecutionUtils taskExecutionUtils, IPropertyBagService propertyBagService)
        {
            Guard.VerifyArgumentNotNull(taskExecutionUtils, "taskExecutionUtils");
            Guard.VerifyArgumentNotNull(propertyBagService, "propertyBagService");

            _taskExecutionUtils = taskExecutionUtils;
            _propertyBagService = propertyBagService;
        }

        public override ExecutionResult Execute( ISession session, IWorkItem item, IQueue queue, TaskConfiguration configuration, ITaskExecutionArgs args )
        {
            Guard.VerifyArgumentNotNull( session, "session" );
            Guard.VerifyArgumentNotNull( item, "item" );
            Guard.DoNotVerify( queue );
            Guard.VerifyArgumentNotNull( configuration, "configuration" );
            Guard.VerifyArgumentNotNull( args, "args" );

            ExecutionResult result = ExecutionResult.None;
            // Failure is preset so that a missing property configuration, which throws, or an
            // exception while counting leaves the status at failure.
            args.LastExecutionStatus = LastExecutionStatus.Failed;

            // A null, empty or whitespace-only property name throws before any related items are
            // queried.
            if ( string.IsNullOrWhiteSpace( configuration.DestProperty ) )
            {
                throw new TaskTypeConfigurationException( "Destination property was not configured" );
            }

            long count = 0;
            // The results are disposed when the using block ends, before the property bag is
            // fetched, so only the count is carried forward.
            using (IRelatedWorkItemResults relatedItems = _taskExecutionUtils.WorkItems.GetRelatedItems(session, item, true, args, configuration.RelatedConfiguration))
            {
                while (relatedItems.MoveNext())
                {
                    // The count is a long, so the property is set with a numeric value rather than
                    // text; with no related items it is 0.
                    count++;
                }
            }

            // The bag is chosen by the configured PropertyBagType for this item and these args.
            var propertyBag = _taskExecutionUtils.PropertyBags
                .GetPropertyBag(session, configuration.PropertyBagType, item, args);
            args.WorkflowTrace.Write(string.Format("Setting property {0} to related item count '{1}'", configuration.DestProperty, count));
            _propertyBagService.SetProperty(propertyBag, args.WorkflowTrace, configuration.DestProperty, count);

            // This runs only after SetProperty returns; an exception there leaves the preset
            // failure in place.
            args.LastExecutionStatus = LastExecutionStatus.Success;
            // The result is always None here: this task never suspends and reports no transition
            // or deletion.
            return result;
        }
    }
}

/*
 * Copies one keyword value from the primary work item to each of its related work items, possibly
 * under a different keyword type. Execute obtains the source and destination keyword type IDs from
 * helpers inherited from CopyKeywordExecutionBase and decides whether over-long alphanumeric
 * values may be truncated. It then copies into each related item and stores those the copy
 * changed, setting Success when at least one related item was changed.
 */
using System;
using Meldanix.Core;
using Meldanix.Keywords;
using Meldanix.Providers;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.CopyKeywordToRelatedItems;
using Meldanix.Workflow.WorkItemQuery.Results;

namespace Meldanix.Workflow.Core.Tasks.Actions.CopyKeywordToRelatedItems
{
    internal class Execution : CopyKeywordExecutionBase<TaskConfiguration, IWorkItemWithKeywords>
    {
        private readonly ITaskExecutionUtils _taskExecutionUtils;

        /// <summary>
        /// The provider and service are only passed on to the base class; this class keeps just the
        /// utilities for its own copy calls.
        /// </summary>
        public Execution(ITaskExecutionUtils taskExecutionUtils, IKeywordTypeProvider keywordTypeProvider,
            IPropertyBagService propertyBagService) : base(taskExecutionUtils, keywordTypeProvider, propertyBagService)
        {
            Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
            Guard.VerifyArgumentNotNull(keywordTypeProvider, nameof(keywordTypeProvider));
            Guard.VerifyArgumentNotNull(propertyBagService, nameof(propertyBagService));
            _taskExecutionUtils = taskExecutionUtils;
        }

        public override ExecutionResult Execute(ISession session, IWorkItemWithKeywords item, IQueue queue,
            TaskConfiguration configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));

            //Get source keyword Type
            long sourceKeywordType = GetSourceKeywordTypeFromConfiguration(session, item, configuration, args, false);

            // A base-helper result of zero is read as "not configured" and stops the task with a
            // configuration exception before any related items are queried.
            if (sourceKeywordType == 0)
            {
                throw new TaskTypeConfigurationException("Source keyword types have not been configured");
            }

            //get destination keyword type from configuration
            long destinationKeywordType = GetDestinationKeywordTypeFromConfiguration(session, item, configuration, args);

            if (destinationKeywordType == 0)
            {
                throw new TaskTypeConfigurationException("Destination keyword types have not been configured");
            }

            //get lifecycle ID
            long lifeCycleId = args.LifeCycleID;

            //Find keyword to be copied, based off source and destination keyword types. 
            //If both source and destination keyword types are set as Alphanumeric, attempt to truncate value before setting keyword. 

            bool truncateKeyToSetLength = false;
            // Truncation is allowed only when the option is set and both keyword types are
            // alphanumeric. For example, a numeric destination keeps truncateKeyToSetLength false
            // even with the option on. Both type objects are looked up only when the option is
            // set.
            if (configuration.AllowTruncateIfLong)
            {
                var sourceKeywordTypeObject = Meldanix.Common.Core.Keywords.KeywordType.FromID(session.DataSourceName, sourceKeywordType);
                var destinationKeywordTypeObject = Meldanix.Common.Core.Keywords.KeywordType.FromID(session.DataSourceName, destinationKeywordType);
                truncateKeyToSetLength = sourceKeywordTypeObject.IsAlphanumericKind && destinationKeywordTypeObject.IsAlphanumericKind;
            }

            //get the related items and call copy; succeed if it was done on at least one item
            args.LastExecutionStatus = LastExecutionStatus.Failure;
            // This method sets the status to Failure only after the configuration checks, so it
            // has not touched the status when one of those checks throws.
            using (IRelatedWorkItemResults relatedResults = _taskExecutionUtils.WorkItems.GetRelatedItems(session, item,
                false, args, configuration.RelatedConfiguration))
            {
                while (relatedResults.MoveNext())
                {
                    // The lifecycle ID from args and the truncation flag go unchanged to every
                    // copy call.
                    var otherWorkItem = _taskExecutionUtils.WorkItems.GetWorkItemAs<IWorkItemWithKeywords>(relatedResults.Current);
                    if (_taskExecutionUtils.Keywords.CopyKeywordToOtherDocument(session, args.WorkflowTrace, item,
                        otherWorkItem, sourceKeywordType, destinationKeywordType, lifeCycleId, truncateKeyToSetLength))
                    {
                        // Storage is given the related result from which otherWorkItem was
                        // obtained, with keyword storage options, and only after that item's copy
                        // reports a change.
                        Meldanix.Core.WorkflowServerUtils.StoreDocument(session, relatedResults.Current, StorageType.Document, StorageOptions.NoMarkup | StorageOptions.Keywords, true);
                        args.LastExecutionStatus = LastExecutionStatus.Success;
                    }
                }
            }
            // Success stays set once any related item was changed, even if later items were not.
            return ExecutionResult.None;
        }
    }
}

/*
 * Copies one keyword value from each related work item onto the current item. Execute resolves
 * source and destination keyword type IDs through helpers of CopyKeywordExecutionBase and decides
 * whether long alphanumeric values may be truncated. It then walks the related-item results and
 * copies the source keyword of each into the destination keyword of the item. The item is stored
 * once, after the loop, and only if some copy changed it.
 */
using Meldanix.Core;
using Meldanix.Keywords;
using Meldanix.Providers;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.CopyKeywordFromRelatedItems;
using KeywordType = Meldanix.Common.Core.Keywords.KeywordType;

namespace Meldanix.Workflow.Core.Tasks.Actions.CopyKeywordFromRelatedItems
{
    internal class Execution : CopyKeywordExecutionBase<TaskConfiguration, IWorkItemWithKeywords>
    {
        private readonly ITaskExecutionUtils _taskExecutionUtils;

        /// <summary>
        /// Dependencies go to the base class, which supplies the keyword type lookups; only the
        /// execution utilities are kept here.
        /// </summary>
        public Execution(
            ITaskExecutionUtils taskExecutionUtils,
            IKeywordTypeProvider keywordTypeProvider,
            IPropertyBagService propertyBagService) : base(
            taskExecutionUtils,
            keywordTypeProvider,
            propertyBagService)
        {
            Guard.VerifyArgumentNotNull(
                taskExecutionUtils,
                nameof(taskExecutionUtils));
            Guard.VerifyArgumentNotNull(
                keywordTypeProvider,
                nameof(keywordTypeProvider));
            Guard.VerifyArgumentNotNull(
                propertyBagService,
                nameof(propertyBagService));

            _taskExecutionUtils = taskExecutionUtils;
        }

        public override ExecutionResult Execute(
            ISession session,
            IWorkItemWithKeywords item,
            IQueue queue,
            TaskConfiguration configuration,
            ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.DoNotVerify(queue); // queue may be null
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));

            // Either helper returning 0 means that side is not configured. This is reported as a
            // configuration exception before anything is read or written.
            long sourceKeywordTypeID = GetSourceKeywordTypeFromConfiguration(
                session,
                item,
                configuration,
                args,
                false);

            if (sourceKeywordTypeID == 0)
            {
                throw new TaskTypeConfigurationException("Source keyword types have not been configured");
            }

            long destinationKeywordTypeID = GetDestinationKeywordTypeFromConfiguration(
                session,
                item,
                configuration,
                args);

            if (destinationKeywordTypeID == 0)
            {
                throw new TaskTypeConfigurationException("Destination keyword types have not been configured");
            }

            long lifeCycleID = args.LifeCycleID;
            bool truncateIfLong = false;
            // Truncation is allowed only when configured and both keyword types are alphanumeric;
            // for a numeric source and an alphanumeric destination truncateIfLong stays false.
            if (configuration.AllowTruncateIfLong)
            {
                KeywordType sourceKeywordType =
                    KeywordType.FromID(
                        session.DataSourceName,
                        sourceKeywordTypeID);
                KeywordType destinationKeywordType =
                    KeywordType.FromID(
                        session.DataSourceName,
                        destinationKeywordTypeID);

                truncateIfLong = sourceKeywordType.IsAlphanumericKind && destinationKeywordType.IsAlphanumericKind;
            }

            // When the item's keywords are read-only nothing is copied, and LastExecutionStatus is
            // left as it was before this task.
            if (!_taskExecutionUtils.Keywords.CheckIfKeywordsAreReadOnly(item, args))
            {
                bool changeMade = false;
                using (var results = _taskExecutionUtils.WorkItems.GetRelatedItems(
                           session,
                           item,
                           true,
                           args,
                           configuration.RelatedConfiguration))
                {
                    // Marked Failed before the loop, so the task is Succeeded only if some copy
                    // changed the item and the store after the loop completes.
                    args.LastExecutionStatus = LastExecutionStatus.Failed;
                    args.WorkflowTrace.Write(
                        "Copying keyword from related work items: "
                        + "source keyword type #{0} and destination keyword type #{1}",
                        sourceKeywordTypeID,
                        destinationKeywordTypeID);

                    while (results.MoveNext())
                    {
                        // The related item is the source and the current item the destination.
                        // With three related items where only the second copy reports a change,
                        // changeMade still ends true.
                        var changed = _taskExecutionUtils.Keywords.CopyKeywordToOtherDocument(session,
                            args.WorkflowTrace,
                            _taskExecutionUtils.WorkItems.GetWorkItemAs<IWorkItemWithKeywords>(results.Current), item,
                            sourceKeywordTypeID, destinationKeywordTypeID, lifeCycleID, truncateIfLong);
                        if (changed)
                        {
                            changeMade = true;
                        }
                    }
                }

                if (changeMade)
                {
                    // One store covers every copied value, saving only the item's property list
                    // data.
                    WorkflowServerUtils.StoreDocument(
                        session,
                        item,
                        StorageType.Workflow,
                        StorageOptions.PropertyListData, true);
                    args.LastExecutionStatus = LastExecutionStatus.Succeeded;
                }
            }

            return ExecutionResult.None;
        }
    }
}

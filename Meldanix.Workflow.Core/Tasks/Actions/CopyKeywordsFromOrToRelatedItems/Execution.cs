/*
 * Copies keywords between the primary work item and its related work items in the direction the
 * configuration chooses. Execute dispatches to CopyKeywordsToRelatedDocument, which copies from
 * the primary into each related item and stores each one that changed. Otherwise it dispatches to
 * CopyKeywordsFromRelatedDocument, which gathers keywords from every related item into the primary
 * and stores it once at the end. Both methods copy either all keywords or only the configured
 * keyword types, share one creation strategy across their loop and apply the configured
 * reconciliation option.
 */
using Meldanix.Core;
using Meldanix.Keywords;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.CopyKeywordsFromOrToRelatedItems;
using Meldanix.Workflow.WorkItemQuery.Results;

namespace Meldanix.Workflow.Core.Tasks.Actions.CopyKeywordsFromOrToRelatedItems
{
    internal class Execution : ExecutionBase<TaskConfiguration, IWorkItemWithKeywords>
    {
        private readonly ITaskExecutionUtils _taskExecutionUtils;

        public Execution(ITaskExecutionUtils taskExecutionUtils)
        {
            Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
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

            ExecutionResult result = ExecutionResult.None;

            // Failure is the default. The read-only check guards only the from-related direction,
            // the only one in which the primary item is written; when it fails, no copy runs and
            // Failure remains.
            args.LastExecutionStatus = LastExecutionStatus.Failure;
            if (configuration.AreKeywordsCopiedToRelatedItems)
            {
                result = CopyKeywordsToRelatedDocument(session, item, configuration, args);
            }
            else if (!_taskExecutionUtils.Keywords.CheckIfKeywordsAreReadOnly(item, args))
            {
                //Keywords are copied from related item to the primary and that hasn't been disabled
                result = CopyKeywordsFromRelatedDocument(session, item, configuration, args);
            }

            return result;
        }

        /// <summary>
        /// Each related item is a copy target here: it receives keywords from the primary and is
        /// stored immediately when the copy reports a change.
        /// </summary>
        private ExecutionResult CopyKeywordsToRelatedDocument(ISession session, IWorkItemWithKeywords itemWithKeywords,
            TaskConfiguration configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(itemWithKeywords, nameof(itemWithKeywords));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));

            args.LastExecutionStatus = LastExecutionStatus.Failure;

            //Check to see if only selected keywords will be copied
            bool areOnlySelectedKeywordsCopied = configuration.AreOnlySelectedKeywordsCopied;

            //Get reconciliation option
            CopyKeywordsOptions keywordsCopyOption = configuration.ConciliationOption;

            //if only the select keyword types are copied get the set of keyword types that is to be copied
            ICoreObjectList<IKeywordType> keywordTypesCopied = null;
            // The keyword types are resolved once, before the loop, and the same list is reused
            // for every related item. It stays null when all keywords are copied, and in that case
            // only the copy-all branch runs.
            if (areOnlySelectedKeywordsCopied)
            {
                keywordTypesCopied = _taskExecutionUtils.Keywords.GetKeywordTypesForIDs(session.DataSourceName, configuration.SelectedKeywordTypeIDs);
            }

            //get the related items and call copy
            using (IRelatedWorkItemResults relatedResults = _taskExecutionUtils.WorkItems.GetRelatedItems(session, itemWithKeywords,
                false, args, configuration.RelatedConfiguration))
            {
                // The status is reset again here. It turns to Success on the first related item
                // stored and stays that way for later items.
                args.LastExecutionStatus = LastExecutionStatus.Failure;
                // One strategy instance serves every related item in this run.
                var copyCreationStrategy = new KeywordRecordCopyCreationStrategy();
                while (relatedResults.MoveNext())
                {
                    var otherWorkItem = _taskExecutionUtils.WorkItems.GetWorkItemAs<IWorkItemWithKeywords>(relatedResults.Current);
                    // This flag is tracked per related item, so one item's change never causes
                    // another, unchanged item to be stored.
                    bool workItemVersionUpdated = false;

                    //Either copies all keywords or just those selected
                    if (areOnlySelectedKeywordsCopied)
                    {
                        if (_taskExecutionUtils.Keywords.CopyKeywordsToOtherDocument(session, args.WorkflowTrace, itemWithKeywords, otherWorkItem,
                            keywordTypesCopied, keywordsCopyOption, copyCreationStrategy))
                        {
                            workItemVersionUpdated = true;
                        }
                    }
                    else
                    {
                        if (_taskExecutionUtils.Keywords.CopyAllKeywordsToOtherDocument(session, args.WorkflowTrace, itemWithKeywords, otherWorkItem,
                           keywordsCopyOption, copyCreationStrategy))
                        {
                            workItemVersionUpdated = true;
                        }
                    }

                    //Store document updates
                    if (workItemVersionUpdated)
                    {
                        Meldanix.Core.WorkflowServerUtils.StoreDocument(session, otherWorkItem, StorageType.Document, StorageOptions.NoMarkup | StorageOptions.Keywords, true);
                        args.LastExecutionStatus = LastExecutionStatus.Success;
                    }
                }
            }
            return ExecutionResult.None;
        }

        /// <summary>
        /// The direction is reversed here: each related item is a copy source and the primary item
        /// is the single target. Changes accumulate on the primary and are stored once after the
        /// loop.
        /// </summary>
        private ExecutionResult CopyKeywordsFromRelatedDocument(ISession session, IWorkItemWithKeywords itemWithKeywords,
            TaskConfiguration configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(itemWithKeywords, nameof(itemWithKeywords));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));

            args.LastExecutionStatus = LastExecutionStatus.Failure;

            //Check to see if only selected keywords will be copied
            bool areOnlySelectedKeywordsCopied = configuration.AreOnlySelectedKeywordsCopied;
            // Stays true once any related item has changed the primary, so later items that change
            // nothing still lead to the final store.
            bool allKeywordsUpdated = false;

            //if only the select keyword types are copied get the set of keyword types that is to be copied
            ICoreObjectList<IKeywordType> keywordTypesCopied = null;
            if (areOnlySelectedKeywordsCopied)
            {
                keywordTypesCopied = _taskExecutionUtils.Keywords.GetKeywordTypesForIDs(session.DataSourceName, configuration.SelectedKeywordTypeIDs);
            }

            //get the related items and call copy
            using (IRelatedWorkItemResults relatedResults = _taskExecutionUtils.WorkItems.GetRelatedItems(session, itemWithKeywords,
                true, args, configuration.RelatedConfiguration))
            {
                // GetRelatedItems is called with true here, where the to-related copy passes
                // false. The status is reset before the loop as in that method.
                args.LastExecutionStatus = LastExecutionStatus.Failure;
                var copyCreationStrategy = new KeywordRecordCopyCreationStrategy();
                // The option is read into a local because the loop below replaces it after the
                // first change.
                CopyKeywordsOptions keywordsCopyOption = configuration.ConciliationOption;
                while (relatedResults.MoveNext())
                {
                    var otherWorkItem = _taskExecutionUtils.WorkItems.GetWorkItemAs<IWorkItemWithKeywords>(relatedResults.Current);

                    //Either copies all keywords or just those selected
                    if (areOnlySelectedKeywordsCopied == true)
                    {
                        // The arguments are swapped relative to the to-related copy: the related
                        // item is the source and the primary item is the destination.
                        if (_taskExecutionUtils.Keywords.CopyKeywordsToOtherDocument(session, args.WorkflowTrace, otherWorkItem, itemWithKeywords,
                            keywordTypesCopied, keywordsCopyOption, copyCreationStrategy))
                        {
                            allKeywordsUpdated = true;
                        }
                    }
                    else
                    {
                        if (_taskExecutionUtils.Keywords.CopyAllKeywordsToOtherDocument(session, args.WorkflowTrace, otherWorkItem, itemWithKeywords,
                           keywordsCopyOption, copyCreationStrategy))
                        {
                            allKeywordsUpdated = true;
                        }
                    }

                    //If this is not set to None all existing keywords in the configured item will be overwritten.
                    if (allKeywordsUpdated == true)
                    {
                        // For example, with three related items where the first copy succeeds, the
                        // second and third copies run with None instead of the configured option.
                        keywordsCopyOption = CopyKeywordsOptions.None;
                    }
                }
            }

            // A single store covers all copies into the primary. With no related items, or no
            // changes from any of them, the item is not stored and Failure remains.
            if (allKeywordsUpdated == true)
            {
                //Store document updates
                Meldanix.Core.WorkflowServerUtils.StoreDocument(session, itemWithKeywords, StorageType.Document,
                    StorageOptions.NoMarkup | StorageOptions.Keywords, true);
                args.LastExecutionStatus = LastExecutionStatus.Success;
            }
            return ExecutionResult.None;
        }
    }
}

/*
 * Copies one system keyword value, or all keywords of one type, from the current work item onto
 * each of its related items, then stores each related item that received something. The base class
 * supplies the injected utilities and calls SetKeywordsBetweenThisItemAndRelatedItem with the
 * keyword type to copy. This override walks the related items enumerator and chooses the system
 * keyword path or the ordinary keyword path by the sign of that ID.
 */
using Meldanix.Core;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.SetRelItemKWToThisItemKW;
using KeywordType = Meldanix.Common.Core.Keywords.KeywordType;

namespace Meldanix.Workflow.Core.Tasks.Actions.SetRelItemKWToThisItemKW
{
    internal class Execution : SetKWsBetweenThisItemAndRelatedItemExecutionBase<TaskConfiguration, IWorkItem>
    {
        public Execution(ITaskExecutionUtils taskExecutionUtils, IPropertyBagService propertyBagService)
            : base(taskExecutionUtils, propertyBagService)
        {
            Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
            Guard.VerifyArgumentNotNull(propertyBagService, nameof(propertyBagService));
        }

        protected override ExecutionResult SetKeywordsBetweenThisItemAndRelatedItem(
            ISession session, IWorkItem item, long keywordTypeID, ITaskExecutionArgs args, TaskConfiguration config)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.DoNotVerify(keywordTypeID);
            Guard.VerifyArgumentNotNull(args, nameof(args));
            Guard.VerifyArgumentNotNull(config, nameof(config));

            // The using block disposes the enumerator even if a keyword write or store throws part
            // way through.
            using (var results = _taskExecutionUtils.WorkItems.GetRelatedItems(session, item, false, args, config.RelatedConfiguration)) {
                while (results.MoveNext()) {
                    var isStored = false;

                    // IDs of zero or below are system keywords. The value is read from this item
                    // for the task's life cycle and written to the related item, which is then
                    // always marked for storing.
                    if (keywordTypeID <= 0) {
                        long lifeCycleID = args.LifeCycleID;
                        var val = _taskExecutionUtils.WorkItems.GetSystemKeywordValue(
                            session, item, keywordTypeID, false, lifeCycleID, true);
                        _taskExecutionUtils.WorkItems.SetSystemKeywordValue(
                            session, args.WorkflowTrace, results.Current, keywordTypeID, val, lifeCycleID, false);
                        if (!isStored) {
                            isStored = true;
                        }
                    } else {
                        // For everything else, it is keywords.
                        var itemWithKeywords = _taskExecutionUtils.WorkItems.GetWorkItemAs<IWorkItemWithKeywords>(item);
                        var keywordType = KeywordType.FromID(session.DataSourceName, keywordTypeID);
                        // isStored becomes true only when this item holds at least one keyword of
                        // the type, so a related item that received nothing is not stored.
                        foreach (var keyword in itemWithKeywords.GetKeywordsOfType(keywordType)) {
                            var relatedItemWithKeywords = _taskExecutionUtils.WorkItems.GetWorkItemAs<IWorkItemWithKeywords>(results.Current);
                            _taskExecutionUtils.Keywords.TryAddKeywordToDocument(session, args.WorkflowTrace, relatedItemWithKeywords, keyword);

                            if (!isStored) {
                                isStored = true;
                            }
                        }
                    }

                    // Success is set once any related item is stored and is never reset by a later
                    // one.
                    if (isStored) {
                        WorkflowServerUtils.StoreDocument(
                            session, results.Current, StorageType.Keyword, StorageOptions.NoVerify, true);
                        args.LastExecutionStatus = LastExecutionStatus.Succeeded;
                    }
                }
            }

            return ExecutionResult.None;
        }
    }
}

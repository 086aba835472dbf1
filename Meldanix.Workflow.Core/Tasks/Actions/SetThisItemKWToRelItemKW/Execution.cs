/*
 * Copies keyword values from the items related to a work item onto that work item, unless its
 * keywords are read-only for this execution. The base class supplies the shared services and calls
 * SetKeywordsBetweenThisItemAndRelatedItem with a keyword type ID. An ID of zero or below is
 * handled as a system field and copied value by value through the work-item utilities. A positive
 * ID copies every keyword record of that type from each related item. The item is stored once at
 * the end, and only if at least one value or record was handled; that store is also what marks the
 * execution completed.
 */
using System;
using Meldanix.Common.Core.Keywords;
using Meldanix.Core;
using Meldanix.Core.Security;
using Meldanix.StateStore.Abstractions;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.SetThisItemKWToRelItemKW;
using Meldanix.Workflow.WorkItemQuery.Results;
using ISession = Meldanix.ISession;

namespace Meldanix.Workflow.Core.Tasks.Actions.SetThisItemKWToRelItemKW
{
    /// <summary>
    /// Class which executes the Set This Item Keyword From Related Item Keyword action
    /// </summary>
    internal class Execution : SetKWsBetweenThisItemAndRelatedItemExecutionBase<TaskConfiguration, IWorkItem>
    {
        #region constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Execution"/> class.
        /// </summary>
        ///  <param name="taskExecutionUtils">Task execution utils</param>
        ///  <param name="propertyBagService">Property bag service.</param>
        public Execution(ITaskExecutionUtils taskExecutionUtils, IPropertyBagService propertyBagService) : base(taskExecutionUtils, propertyBagService)
        {
            // The base constructor has already received both services, and _taskExecutionUtils
            // used below comes from the base class, so these checks only reject null arguments.
            Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
            Guard.VerifyArgumentNotNull(propertyBagService, nameof(propertyBagService));
        }

        #endregion constructors

        #region methods

        /// <summary>
        /// Executes the Set This Item Keyword From Related Item Keyword action.
        /// </summary>
        /// <param name="session">Session</param>
        /// <param name="item">Work Item</param>
        /// <param name="keywordTypeID">Keyword Type ID</param>
        /// <param name="args">Task Execution Args</param>
        /// <param name="config">Task Configuration</param>
        /// <returns>Execution result</returns>
        protected override ExecutionResult SetKeywordsBetweenThisItemAndRelatedItem(ISession session, IWorkItem item, long keywordTypeID, ITaskExecutionArgs args, TaskConfiguration config)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            // Both signs of keywordTypeID are meaningful: zero or below selects the system-field
            // branch and a positive value selects the keyword-record branch.
            Guard.DoNotVerify(keywordTypeID);
            Guard.VerifyArgumentNotNull(args, nameof(args));
            Guard.VerifyArgumentNotNull(config, nameof(config));

            // With read-only keywords nothing is read or written, and the method returns None
            // without touching LastExecutionStatus.
            if (!_taskExecutionUtils.Keywords.CheckIfKeywordsAreReadOnly(item, args))
            {
                // Taken once, outside the loop, so records from every related item collect on the
                // same keyword view of item before the single store at the end.
                var wiWithKeywords = _taskExecutionUtils.WorkItems.GetWorkItemAs<IWorkItemWithKeywords>(item);
                // Becomes true as soon as any related item is processed and decides whether the
                // item is stored at all.
                var hasKeywordStored = false;

                // The enumerator is disposed by the using block whether the loop finishes or
                // throws.
                using (var relatedWorkItems = _taskExecutionUtils.WorkItems.GetRelatedItems(session, item, true, args, config.RelatedConfiguration))
                {
                    while (relatedWorkItems.MoveNext())
                    {
                        // Fields
                        if (keywordTypeID <= 0)
                        {
                            // The life cycle ID is passed as the last argument of both the read
                            // and the write, so the field is looked up in the same context on both
                            // items.
                            var keywordType = args.LifeCycleID;
                            var value = _taskExecutionUtils.WorkItems.GetSystemKeywordValue(session, relatedWorkItems.Current, keywordTypeID, false, keywordType);
                            // Runs once per related item, setting the field on item from each
                            // related item in turn.
                            _taskExecutionUtils.WorkItems.SetSystemKeywordValue(session, args.WorkflowTrace, item, keywordTypeID, value, keywordType);

                            // Set even when the value read is empty, so a system-field copy always
                            // leads to a store once a related item exists.
                            if (!hasKeywordStored)
                            {
                                hasKeywordStored = true;
                            }
                        }
                        // Keywords
                        else
                        {
                            var relatedIWorkItem = _taskExecutionUtils.WorkItems.GetWorkItemAs<IWorkItemWithKeywords>(relatedWorkItems.Current);
                            // The keyword type is resolved from the session's data source for each
                            // related item.
                            var keywordTypeObject = Meldanix.Common.Core.Keywords.KeywordType.FromID(session.DataSourceName, keywordTypeID);
                            var keywordRecords = relatedIWorkItem.GetKeywordsOfType(keywordTypeObject);
                            foreach (var keyword in keywordRecords)
                            {
                                // The return of TryAddKeywordToDocument is not checked, so the
                                // flag below is set for every record seen, whether or not it was
                                // added.
                                _taskExecutionUtils.Keywords.TryAddKeywordToDocument(session, args.WorkflowTrace, wiWithKeywords, keyword);
                                if (!hasKeywordStored)
                                {
                                    hasKeywordStored = true;
                                }
                            }
                        }
                    }
                }

                // With no related items, or none holding a keyword of the type, nothing is stored
                // and the status is left as it was.
                if (hasKeywordStored)
                {
                    WorkflowServerUtils.StoreDocument(session, item, StorageType.Normal, StorageOptions.Keywords, true);
                    args.LastExecutionStatus = LastExecutionStatus.Completed;
                }
            }

            // The result is always None; success is reported only through
            // args.LastExecutionStatus.
            return ExecutionResult.None;
        }

        #endregion methods
    }
}

/*
 * Blanks keywords of one configured type whose values equal a configured value, or any value in a
 * property-bag array, on the current work item or on each related item, and saves keyword changes
 * when something was blanked. Execute validates the configuration and picks the target items.
 * InternalExecute finds the keyword type on each item, gathers the values to test, compares and
 * blanks matches, then stores the item and writes args.LastExecutionStatus. The shared
 * ITaskExecutionUtils supplies the read-only check, the related-item lookup and the property bags.
 * Execute returns ExecutionResult.None on every path, so this task never suspends.
 */
using System;

using Meldanix.Common.Core.Keywords;
using Meldanix.Core;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.DeleteKeyword;
using Meldanix.Workflow.Shared;
using Meldanix.Keywords;

namespace Meldanix.Workflow.Core.Tasks.Actions.DeleteKeyword
{
    internal class Execution : ExecutionBase<TaskConfiguration, IWorkItemWithKeywords>
    {
        private readonly ITaskExecutionUtils _taskExecutionUtils;

        public Execution(ITaskExecutionUtils taskExecutionUtils)
        {
            Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));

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
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));

            // A type ID of zero means no keyword type was chosen. It is checked before any item is
            // touched, so a misconfigured task fails with nothing changed.
            if (configuration.KeywordTypeID == 0)
            {
                throw new TaskTypeConfigurationException("Keyword type has not been configured.");
            }

            ExecutionResult resultState = ExecutionResult.None;
            int deletedCount;

            // Without a related-item configuration, only the current item is processed, and only
            // when its keywords are not read-only. This method sets no status itself on that
            // branch.
            if (configuration.RelatedConfiguration == null)
            {
                if (!_taskExecutionUtils.Keywords.CheckIfKeywordsAreReadOnly(item, args))
                {
                    this.InternalExecute(session, item, configuration, args, out deletedCount);
                }
            }
            else
            {
                // Status starts as Failure and is raised to Success after the loop only if at
                // least one related item had a keyword blanked. With no related items it stays
                // Failure.
                args.LastExecutionStatus = LastExecutionStatus.Failure;
                bool foundRelatedDocuments = false;

                // The lookup excludes items with read-only keywords, so the read-only check used
                // on the single-item branch is not repeated here. The results object is disposed
                // when the loop ends.
                using (Meldanix.Workflow.WorkItemQuery.Results.IRelatedWorkItemResults workItems =
                    _taskExecutionUtils.WorkItems.GetRelatedItems(session, item, includeItemsWithReadOnlyKeywords: false, executionArgs: args, relatedConfiguration: configuration.RelatedConfiguration))
                {
                    // Loop through each related work item
                    while (workItems.MoveNext())
                    {
                        IWorkItemWithKeywords doc = _taskExecutionUtils.WorkItems.GetWorkItemAs<IWorkItemWithKeywords>(workItems.Current);
                        this.InternalExecute(session, doc, configuration, args, out deletedCount);

                        // Each InternalExecute call overwrites args.LastExecutionStatus, so this
                        // flag remembers a success from any earlier item. For example, deletions
                        // on item 1 but none on item 2 still end as Success.
                        if (deletedCount > 0 && !foundRelatedDocuments)
                        {
                            foundRelatedDocuments = true;
                        }
                    }

                    if (foundRelatedDocuments)
                    {
                        args.LastExecutionStatus = LastExecutionStatus.Success;
                    }
                }
            }

            return resultState;
        }

        /// <summary>
        /// Blanks matching keywords on one item and reports how many matches were blanked through
        /// deletedCount. Its return value is always None, and Execute ignores it.
        /// </summary>
        private ExecutionResult InternalExecute(
                ISession session,
                IWorkItemWithKeywords item,
                TaskConfiguration config,
                ITaskExecutionArgs args,
                out int deletedCount)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.VerifyArgumentNotNull(config, nameof(config));
            Guard.VerifyArgumentNotNull(args, nameof(args));

            deletedCount = 0;
            // Failure is the default outcome. It stays when the keyword type is not on the item or
            // when nothing matches.
            args.LastExecutionStatus = LastExecutionStatus.Failure;
            // When Find returns null, the item has no keyword of that type, and the method returns
            // with Failure and writes no trace.
            IKeywordType keywordType = item.KeywordTypes.Find(config.KeywordTypeID);
            if (keywordType != null)
            {
                bool allowWildcards = (config.AllowWildcards);
                // Wildcard matching is honoured only for String, MultiLineText, BigInt and Double
                // keywords. For every other data type, a configured wildcard is switched off for
                // the comparison.
                if (keywordType.DataType != KeywordDataType.String
                        && keywordType.DataType != KeywordDataType.MultiLineText
                        && keywordType.DataType != KeywordDataType.BigInt
                        && keywordType.DataType != KeywordDataType.Double)
                {
                    allowWildcards = false;
                }

                Array keywordValues = null;
                // With UsePropertyName set, the values come from the named property in the
                // configured property bag, read as an array. If nothing usable comes back, the
                // null-or-empty test below skips matching.
                if (config.UsePropertyName)
                {
                    PropertyBagType propertyBagType = config.PropertyBagType;
                    _taskExecutionUtils.PropertyBags.GetPropertyBag(session, propertyBagType, item, args).TryGetPropertyValueAsArray(
                            config.PropertyName,
                            out keywordValues);
                }
                else
                {
                    if (config.KeywordValue == null)
                    {
                        throw new TaskTypeConfigurationException("Keyword value has not been configured");
                    }

                    // A one-element string array lets the literal value go through the same
                    // matching loop as property values. For example, a KeywordValue of "ABC"
                    // becomes ["ABC"].
                    keywordValues = Array.CreateInstance(typeof(string), 1);
                    keywordValues.SetValue(config.KeywordValue, 0);
                }

                if (keywordValues != null && keywordValues.Length > 0)
                {
                    // Every keyword of the type is tested against every value, so three keywords
                    // and two values mean six comparisons.
                    foreach (IKeyword deleteKeyword in item.GetKeywordsOfType(keywordType))
                    {
                        // loop through each value that we need to match for deletion
                        foreach (object testValue in keywordValues)
                        {
                            // Each value is turned into a string, because the comparison takes
                            // text whatever type the property held.
                            string valueToTest = Convert.ToString(testValue);
                            // The cast needs the keyword object to be the concrete Keyword class;
                            // any other IKeyword implementation throws InvalidCastException here.
                            // The comparison is always IsEqual, using the configured currency
                            // format.
                            if (WorkflowUtils.CompareKeyword(
                                    session,
                                    (Keyword)deleteKeyword,
                                    OperatorType.IsEqual,
                                    valueToTest,
                                    allowWildcards,
                                    config.CurrencyFormatID,
                                    true))
                            {
                                args.WorkflowTrace.Write(
                                        "Attempting to delete keyword of type '" + deleteKeyword.KeywordType.NameLocalized +
                                        "' with value of '" + deleteKeyword.GetLocalizedString() + "' " +
                                        string.Format(
                                                "(operator: {0}; allow wildcard: {1})",
                                                OperatorType.IsEqual,
                                                config.AllowWildcards));

                                // SetBlank clears the value on the item. The change is saved by
                                // StoreDocument below.
                                deleteKeyword.SetBlank();
                                deletedCount++;
                            }
                        }
                    }
                }

                // The item is stored, keywords only, when at least one keyword was blanked, so
                // unchanged items are not written. Otherwise the trace records that nothing was
                // deleted.
                if (deletedCount > 0)
                {
                    WorkflowServerUtils.StoreDocument(session, item, StorageType.SqlDatabase, StorageOptions.KeywordsOnly, true);
                    args.LastExecutionStatus = LastExecutionStatus.Success;
                }
                else
                {
                    args.WorkflowTrace.Write(
                            string.Format(
                            "No keyword of type '{0}' has been deleted " +
                            " (operator: {1}; allow wildcard: {2})",
                            keywordType.NameLocalized,
                            OperatorType.IsEqual,
                            config.AllowWildcards));
                }
            }

            return ExecutionResult.None;
        }
    }
}

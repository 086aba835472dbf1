using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.Keywords;
using Meldanix.Workflow.Core.Tasks;
using Meldanix.Workflow.Core.UnityLifeCycles;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Rules.CheckKeywordValue;

namespace Meldanix.Workflow.Core.Tasks.Rules.CheckKeywordValue
{
    /// <summary>
    /// The Check Keyword Using Rule Task
    /// </summary>
    internal class Execution : ExecutionBase<TaskConfiguration, IWorkItemWithKeywords>
    {
        private readonly ITaskExecutionUtils _taskExecutionUtils;

        /// <summary>
        /// Initializes a new instance of the CheckKeywordValue.Execution class
        /// </summary>
        /// <param name="taskExecutionUtils">Ensures the parameter is not null.</param>
        public Execution(ITaskExecutionUtils taskExecutionUtils)
        {
            Guard.VerifyArgumentNotNull(taskExecutionUtils, "taskExecutionUtils");
            _taskExecutionUtils = taskExecutionUtils;
        }

        /// <summary>
        /// Executes the CheckKeywordRule Task for the given queue and item
        /// </summary>
        /// <param name="session">The ISession instance for API calls. Ensures the parameter is not null.</param>
        /// <param name="item">The IWorkItemWithKeywords instance to check. Ensures the parameter is not null.</param>
        /// <param name="queue">This instance will be null</param>
        /// <param name="configuration">The TaskConfiguration instance to get task configuration from. Ensures the parameter is not null.</param>
        /// <param name="args">The ITaskExecutionArgs instance containing the current state of the task. Ensures the parameter is not null.</param>
        /// <returns>True if the keywords of the item match the configured values, otherwise false.</returns>
        /// <exception cref="Meldanix.Workflow.Tasks.TaskTypeConfigurationException">
        /// No keyword type is configured.
        /// </exception>
        public override ExecutionResult Execute(ISession session, IWorkItemWithKeywords item, IQueue queue, TaskConfiguration configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(item, "item");
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(configuration, "configuration");
            Guard.VerifyArgumentNotNull(args, "args");
            ExecutionResult result = ExecutionResult.False;
            // Without a related configuration, the item itself is checked. With one, only related
            // items are checked and the first True wins. If there are no related items, the result
            // stays False.
            if (configuration.RelatedConfiguration == null)
            {
                result = InternalExecute(session, item, configuration, args);
            }
            else
            {
                using (var itr = _taskExecutionUtils.WorkItems.GetRelatedItems(session, item, true, args, configuration.RelatedConfiguration))
                {
                    while (itr.MoveNext())
                    {
                        // Each related item is converted to its keyword form before checking,
                        // since the iterator yields plain work items.
                        result = InternalExecute(session, _taskExecutionUtils.WorkItems.GetWorkItemAs<IWorkItemWithKeywords>(itr.Current), configuration, args);
                        if (result == ExecutionResult.True)
                        {
                            break;
                        }
                    }
                }
            }

            return result;
        }

        private ExecutionResult InternalExecute(ISession session, IWorkItemWithKeywords item, TaskConfiguration configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(item, "item");
            Guard.VerifyArgumentNotNull(configuration, "configuration");
            Guard.VerifyArgumentNotNull(args, "args");
            // None marks that no keyword decided the outcome yet. It becomes False for
            // operators other than NotEquals when nothing matches.
            ExecutionResult checkStatus = ExecutionResult.None;
            // The keyword type check runs per item, so it only throws once there is an item to
            // check, including each related item.
            if (configuration.KeywordTypeID <= 0)
            {
                throw new TaskTypeConfigurationException("No keyword type has been configured");
            }
            IEnumerable<String> compareValues = configuration.KeywordValues;
            OperatorType candidateOperator = configuration.Operator;
            bool allowWildCard = configuration.AllowWildcards;
            long currencyFormat = configuration.CurrencyFormat;
            var keywordsToCompareAgainst = item.GetKeywordsOfType(Meldanix.Common.Core.Keywords.KeywordType.FromID(session.DataSourceName, configuration.KeywordTypeID));
            foreach (Keyword keyword in keywordsToCompareAgainst)
            {
                // Blank keywords are skipped entirely, so they neither pass nor fail a NotEquals
                // check.
                if (!keyword.IsBlank)
                {
                    var kwType = keyword.KeywordType;
                    // This tracks whether every configured value compared true for this keyword,
                    // which is what NotEquals requires.
                    var isAllOperator = true;
                    foreach (String compareValue in compareValues)
                    {
                        var isValidValue = true;
                        var valueToCompare = compareValue;
                        // If the KW to compare is masked then we need
                        // to remove the mask and compare on the raw data
                        if (kwType.Masked)
                        {
                            var tryUnmask = true;
                            // Check to see if the config keyword passed into the rule has a wildcard in
                            // it.  This means we have to skip unmasking, as we're not doing an exact 
                            // comparison.  The masking comparison logic will handle removing the mask
                            // if the wildcard value matches.
                            if (allowWildCard)
                            {
                                // Under wildcards, '*' or '?' in a value means it is not an exact
                                // value, so it is left masked.
                                if (valueToCompare.Contains('*') || valueToCompare.Contains('?'))
                                {
                                    tryUnmask = false;
                                }
                            }
                            if (tryUnmask)
                            {
                                // If we are not able to parse the search criteria into a masked string, there
                                // are 2 options:
                                //   1) they just passed in a value that is invalid for the mask (ex: masked value is 55, and they passed I)
                                //   2) they passed in an unmasked value that isn't compatible with the mask
                                // There is no known way to determine which situation happened, and semantically they are the same with regard
                                // to how we evaluate the rule: they didn't pass in a valid value for the keyword, so we should evaluate to false
                                var maskedSearchCriteria = kwType.MaskedString;
                                args.WorkflowTrace.Write($"Attempting to remove mask from value {valueToCompare} to compare against keyword type [{kwType.ID}] {kwType.Name} (Mask is '{maskedSearchCriteria.Mask}' - '{maskedSearchCriteria.Static}')");
                                // A value that does not fit the mask can never match. It is marked
                                // invalid and counts as a failed comparison.
                                if (!maskedSearchCriteria.TrySetValue(valueToCompare, Meldanix.Common.Core.MaskedString.Format.RawValue))
                                {
                                    args.WorkflowTrace.Write("The value to compare to does not match the mask.  The mask may have changed since the action/rule was configured.  Evaluating to false");
                                    isValidValue = false;
                                }
                                else if (!kwType.StoreMask)
                                {
                                    // This is a mask store options off kw - compare against the raw value.  Otherwise leave the value
                                    // (with mask) inline because we compare that to what is stored inside the keyword
                                    String unMaskedValue = null;
                                    // For keywords stored without their mask, the database form of
                                    // the value is compared instead of the masked form.
                                    if (maskedSearchCriteria.TryGetString(Meldanix.Common.Core.MaskedString.Format.Database, ref unMaskedValue))
                                    {
                                        valueToCompare = unMaskedValue;
                                        args.WorkflowTrace.Write($"Unmasked value is {valueToCompare}");
                                    }
                                    else
                                    {
                                        args.WorkflowTrace.Write($"Failed to remove mask, evaluating to false");
                                        isValidValue = false;
                                    }
                                }
                            }
                        }

                        bool compareStatus = false;
                        if (isValidValue)
                        {
                            compareStatus = WorkflowUtils.CompareKeyword(session, keyword, candidateOperator, valueToCompare, allowWildCard, currencyFormat, true);
                        }
                        if (compareStatus)
                        {
                            if (candidateOperator == OperatorType.NotEquals)
                            {
                                // Under NotEquals a passing value keeps checking the rest, since
                                // all of them must pass.
                                continue;
                            }
                            else
                            {
                                // For other operators the first matching value is enough for this
                                // keyword and for the whole item.
                                checkStatus = ExecutionResult.True;
                                break;
                            }
                        }
                        else
                        {
                            isAllOperator = false;
                        }
                    }

                    if (candidateOperator == OperatorType.NotEquals)
                    {
                        // Under NotEquals each non-blank keyword must pass every value. The first
                        // keyword that fails ends the loop with False.
                        checkStatus = isAllOperator ? ExecutionResult.True : ExecutionResult.False;
                        if (checkStatus == ExecutionResult.False)
                        {
                            break;
                        }
                        else
                        {
                            continue;
                        }
                    }

                    if (checkStatus == ExecutionResult.True)
                    {
                        break;
                    }
                }
            }

            // When NotEquals found no non-blank keyword to test, nothing differs, so it counts as
            // True. For other operators nothing matched, so it counts as False.
            if (checkStatus == ExecutionResult.None)
            {
                checkStatus = candidateOperator == OperatorType.NotEquals ? ExecutionResult.True : ExecutionResult.False;
            }

            return checkStatus;
        }
    }
}

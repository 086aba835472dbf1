/*
 * Adds a configured whole-number amount to keyword values, either on the work item or on each
 * related item a configured search finds, and stores each item that changed. Execute checks the
 * configuration and turns a decrement into a negative amount. It then passes each target item to
 * InternalExecute. InternalExecute either shifts the document date for one negative system keyword
 * type ID, or walks every keyword of the configured type. It converts each value by data type,
 * checks ranges and writes a warning trace for each value it cannot change.
 * args.LastExecutionStatus starts at Failed and becomes Success only after a change is stored or,
 * on the related path, after at least one related item is visited.
 */
namespace Meldanix.Workflow.Core.Tasks.Actions.IncrementDecrementKeyword
{
    using System;
    using Meldanix.Unity.Workflow;
    using Meldanix.Workflow.CLI.Services;
    using Meldanix.Workflow.Shared;
    using Meldanix.Workflow.Tasks;
    using Meldanix.Workflow.Tasks.Actions.IncrementDecrementKeyword;

    /// <summary>
    /// Represents the execution functionality for the IncrementDecrementKeyword task type.
    /// </summary>
    /// <seealso cref="Meldanix.Workflow.Core.Tasks.ExecutionBase{TaskConfiguration, IWorkItemWithKeywords}" />
    internal class Execution : ExecutionBase<TaskConfiguration, IWorkItemWithKeywords>
    {
        /// <summary>
        /// Supplies three things: the read-only keyword check, the related-item search, and the
        /// conversion of each search result into a work item that carries keywords.
        /// </summary>
        private readonly ITaskExecutionUtils _taskExecutionUtils;
        /// <summary>
        /// Parses String, Phone, PersonName and Card keyword text as a 64-bit integer, before the
        /// double fallback is tried.
        /// </summary>
        private readonly IConvertService _convertService;

        /// <summary>
        /// The max value for a NUMERIC(9)
        /// </summary>
        private const long _maxNumeric9 = 999999999;

        /// <summary>
        /// The maximum NUMERIC(20)
        /// </summary>
        private static readonly decimal _maxNumeric20 = 99999999999999999999M;

        /// <summary>
        /// The minimum NUMERIC(9)
        /// </summary>
        private const long _minNumeric9 = -99999999;

        /// <summary>
        /// The minimum NUMERIC(20)
        /// </summary>
        private static readonly decimal _minNumeric20 = -9999999999999999999M;

        public Execution(ITaskExecutionUtils taskExecutionUtils, IConvertService convertService)
        {
            Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
            Guard.VerifyArgumentNotNull(convertService, nameof(convertService));
            _taskExecutionUtils = taskExecutionUtils;
            _convertService = convertService;
        }

        /// <summary>
        /// Task execution for increment/decrement keyword task.
        /// </summary>
        /// <param name="session">server session object</param>
        /// <param name="item">work item object</param>
        /// <param name="queue">current queue</param>
        /// <param name="configuration">task configuration object</param>
        /// <param name="args">processing argument object</param>
        /// <returns>
        ///   <see cref="ExecutionResult.None"/> if never used due to how task processing works, may include the following sub-fields
        ///      <list>
        ///         <item>
        ///            <see cref="ExecutionResult.OutcomeId"/> indicates which outcome (aka transition) the execution result was
        ///         </item>
        ///         <item>
        ///            <see cref="ExecutionResult.TargetFilePath"/> identifies sub-extraction of stored document with values
        ///         </item>
        ///         <item>
        ///            <see cref="ExecutionResult.TargetFileExtension"/> extension type for the target file
        ///         </item>
        ///      </list>
        /// </returns>
        public override ExecutionResult Execute(Meldanix.ISession session, IWorkItemWithKeywords item, IQueue queue, TaskConfiguration configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            // queue is not read anywhere in this task.
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));

            // Zero means no keyword type was chosen. Negative IDs go on to InternalExecute, which
            // handles them as system keyword types; positive IDs are handled as ordinary keyword
            // types.
            if (configuration.KeywordTypeID == 0)
            {
                throw new TaskTypeConfigurationException("Keyword type has not been configured");
            }

            // Amount can be negative to decrement - negate it if
            // task is configured to decrement
            long amount = configuration.Amount;
            // Example: Amount 5 with Increment false gives -5, so every later step just adds
            // amount whatever the direction. Increment is still passed on, but only to word the
            // trace messages.
            if (!configuration.Increment)
                amount = -amount;

            ExecutionResult returnResult = ExecutionResult.None;
            // Status defaults to Failed, so any path that changes nothing reports failure, such as
            // read-only keywords or a search with no results.
            args.LastExecutionStatus = LastExecutionStatus.Failed;

            // Without a related-item configuration only the current item is changed. With one, the
            // current item is left untouched and only the search results are changed.
            if (configuration.RelatedConfiguration == null)
            {
                // When the item's keywords are read-only, InternalExecute is not called, the
                // status stays Failed and None is returned.
                if (!_taskExecutionUtils.Keywords.CheckIfKeywordsAreReadOnly(item, args))
                    returnResult = InternalExecute(session, item, amount, configuration.Increment, args, configuration);
            }
            else
            {
                // The using block disposes the search results once every related item has been
                // handled.
                using (var searchResults = _taskExecutionUtils.WorkItems.GetRelatedItems(session, item, false, args, configuration.RelatedConfiguration))
                {
                    bool found = false;
                    // Each related item gets its own InternalExecute call, which stores that item
                    // on its own when it changed. The value that call returns is not kept.
                    while (searchResults.MoveNext())
                    {
                        found = true;
                        InternalExecute(session, _taskExecutionUtils.WorkItems.GetWorkItemAs<IWorkItemWithKeywords>(searchResults.Current), amount, configuration.Increment, args, configuration);
                    }

                    // Each InternalExecute call rewrites the status. After the loop it is set here
                    // from whether the search returned at least one item, whatever those calls
                    // reported.
                    if (found)
                        args.LastExecutionStatus = LastExecutionStatus.Success;
                }
            }
            // Always None: the direct path's InternalExecute returns None, and results on the
            // related path are not kept.
            return returnResult;
        }

        /// <summary>
        /// Applies amount to one item and returns None. Changes are gathered across all matching
        /// keywords, so the item is stored at most once per call. increment only picks the wording
        /// of trace messages, since amount already carries the sign.
        /// </summary>
        private ExecutionResult InternalExecute(Meldanix.ISession session, IWorkItemWithKeywords item, long amount, bool increment, Meldanix.Workflow.Tasks.ITaskExecutionArgs args, TaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.DoNotVerify(amount);
            Guard.VerifyArgumentNotNull(args, nameof(args));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            var changes = false;
            // Reset for each item, so on the related path one item's success does not carry over
            // into the next item's result.
            args.LastExecutionStatus = LastExecutionStatus.Failed;

            //In the case of a system keyword (deemed as an invalid Meldanix system keyword) we need to execute operations differently since this
            //is not the actual Increment/Decremen task type. We are maintaning this goof to preserve backwards compatibility for a legacy scenario.
            if(configuration.KeywordTypeID < 0)
            {
                //This is the System Keyword Type ID for Document Date
                if(configuration.KeywordTypeID == -6)
                {
                    try
                    {
                        //This will throw an ArgumentOutOfRangeException if this returns an invalid date
                        var newDocDate = item.Date.AddDays(amount);
                        // The date is assigned only after AddDays succeeds, so a failed add leaves
                        // item.Date as it was and records no change.
                        item.Date = newDocDate;
                        args.WorkflowTrace.Write($"{(increment ? "Increment" : "Decrement")} document date by {amount} days");
                        changes = true;
                    }
                    catch (ArgumentOutOfRangeException)
                    {
                        args.WorkflowTrace.Write(WorkflowTraceLevel.Warning,
                                $"Increment/decrement Document Date Keyword Type [{configuration.KeywordTypeID}] Value [{item.Date}]" +
                                $" by Amount [{amount}] Failed: New value would be invalid");
                    }
                }
                else
                {
                    // Any other negative ID throws, and nothing in this class catches it, so the
                    // task ends with this exception.
                    throw new System.InvalidOperationException($"Increment/decrement System Keyword Type [{configuration.KeywordTypeID}] Failed: Invalid System Keyword Type");
                }
            }
            else
            {
                // The keyword type is resolved in the session's data source. Every keyword of that
                // type on the item is then handled on its own.
                var keywordType = Meldanix.Common.Core.Keywords.KeywordType.FromID(session.DataSourceName, configuration.KeywordTypeID);
                foreach (var keyword in item.GetKeywordsOfType(keywordType))
                {
                    // A blank keyword has nothing to add to, so it is skipped with a warning. The
                    // other keywords are still processed.
                    if (keyword.IsBlank)
                    {
                        args.WorkflowTrace.Write(WorkflowTraceLevel.Warning,
                            "Will not increment/decrement Keyword Type [{0}][{1}]: Current value is blank",
                            keyword.KeywordType.ID,
                            keyword.KeywordType.Name);
                        continue;
                    }

                    // success records whether this keyword's value was actually set. Cases that
                    // break early, and the catch blocks, leave it false, so no change is counted.
                    bool success = false;
                    try
                    {
                        switch (keyword.DataType)
                        {
                            //Other/File/Currency - unsupported operations
                            case Meldanix.Keywords.KeywordDataType.Other:
                            case Meldanix.Keywords.KeywordDataType.File:
                            case Meldanix.Keywords.KeywordDataType.Currency:
                                // These types are accepted but left unchanged, and no trace is
                                // written for them.
                                break;

                            case Meldanix.Keywords.KeywordDataType.Integer:
                                var longValue = keyword.GetValue<long>();

                                // Example: 999999998 plus 5 gives 1000000003, which is above the
                                // upper bound, so a warning is written and the keyword keeps its
                                // old value.
                                longValue += amount;

                                //Ensure we are not increasing/decreasing over the max/min numeric 9. Write a warning if any are met
                                if (longValue < _minNumeric9 || longValue > _maxNumeric9)
                                {
                                    args.WorkflowTrace.Write(WorkflowTraceLevel.Warning,
                                            $"Increment/decrement Keyword Type [{keyword.KeywordType.ID}][{keyword.KeywordType.Name}] Value [{keyword.GetLocalizedString()}]" +
                                            $" by Amount [{amount}] Failed: New Value [{longValue}] invalid");
                                    break;
                                }

                                keyword.SetValue(longValue);
                                success = true;

                                break;

                            case Meldanix.Keywords.KeywordDataType.String:
                            case Meldanix.Keywords.KeywordDataType.Phone:
                            case Meldanix.Keywords.KeywordDataType.PersonName:
                            case Meldanix.Keywords.KeywordDataType.Card:

                                var value = keyword.GetValue<string>();
                                // If the integer parse throws FormatException or
                                // OverflowException, success stays false and the same text is
                                // retried as a double below. Any other exception goes to the outer
                                // handlers.
                                try
                                {
                                    longValue = _convertService.ToInt64(value);

                                    longValue += amount;
                                    // The result is written back as text because these keyword
                                    // types hold strings. Example: "12" with amount -3 becomes
                                    // "9".
                                    keyword.SetValue(longValue.ToString());
                                    success = true;
                                }
                                catch (FormatException)
                                {
                                }
                                catch (OverflowException)
                                {
                                }
                                if (success)
                                    break;

                                //Too large for Int64, try double.
                                var floatValue = Convert.ToDouble(value);
                                floatValue += amount;
                                keyword.SetValue(floatValue.ToString());
                                success = true;
                                break;

                            case Meldanix.Keywords.KeywordDataType.Monetary:
                                // Monetary values are handled as double, and unlike Integer and
                                // Float they get no range check.
                                var monetaryValue = keyword.GetValue<double>();
                                monetaryValue += amount;
                                keyword.SetValue(monetaryValue);
                                success = true;
                                break;

                            case Meldanix.Keywords.KeywordDataType.Float:
                            case Meldanix.Keywords.KeywordDataType.Financial:
                                var decimalValue = keyword.GetValue<decimal>();
                                // decimal addition throws OverflowException instead of wrapping,
                                // and the outer catch reports it. Float results are also held to
                                // the NUMERIC(20) bounds, while Financial results are not.
                                decimalValue += amount;
                                if (keyword.DataType == Meldanix.Keywords.KeywordDataType.Float)
                                {
                                    if (decimalValue < _minNumeric20 || decimalValue > _maxNumeric20)
                                    {
                                        args.WorkflowTrace.Write(WorkflowTraceLevel.Warning,
                                                $"Increment/decrement Keyword Type [{keyword.KeywordType.ID}][{keyword.KeywordType.Name}] Value [{keyword.GetLocalizedString()}]" +
                                                $" by Amount [{amount}] Failed: New Value [{decimalValue}] invalid");
                                        break;
                                    }
                                }
                                keyword.SetValue(decimalValue);
                                success = true;
                                break;

                            case Meldanix.Keywords.KeywordDataType.Time:
                                var timeSpanValue = keyword.GetValue<TimeSpan>();
                                // Time values move by whole days, e.g. amount 2 adds 48 hours. A
                                // result beyond TimeSpan's range throws OverflowException, which
                                // is caught below.
                                timeSpanValue += TimeSpan.FromDays(amount);
                                keyword.SetValue(timeSpanValue);
                                success = true;
                                break;

                            case Meldanix.Keywords.KeywordDataType.Date:
                            case Meldanix.Keywords.KeywordDataType.DateTime:
                                Meldanix.IBusinessCalendar calendar = null;
                                // With UseCalendar set, a missing or unresolved calendar throws a
                                // configuration exception. This method does not catch it, so the
                                // whole task ends. The calendar is looked up again for each Date
                                // or DateTime keyword.
                                if (configuration.UseCalendar)
                                {
                                    //We only use a calendar if CalendarID is set
                                    if (configuration.CalendarID > 0)
                                    {
                                        calendar = Meldanix.Core.BusinessCalendars.BusinessCalendar.FromID(session.DataSourceName, configuration.CalendarID);
                                    }

                                    if (calendar == null)
                                    {
                                        throw new TaskTypeConfigurationException("Invalid Calendar configured");
                                    }
                                }

                                var dateValue = keyword.GetValue<DateTime>();
                                if (calendar != null)
                                {
                                    // With a calendar, the date moves by the calendar's business
                                    // days. Without one, plain calendar days are added.
                                    dateValue = calendar.AddBusinessDays(dateValue, amount);
                                }
                                else
                                {
                                    //This will throw an ArgumentOutOfRangeException if this returns an invalid date
                                    dateValue = dateValue.AddDays(amount);
                                }
                                keyword.SetValue(dateValue);
                                success = true;
                                break;

                            default:
                                // An unrecognized data type throws InvalidOperationException,
                                // which none of the catches below handle. Any remaining keywords
                                // are not processed and nothing is stored.
                                throw new System.InvalidOperationException($"Increment/decrement Keyword Type [{keyword.KeywordType.ID}] {keyword.KeywordType.Name} " +
                                        $"Failed: Keyword has invalid data type: {keyword.DataType}");
                        }
                    }
                    catch (FormatException)
                    {
                        // Each catch writes a warning and lets the loop go on to the next keyword,
                        // so one bad value does not block the others.
                        args.WorkflowTrace.Write(WorkflowTraceLevel.Warning,
                                $"Increment/decrement Keyword Type [{keyword.KeywordType.ID}][{keyword.KeywordType.Name}] Value [{keyword.GetLocalizedString(Meldanix.Keywords.ForceSecurityMask.DoNotForce)}]" +
                                $" by Amount [{amount}] Failed: Current Value invalid");
                    }
                    catch (OverflowException)
                    {
                        args.WorkflowTrace.Write(WorkflowTraceLevel.Warning,
                                $"Increment/decrement Keyword Type [{keyword.KeywordType.ID}][{keyword.KeywordType.Name}] Value [{keyword.GetLocalizedString()}]" +
                                $" by Amount [{amount}] Failed: New value would be invalid");
                    }
                    catch (ArgumentOutOfRangeException)
                    {
                        args.WorkflowTrace.Write(WorkflowTraceLevel.Warning,
                                $"Increment/decrement Keyword Type [{keyword.KeywordType.ID}][{keyword.KeywordType.Name}] Value [{keyword.GetLocalizedString(Meldanix.Keywords.ForceSecurityMask.DoNotForce)}]" +
                                $" by Amount [{amount}] Failed: New value would be out of range");
                    }

                    if (success)
                    {
                        // The trace reads the keyword after SetValue, so it shows the new value.
                        args.WorkflowTrace.Write($"{(increment ? "Increment" : "Decrement")} keyword value to '{keyword.LocalizedStringWithSecurityMasking}' of type {keyword.KeywordType.NameLocalized}(#{keyword.KeywordType.ID}) by {amount}");
                        changes = true;
                    }
                }
            }

            if (changes)
            {
                // The item is stored once, and only when at least one value changed. The status
                // becomes Success only after that store returns.
                Meldanix.Core.WorkflowServerUtils.StoreDocument(session, item, Meldanix.Core.StorageType.SaveOption, Meldanix.Core.StorageOptions.IndexingOnly, true);
                //Successful increment/decrement of keyword
                args.LastExecutionStatus = LastExecutionStatus.Success;
            }

            return ExecutionResult.None;
        }
    }
}

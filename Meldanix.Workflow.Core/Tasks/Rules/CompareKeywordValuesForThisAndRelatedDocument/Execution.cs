namespace Meldanix.Workflow.Core.Tasks.Rules.CompareKeywordValuesForThisAndRelatedDocument
{
    using System.Collections.Generic;

    using Meldanix.Common.Core;
    using WorkflowUtils = Meldanix.Workflow.Core.WorkflowUtils;
    using Meldanix.Keywords;
    using Meldanix.Workflow;
    using Meldanix.Workflow.PropertyBags;
    using Meldanix.Workflow.Services;
    using Meldanix.Workflow.Shared;
    using Meldanix.Workflow.Tasks;
    using Meldanix.Workflow.Tasks.Rules.CompareKeywordValuesForThisAndRelatedDocument;
    using Microsoft.Extensions.Logging;

    using TaskConfiguration = Meldanix.Workflow.Tasks.Rules.CompareKeywordValuesForThisAndRelatedDocument.TaskConfiguration;

    /// <summary>
    /// Execution class containing all of logic for doing what the task is supposed to do.
    /// </summary>
    internal class Execution : ExecutionBase<TaskConfiguration, IWorkItemWithKeywords>
    {
        /// <summary>
        /// Holds the task execution utilities service.
        /// </summary>
        private readonly ITaskExecutionUtils _taskExecutionUtils;

        /// <summary>
        /// Holds a property bag service instance.
        /// </summary>
        private readonly IPropertyBagService _propertyBagService;

        /// <summary>
        /// Initializes a new instance of the <see cref="Execution" /> class.
        /// </summary>
        /// <param name="taskExecutionUtils">
        /// Task execution utilities service.
        /// </param>
        /// <param name="propertyBagService">
        /// Property bag service instance.
        /// </param>
        /// <requires name="taskExecutionUtils" type="ITaskExecutionUtils">not null</requires>
        /// <requires name="propertyBagService" type="IPropertyBagService">not null</requires>
        public Execution(ITaskExecutionUtils taskExecutionUtils, IPropertyBagService propertyBagService)
        {
            // Validate arguments
            Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
            Guard.VerifyArgumentNotNull(propertyBagService, nameof(propertyBagService));

            // Save off variables
            this._taskExecutionUtils = taskExecutionUtils;
            this._propertyBagService = propertyBagService;
        }

        /// <summary>
        /// Execute the task.
        /// </summary>
        /// <param name="session">The ISession to be used for the execution and querying of data.</param>
        /// <param name="item">the work item to execute the task on</param>
        /// <param name="queue">the queue the work item was routed to</param>
        /// <param name="configuration">Task configuration data</param>
        /// <param name="args">the task execution arguments.</param>
        /// <returns>True if the keyword values of this and a related work item match</returns>
        /// <requires name="session">known to be valid</requires>
        /// <requires name="item">known to be valid</requires>
        /// <requires name="queue">known to be valid</requires>
        /// <requires name="configuration">known to be valid</requires>
        /// <requires name="args">known to be valid</requires>
        /// <ensures>Task executes as configured</ensures>
        public override ExecutionResult Execute(ISession session, IWorkItemWithKeywords item, IQueue queue, TaskConfiguration configuration, ITaskExecutionArgs args)
        {
            // Validate Arguments
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));

            // Set default result
            ExecutionResult executionResult = ExecutionResult.False;

            // Get the primary keyword type
            long primaryKeywordTypeId = this.GetKeywordTypeID(session, item, configuration, args, true);
            // Zero means no keyword type could be resolved, either because none was configured or
            // because the property value named no known keyword; both cases are treated as a
            // configuration fault and stop the rule, not as a false result.
            if (primaryKeywordTypeId == 0)
            {
                throw new TaskTypeConfigurationException("Primary keyword type has not been configured");
            }

            // Get the related keyword type
            long relatedKeywordTypeId = this.GetKeywordTypeID(session, item, configuration, args, false);
            // The related keyword type is resolved separately and may come from a different source
            // than the primary one, so it gets its own zero check and message.
            if (relatedKeywordTypeId == 0)
            {
                throw new TaskTypeConfigurationException("Related keyword type has not been configured");
            }

            // Get the values of the primary keyword type
            IEnumerable<object> primaryKwValues = this._taskExecutionUtils.Keywords.GetWorkItemKeywordValues(session, item, primaryKeywordTypeId, true);

            // Determine if the primary keyword type holds text
            bool isStringKw = false;
            // Case-insensitive comparison applies only when the primary type is a string or text
            // keyword; the related type's data type is not consulted for this flag.
            var primaryKwtype = item.KeywordTypes.Find(primaryKeywordTypeId);
            if (primaryKwtype != null &&
                (primaryKwtype.DataType == KeywordDataType.STRING_KEYWORD ||
                 primaryKwtype.DataType == KeywordDataType.TEXT_KEYWORD))
            {
                isStringKw = true;
            }

            // Currency handling applies when either side is a currency or whole currency keyword,
            // so a currency related type switches the comparison even if the primary type is not
            // currency.
            bool isCurrencyKw = primaryKwtype != null &&
                (primaryKwtype.DataType == KeywordDataType.CURRENCY_KEYWORD ||
                 primaryKwtype.DataType == KeywordDataType.WHOLE_CURRENCY_KEYWORD);

            if (!isCurrencyKw)
            {
                // The related type is looked up in the primary item's keyword type collection; if
                // it is not found there, the related side cannot switch on currency handling.
                var relatedKeywordType = item.KeywordTypes.Find(relatedKeywordTypeId);
                isCurrencyKw = relatedKeywordType != null &&
                    (relatedKeywordType.DataType == KeywordDataType.CURRENCY_KEYWORD ||
                     relatedKeywordType.DataType == KeywordDataType.WHOLE_CURRENCY_KEYWORD);
            }

            // With no primary values there is nothing to compare, so the related items are never
            // fetched and the result stays False.
            if (primaryKwValues.HasItems())
            {
                // The enumerator is disposed when the block exits, including when a match breaks
                // out of the loop early.
                using (var relatedItems = this._taskExecutionUtils.WorkItems.GetRelatedItems(session, item, true, args, configuration.RelatedConfiguration))
                {
                    while (relatedItems.MoveNext())
                    {
                        args.WorkflowTrace.Write("Related work item: #{0}", relatedItems.Current.ID);

                        // Compare the currency keyword
                        if (isCurrencyKw)
                        {
                            // Currency values go through a dedicated comparison instead of the
                            // generic pairwise loop below, and its result replaces the running
                            // result for each related item.
                            executionResult = this._taskExecutionUtils.CompareCurrencyKeywordValues(
                                session,
                                item,
                                primaryKeywordTypeId,
                                this._taskExecutionUtils.WorkItems.GetWorkItemAs<IWorkItemWithKeywords>(relatedItems.Current),
                                relatedKeywordTypeId,
                                configuration.OperatorType);

                            // The first related item whose currency comparison is True ends the
                            // search; otherwise the next related item is tried and may still turn
                            // the result to True.
                            if (executionResult == ExecutionResult.True)
                            {
                                break;
                            }

                            // Skips the generic keyword comparison, which is only for non-currency
                            // types.
                            continue;
                        }

                        // Get the related keyword values
                        var relatedKwValues = this._taskExecutionUtils.Keywords.GetWorkItemKeywordValues(
                            session,
                            this._taskExecutionUtils.WorkItems.GetWorkItemAs<IWorkItemWithKeywords>(relatedItems.Current),
                            relatedKeywordTypeId,
                            true);

                        // An empty related value list only writes a trace; the nested loop below
                        // then runs zero times, so this related item cannot make the rule pass.
                        if (!relatedKwValues.HasItems())
                        {
                            args.WorkflowTrace.Write("Related work item #{0} does not have any keyword of type #{1}", relatedItems.Current.ID, relatedKeywordTypeId);
                        }

                        // Perform comparisons with all values of the specified related work item
                        foreach (var primaryKwValue in primaryKwValues)
                        {
                            foreach (var relatedKwValue in relatedKwValues)
                            {
                                // The rule passes if any pair of primary and related values
                                // satisfies the operator, across all related items; for example
                                // primary values {5, 7} and related values {7} with an equals
                                // operator give True on the second primary value.
                                bool result = WorkflowUtils.CompareObjectValues(session, primaryKwValue, relatedKwValue, configuration.OperatorType, isStringKw);
                                args.WorkflowTrace.Write(
                                    "Compare '{0}' and '{1}': '{2}'\nOperator: '{3}'\nIgnoreCase: '{4}'",
                                    primaryKwValue,
                                    relatedKwValue,
                                    result,
                                    configuration.OperatorType,
                                    isStringKw);

                                if (result == true)
                                {
                                    executionResult = ExecutionResult.True;
                                    // Leaves only the inner loop; the check after it is needed to
                                    // stop the outer loop too.
                                    break;
                                }
                            }

                            if (executionResult == ExecutionResult.True)
                            {
                                // Leaves the primary value loop, but the related item loop keeps
                                // going; the True result cannot be undone there except by a later
                                // currency comparison, which does not happen for non-currency
                                // types.
                                break;
                            }
                        }
                    }
                }
            }
            else
            {
                // The related items are never read on this path, so no related-item trace lines
                // appear.
                args.WorkflowTrace.Write("Primary work item #{0} does not have any keyword of type #{1}", item.ID, primaryKeywordTypeId);
            }

            // Write trace that rule passed or not
            args.WorkflowTrace.Write("Rule evaluation result: {0}", executionResult == ExecutionResult.True);

            return executionResult;
        }

        /// <summary>
        /// Gets a keyword id from a task configuration.
        /// </summary>
        /// <param name="session">
        /// The ISession to be used for the execution and querying of a data
        /// </param>
        /// <param name="item">
        /// The work item to execute the task on.
        /// </param>
        /// <param name="configuration">
        /// Task configuration data.
        /// </param>
        /// <param name="args">
        /// The task execution arguments.
        /// </param>
        /// <param name="primary">
        /// Flag to determine if we are getting the primary keyword type.
        /// </param>
        /// <returns>
        /// A keyword id or 0 if none was found.
        /// </returns>
        /// <requires name="session">not null</requires>
        /// <requires name="item">not null</requires>
        /// <requires name="configuration">not null</requires>
        /// <requires name="args">not null</requires>
        /// <ensures>keyword id is returned</ensures>
        private long GetKeywordTypeID(ISession session, IWorkItemWithKeywords item, TaskConfiguration configuration, ITaskExecutionArgs args, bool primary)
        {
            // Validate args
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));

            long keywordTypeId = 0;

            // Get the configuration data depending on whether we are retrieving the primary or related keyword type
            // Determine if we are getting the primary keyword type
            bool isFromProperty = primary ? configuration.IsPrimaryKeywordTypeFromProperty : configuration.IsRelatedKeywordTypeFromProperty;
            // Both the fixed id and the property name are read up front; which one is used depends
            // only on the from-property flag.
            long keywordTypeID = primary ? configuration.PrimaryKeywordTypeID : configuration.RelatedKeywordTypeID;
            string propertyName = primary ? configuration.PrimaryKeywordTypePropertyName : configuration.RelatedKeywordTypePropertyName;

            // If we are not getting the keyword type from a property
            if (!isFromProperty)
            {
                // A fixed id of zero is returned as is, and the caller treats it as not
                // configured.
                keywordTypeId = keywordTypeID;
            }
            else
            {
                // Get the property bag
                IPropertyBag pb = this._taskExecutionUtils.PropertyBags.GetPropertyBag(session, configuration.PropertyBagType, item, args);

                string propValue;
                // When the property is missing, keywordTypeId stays 0 and the error below is
                // logged with whatever propValue holds.
                if (this._propertyBagService.TryGetProperty(pb, args.WorkflowTrace, propertyName, out propValue))
                {
                    // Check if the property holds a keyword name or a keyword id
                    // Try normal keyword first
                    if (!this.GetNormalKeywordFromPropValue(session.DataSourceName, propValue, out keywordTypeId))
                    {
                        // Try system keyword
                        this.GetSystemKeywordFromPropValue(session.DataSourceName, propValue, out keywordTypeId);
                    }
                }

                // If we still can't get a value then log it
                if (keywordTypeId == 0)
                {
                    // Log how sad we are
                    string message = "The value '" + propValue + "' of property " + propertyName + " does not contain a valid keyword name/id";
                    // Logged to the error viewer as well as the trace, since the caller then
                    // throws a configuration exception.
                    Meldanix.Logging.ErrorViewerWriter.Write(0, message, LogLevel.Error);
                    args.WorkflowTrace.Write(message);
                }
            }

            return keywordTypeId;
        }

        /// <summary>
        /// Tries to get normal keyword id from a property value.
        /// </summary>
        /// <param name="dataSourceName">
        /// Name of the data source.
        /// </param>
        /// <param name="propertyValue">
        /// The property value to check.
        /// </param>
        /// <param name="keywordTypeID">
        /// out for the keyword type id.
        /// </param>
        /// <returns>
        /// True if the property value was a valid keyword name or ID.
        /// </returns>
        /// <requires name="propertyValue">not null</requires>
        /// <requires name="keywordTypeID">not null</requires>
        private bool GetNormalKeywordFromPropValue(string dataSourceName, string propertyValue, out long keywordTypeID)
        {
            // Both strings must be non-null, so an unset property value throws instead of
            // returning false.
            Guard.VerifyArgumentNotNull(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentNotNull(propertyValue, nameof(propertyValue));

            keywordTypeID = 0;

            // Try first by name
            IKeywordType keywordType = Meldanix.Common.Core.Keywords.KeywordType.GetKeywordTypes(dataSourceName).Find(propertyValue);
            // A name match takes priority; a value is parsed as an id only when no keyword type
            // has that name, so a type named like a number wins over the type with that id.
            if (keywordType == null)
            {
                // Then try by ID
                if (long.TryParse(propertyValue, out keywordTypeID))
                {
                    keywordType = Meldanix.Common.Core.Keywords.KeywordType.FromID(dataSourceName, keywordTypeID);
                }
            }

            if (keywordType != null)
            {
                // Overwrites the parsed id with the found type's id, so a parsed id with no
                // matching type is never returned.
                keywordTypeID = keywordType.ID;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Tries to get a system keyword id from a property value.
        /// </summary>
        /// <param name="dataSourceName">
        /// Name of the data source.
        /// </param>
        /// <param name="propertyValue">
        /// The property value to check.
        /// </param>
        /// <param name="keywordTypeID">
        /// out for the keyword type id.
        /// </param>
        /// <returns>
        /// True if the property value was a valid keyword name or ID.
        /// </returns>
        /// <requires name="propertyValue">not null</requires>
        /// <requires name="keywordTypeID">not null</requires>
        private bool GetSystemKeywordFromPropValue(string dataSourceName, string propertyValue, out long keywordTypeID)
        {
            Guard.VerifyArgumentNotNull(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentNotNull(propertyValue, nameof(propertyValue));

            keywordTypeID = 0;

            // Try by ID for system keywords
            if (long.TryParse(propertyValue, out keywordTypeID) && System.Enum.IsDefined(typeof(DefaultKeywordTypes), keywordTypeID))
            {
                return true;
            }

            // TryParse may have put a parsed but undefined number in the out value; it is reset so
            // a failure always yields 0.
            keywordTypeID = 0;

            return false;
        }
    }
}

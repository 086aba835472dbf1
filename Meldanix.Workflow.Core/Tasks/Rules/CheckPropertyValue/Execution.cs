/*
 * Rule task that reads an array of values from a property bag and compares each one against a list
 * built from configured constants plus, optionally, values taken from the work item. Execute
 * fetches the bag and the named property, Execute_CompareKeywordAndConstValues builds the
 * comparison list and walks the property values, and CompareSingleValueToList tests one value
 * against the whole list. For NotEquals every property value must pass against every list value;
 * for any other operator one passing pair is enough. A missing property is written to the trace
 * and yields False.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Keywords;
using Meldanix.Types;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Rules.CheckPropertyValue;

namespace Meldanix.Workflow.Core.Tasks.Rules.CheckPropertyValue
{
    /// <summary>
    /// The Check Property Value by Rule Task
    /// </summary>
    // ReSharper disable UnusedMember.Global
    internal class Execution : ExecutionBase<TaskConfiguration, IWorkItem>
    {
        private readonly ITaskExecutionUtils _taskExecutionUtils;
        private readonly IPropertyBagService _propertyBagService;

        /// <summary>
        /// Initializes a new instance of the CheckPropertyValue.Execution class
        /// </summary>
        /// <param name="taskExecutionUtils">Ensures the parameter is not null.</param>
        /// <param name="propertyBagService">Ensures the parameter is not null.</param>
        public Execution(ITaskExecutionUtils taskExecutionUtils, IPropertyBagService propertyBagService)
        {
            Guard.VerifyArgumentNotNull(taskExecutionUtils, "taskExecutionUtils");
            Guard.VerifyArgumentNotNull(propertyBagService, "propertyBagService");
            _taskExecutionUtils = taskExecutionUtils;
            _propertyBagService = propertyBagService;
        }

        /// <summary>
        /// Executes the CheckPropertyValue Task for the given queue and item
        /// </summary>
        /// <param name="session">The ISession instance for API calls. Ensures the parameter is not null.</param>
        /// <param name="item">The IWorkItem instance to check. Ensures the parameter is not null.</param>
        /// <param name="queue">This instance will be null</param>
        /// <param name="configuration">The TaskConfiguration instance to get task configuration from. Ensures the parameter is not null.</param>
        /// <param name="args">The ITaskExecutionArgs instance containing the current state of the task. Ensures the parameter is not null.</param>
        /// <returns>True if the property value matches the configured values, otherwise false.</returns>
        /// <exception cref="Meldanix.Workflow.Tasks.TaskTypeConfigurationException">
        /// The PropertyName property on the configuration is null or empty.
        /// </exception>
        public override ExecutionResult Execute(ISession session, IWorkItem item, IQueue queue, TaskConfiguration configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(item, "item");
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(configuration, "configuration");
            Guard.VerifyArgumentNotNull(args, "args");
            // A blank or whitespace-only name is a configuration error, checked before any
            // property bag is loaded.
            if (string.IsNullOrWhiteSpace(configuration.PropertyName))
            {
                throw new TaskTypeConfigurationException("The Property Name was not set to a valid value");
            }

            // The bag is chosen by the configured PropertyBagType, using the item and the
            // execution args.
            IPropertyBag propertyBag = _taskExecutionUtils.PropertyBags.GetPropertyBag(session, configuration.PropertyBagType, item, args);
            ExecutionResult result = ExecutionResult.False;

            Array propertyValue;
            // When the property is absent the trace records it and the result stays False, even
            // for NotEquals.
            if (_propertyBagService.TryGetPropertyArray(propertyBag, configuration.PropertyName, out propertyValue))
            {
                if (Execute_CompareKeywordAndConstValues(session, item, propertyValue, configuration, args))
                {
                    result = ExecutionResult.True;
                }
            }
            else
            {
                args.WorkflowTrace.Write($"Action [{args.TaskID}] : property name '{configuration.PropertyName}' was not found in session");
            }

            return result;
        }

        private void AddDocumentKeywordValuesToList(ISession session, IWorkItem item, long keywordTypeID, List<object> valueList)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(item, "item");
            Guard.DoNotVerify(keywordTypeID);
            Guard.VerifyArgumentNotNull(valueList, "valueList");
            // -6 takes item.Date and -7 takes item.InitialDate instead of a keyword, and the time
            // of day is dropped so the value compares as a date only.
            if (keywordTypeID == -6 || keywordTypeID == -7)
            {
                var eDate = keywordTypeID == -6 ? item.Date : item.InitialDate;
                eDate = new DateTime(eDate.Year, eDate.Month, eDate.Day);
                valueList.Add(eDate);
                return;
            }

            // For any other ID the item is viewed as one with keywords and the raw value of each
            // keyword of that type is appended; if there are none, nothing is appended.
            IKeywordType keywordType = Meldanix.Common.Core.Keywords.KeywordType.FromID(session.DataSourceName, keywordTypeID);
            IWorkItemWithKeywords itemWithKeywords = _taskExecutionUtils.WorkItems.GetWorkItemAs<IWorkItemWithKeywords>(item);
            valueList.AddRange(itemWithKeywords.GetKeywordsOfType(keywordType).Select(k => (object)k.RawValue));
        }

        private bool CompareSingleValueToList(ISession session, object value, IList compareToValues, OperatorType operatorType, bool ignoreCase, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(value, "value");
            Guard.VerifyArgumentNotNull(compareToValues, "compareToValues");
            Guard.VerifyArgumentNotNull(args, "args");

            // The starting value settles the empty-list case: an empty list gives True for
            // NotEquals and False for every other operator.
            bool isAndCompare = operatorType == OperatorType.NotEquals;
            foreach (object compareToValue in compareToValues)
            {
                args.WorkflowTrace.Write($"Comparing value '{value}' to value '{compareToValue}' (operator: {operatorType}; ignoreCase: {ignoreCase})");
                bool presentValueMatches = WorkflowUtils.CompareObjectValues(session, value, compareToValue, operatorType, ignoreCase);

                if (operatorType == OperatorType.NotEquals)
                {
                    // NotEquals stops at the first comparison that fails and returns False.
                    if (!presentValueMatches)
                    {
                        isAndCompare = false;
                        break;
                    }
                }
                else
                {
                    // Other operators stop at the first comparison that succeeds. Example: value
                    // 4, list [2, 7] and GreaterThan give 4 > 2 on the first entry, so True.
                    if (presentValueMatches)
                    {
                        isAndCompare = true;
                        break;
                    }
                }
            }

            return isAndCompare;
        }

        private bool Execute_CompareKeywordAndConstValues(ISession session, IWorkItem item, Array propertyValue, TaskConfiguration configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(item, "item");
            Guard.VerifyArgumentNotNull(propertyValue, "propertyValue");
            Guard.VerifyArgumentNotNull(configuration, "configuration");
            Guard.VerifyArgumentNotNull(args, "args");

            // A new list is built so that the keyword values appended next do not change the
            // configured constants.
            var valuesToCompare = new List<object>(configuration.ConstantValues);
            // A KeywordTypeID of zero means only the constants are compared.
            if (configuration.KeywordTypeID != 0)
            {
                AddDocumentKeywordValuesToList(session, item, configuration.KeywordTypeID, valuesToCompare);
            }

            // An empty property array returns this starting value: True for NotEquals, False for
            // other operators.
            bool isAndCompare = configuration.Operator == OperatorType.NotEquals;
            foreach (object currProperty in propertyValue)
            {
                isAndCompare = CompareSingleValueToList(session, currProperty, valuesToCompare, configuration.Operator, configuration.IgnoreCase, args);
                // Example for NotEquals: properties [A, B] and list [C, A]; A differs from C but
                // not from A, so the loop stops with False and B is never read.
                if (configuration.Operator == OperatorType.NotEquals && !isAndCompare)
                {
                    break;
                }

                // For other operators the first property value with any match ends the loop with
                // True; otherwise the last value's result, False, is returned.
                if (configuration.Operator != OperatorType.NotEquals)
                {
                    if (isAndCompare)
                    {
                        break;
                    }
                }
            }

            return isAndCompare;
        }
    }
}

/*
 * Compares the values stored under two named properties of one property bag and returns
 * ExecutionResult.True when they satisfy the configured operator. Execute validates the
 * configuration, fetches both properties as arrays and passes them to CompareTwoProperties. A
 * missing property is written to the trace and yields False. CompareTwoProperties either looks for
 * a satisfying pair across the two lists or, when AnyValueCanMatch is off, requires equal counts
 * and a satisfied comparison at every index.
 */
using System;
using System.Collections;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Rules.CompareTwoProperties;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Core.Tasks.Rules.CompareTwoProperties
{
    /// <summary>
    /// Compares two session properties to see if they are the same value using a specified operator type
    /// </summary>
    internal class Execution : ExecutionBase<TaskConfiguration, IWorkItem>
    {
        #region Fields (2)
        
        private readonly IPropertyBagService _propertyBagService;
        private readonly ITaskExecutionUtils _taskExecutionUtils;

        #endregion Fields

        #region Constructors (1) 

        public Execution(IPropertyBagService propertyBagService, 
            ITaskExecutionUtils taskExecutionUtils)
        {
            Guard.VerifyArgumentNotNull(propertyBagService, "propertyBagService");
            Guard.VerifyArgumentNotNull(taskExecutionUtils, "taskExecutionUtils");

            _propertyBagService = propertyBagService;
            _taskExecutionUtils = taskExecutionUtils;
        }

        #endregion Constructors 

        #region Overrides of ExecutionBase<IWorkItem>

        public override ExecutionResult Execute(ISession session, IWorkItem item, IQueue queue, TaskConfiguration configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(item, "item");
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(configuration, "configuration");
            Guard.VerifyArgumentNotNull(args, "args");

            var propertyBagType = configuration.PropertyBagType;
            var propertyBag = _taskExecutionUtils.PropertyBags.GetPropertyBag(session, propertyBagType, item, args);

            if (string.IsNullOrWhiteSpace(configuration.PropertyName))
            {
                throw new TaskTypeConfigurationException("Property name (source) information was not configured for action");
            }
            if (string.IsNullOrWhiteSpace(configuration.PropertyName2))
            {
                throw new TaskTypeConfigurationException("Property name (compare to) information was not configured for action");
            }
            // An operator outside these six values counts as not configured and stops the rule
            // with a configuration error.
            if (configuration.Operator != OperatorType.Equal && configuration.Operator != OperatorType.Less && configuration.Operator != OperatorType.Greater &&
                configuration.Operator != OperatorType.LessThanOrEqual && configuration.Operator != OperatorType.GreaterThanOrEqual &&
                configuration.Operator != OperatorType.NotEqual)
            {
                throw new TaskTypeConfigurationException("Operator property was not configured for action");
            }

            ExecutionResult result = ExecutionResult.False;
            Array propertyBag1Array;

            // Both properties are read from the same bag, and if the first is missing the second
            // is never looked up.
            if (_propertyBagService.TryGetPropertyArray(propertyBag, configuration.PropertyName, out propertyBag1Array))
            {
                bool matchesPropertiesMatch = false;
                Array propertyBag2Array;

                if (_propertyBagService.TryGetPropertyArray(propertyBag, configuration.PropertyName2, out propertyBag2Array))
                {
                    // The arrays are passed as IList, which Array implements, so both comparison
                    // modes can count and index them.
                    matchesPropertiesMatch = CompareTwoProperties(session, propertyBag1Array, propertyBag2Array, configuration.Operator, configuration.IgnoreCase, configuration.AnyValueCanMatch, args);
                }
                else
                {
                    args.WorkflowTrace.Write(string.Format("Action '{0}' [{1}] : property name '{2}' was not found in session", args.TaskName, args.TaskID, configuration.PropertyName2));
                }

                // Stays False when the second property is missing, because only the comparison
                // sets the flag.
                result = matchesPropertiesMatch ? ExecutionResult.True : ExecutionResult.False;
            }
            else
            {
                args.WorkflowTrace.Write(string.Format("Action [{0}] : property name '{1}' was not found in session", args.TaskID, configuration.PropertyName));
            }

            return result;
        }

        #endregion Overrides of ExecutionBase<IWorkItem>

        #region Methods (1)

        private bool CompareTwoProperties(ISession session, IList propertyValue1, IList propertyValue2,
            OperatorType operatorType, bool ignoreCase, bool anyValueCanMatch, ITaskExecutionArgs args)
        {
            #region INPUT CHECKS

            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(propertyValue1, "propertyValue1");
            Guard.VerifyArgumentNotNull(propertyValue2, "propertyValue2");
            Guard.VerifyArgumentNotNull(args, "args");

            #endregion

            var result = false;

            // In any-match mode, operators other than NotEqual succeed on the first satisfying
            // pair. NotEqual succeeds only when no pair is equal: {1, 2} against {3} is True, but
            // {1, 2} against {2, 3} fails at 2 versus 2.
            if (anyValueCanMatch)
            {

                // Because NotEqual starts as true, an empty list on either side gives True for
                // NotEqual and False for every other operator.
                if (operatorType == OperatorType.NotEqual)
                {
                    result = true;    // assume they are different until proven otherwise
                }

                foreach (var prop1Val in propertyValue1)
                {
                    foreach (var prop2Val in propertyValue2)
                    {
                        args.WorkflowTrace.Write(string.Format("Comparing value '{0}' to value '{1}' (operator: {2}; ignoreCase: {3})", prop1Val, prop2Val, operatorType, ignoreCase));

                        if (WorkflowUtils.CompareObjectValues(session, prop1Val, prop2Val, operatorType, ignoreCase))
                        {
                            if (operatorType != OperatorType.NotEqual)
                            {
                                result = true;
                                break;          // we are looking for an equal ('=') so we need to break out after find the first
                            }
                        }
                        else
                        {
                            // A failed NotEqual test means the pair compared as equal, which
                            // settles the whole NotEqual check as false.
                            if (operatorType == OperatorType.NotEqual)
                            {
                                result = false;    // we found a value that was equal so they aren't all not equal
                                break;             // we are looking for a not equal ('<>') so we need to stop as soon as we find an equal match
                            }
                        }
                    }

                    // The inner break leaves only the inner loop, and these checks stop the outer
                    // loop once the answer is settled either way.
                    if (operatorType == OperatorType.NotEqual && !result)
                    {
                        break;
                    }
                    else if (operatorType != OperatorType.NotEqual && result)
                    {
                        break;
                    }
                }
            }
            else
            {
                // In all-values mode the lists are compared position by position. With Equal, {1,
                // 2} against {2, 1} is False, and lists of different lengths are False without any
                // comparison.
                if (propertyValue1.Count == propertyValue2.Count)
                {
                    // Two empty lists compare as True because the loop body never runs.
                    result = true;    // all the values matched until proven otherwise

                    for (int i = 0; i < propertyValue1.Count; i++)
                    {
                        var prop1Val = propertyValue1[i];
                        var prop2Val = propertyValue2[i];

                        args.WorkflowTrace.Write("Comparing value '{0}' to value '{1}' (operator: {2}; ignoreCase: {3})", prop1Val, prop2Val, operatorType, ignoreCase);

                        if (!WorkflowUtils.CompareObjectValues(session, prop1Val, prop2Val, operatorType, ignoreCase))
                        {
                            result = false;
                            break;
                        }
                    }
                }
            }

            return result;
        }

        #endregion Methods
    }
}

/*
 * Evaluates the configured expression against the chosen property bag and returns
 * ExecutionResult.True only when the evaluation succeeds and its result reads as the Boolean true.
 * args.LastExecutionStatus records whether a Boolean answer was obtained. It is set to Failed
 * before any work and changes to Success only after the result parses as a Boolean.
 */
using System;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Rules.EvaluateExpression;
using Meldanix.Workflow.Tasks.Utilities;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Core.Tasks.Rules.EvaluateExpression
{
    /// <summary>
    /// Evaluates a Workflow expression and reports a ExecutionResult.True or ExecutionResult.False based on the result.
    /// </summary>
    internal class Execution : ExecutionBase<TaskConfiguration, IWorkItem>
    {
        #region Fields (2)

        private readonly ITaskExecutionUtils _taskExecutionUtils;
        private readonly ITaskExecutionPropertyBagUtils _taskExecutionPropertyBagUtils;

        #endregion Fields

        #region Constructors (1)

        public Execution(ITaskExecutionUtils taskExecutionUtils,
            ITaskExecutionPropertyBagUtils taskExecutionPropertyBagUtils)
        {
            Guard.VerifyArgumentNotNull(taskExecutionUtils, "taskExecutionUtils");
            Guard.VerifyArgumentNotNull(taskExecutionPropertyBagUtils, "taskExecutionPropertyBagUtils");

            _taskExecutionUtils = taskExecutionUtils;
            _taskExecutionPropertyBagUtils = taskExecutionPropertyBagUtils;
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

            ExecutionResult result = ExecutionResult.False;

            // A null queue is allowed and passes a null life cycle to the evaluator.
            var queueLifeCycle = queue == null ? null : queue.LifeCycle;

            // Set before the configuration check, so a blank expression leaves the status as
            // Failed when the exception is thrown.
            args.LastExecutionStatus = LastExecutionStatus.Failed;


            if (string.IsNullOrWhiteSpace(configuration.Expression))
            {
                throw new TaskTypeConfigurationException("Expression has not been configured");
            }

            Meldanix.Workflow.PropertyBags.IPropertyBag propertyBag = _taskExecutionPropertyBagUtils.GetPropertyBag(session, configuration.PropertyBagType, item, args);

            args.WorkflowTrace.Write("Evaluating expression '" + configuration.Expression + "'...");

            object evalObject;
            // A failed evaluation, a null result or a result whose text is not a Boolean all leave
            // the result False and the status Failed.
            if (_taskExecutionUtils.TryHandleEvaluateExpression(session, configuration.Expression, propertyBag, queueLifeCycle, item, args, out evalObject))
            {
                if (evalObject != null)
                {
                    bool boolVal = false;
                    // The result is parsed from its text, so a bool true or the string 'TRUE'
                    // counts as true. A number such as 1 does not parse and is treated as a
                    // failure rather than as false.
                    if (Boolean.TryParse(evalObject.ToString(), out boolVal))
                    {
                        args.LastExecutionStatus = LastExecutionStatus.Success;
                        // A parsed false still sets the status to Success but returns False.
                        if (boolVal == true)
                        {
                            result = ExecutionResult.True;
                        }
                    }
                }
            }

            return result;
        }

        #endregion Overrides of ExecutionBase<IWorkItem>
    }
}

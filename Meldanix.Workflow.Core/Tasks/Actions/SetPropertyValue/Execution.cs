/*
 * Runs the set-property-value action by handing configuration checks, the property bag lookup and
 * the assignment itself to the injected property bag utilities, and reports success only when that
 * assignment call returns true.
 */
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.SetPropertyValue;
using Meldanix.Workflow.Tasks.Utilities;

namespace Meldanix.Workflow.Core.Tasks.Actions.SetPropertyValue
{
    class Execution : ExecutionBase<TaskConfiguration, IWorkItem>
    {
        private readonly ITaskExecutionPropertyBagUtils _taskExecutionPropertyBagUtils;

        public Execution(ITaskExecutionPropertyBagUtils taskExecutionPropertyBagUtils)
        {
            Guard.VerifyArgumentNotNull(taskExecutionPropertyBagUtils, nameof(taskExecutionPropertyBagUtils));
            _taskExecutionPropertyBagUtils = taskExecutionPropertyBagUtils;
        }

        public override ExecutionResult Execute(ISession session, IWorkItem item, IQueue queue, TaskConfiguration configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));

            // Failure is recorded first, so a validation exception or a false result from
            // HandleSetProperty leaves the task marked as failed.
            args.LastExecutionStatus = LastExecutionStatus.FailedToExecute;

            _taskExecutionPropertyBagUtils.ValidateSetPropertyValueConfiguration(configuration);

            var propertyBag = _taskExecutionPropertyBagUtils.GetPropertyBag(session, configuration.PropertyBagType, item, args);

            // The queue is passed through unchecked and may be null at this point.
            if (_taskExecutionPropertyBagUtils.HandleSetProperty(session, item, queue, propertyBag, configuration, args))
            {
                args.LastExecutionStatus = LastExecutionStatus.Succeeded;
            }

            // The result is always None, so the outcome is reported only through
            // args.LastExecutionStatus.
            return ExecutionResult.None;
        }
    }
}

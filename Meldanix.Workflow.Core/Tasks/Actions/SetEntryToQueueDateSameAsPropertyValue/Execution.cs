/*
 * Sets the date a work item entered its queue from a DateTime value read from a configured
 * property bag. It throws when no property name is configured. It sets Executed only when the
 * property yields a date and the life cycle on args accepts that date as the item's entry date.
 */
using System;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.SetEntryToQueueDateSameAsPropertyValue;

namespace Meldanix.Workflow.Core.Tasks.Actions.SetEntryToQueueDateSameAsPropertyValue
{
	/// <summary>
	/// This is the execute task that will be executed during the life cycle process.
	/// </summary>
	class Execution : ExecutionBase<TaskConfiguration, IWorkItem>
	{
		/// <summary>
		/// The property bag reader provider
		/// </summary>
		private readonly ITaskExecutionUtils _taskExecutionUtils;
        private readonly IPropertyBagService _propertyBagService;

        /// <summary>
        /// Ctor
        /// </summary>
        public Execution(ITaskExecutionUtils taskExecutionUtils,
                         IPropertyBagService propertyBagService)
        {
            Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
            Guard.VerifyArgumentNotNull(propertyBagService, nameof(propertyBagService));

            _taskExecutionUtils = taskExecutionUtils;
            _propertyBagService = propertyBagService;
        }

        /// <summary>
        /// Execute Task
        /// </summary>
        /// <param name="session"></param>
        /// <param name="item"></param>
        /// <param name="queue"></param>
        /// <param name="configuration"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public override ExecutionResult Execute(ISession session, IWorkItem item, IQueue queue,
			TaskConfiguration configuration, ITaskExecutionArgs args)
		{
			Guard.VerifyArgumentNotNull(session, nameof(session));
			Guard.VerifyArgumentNotNull(item, nameof(item));
			Guard.DoNotVerify(queue);
			Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
			Guard.VerifyArgumentNotNull(args, nameof(args));

			var result = ExecutionResult.None;
			args.LastExecutionStatus = LastExecutionStatus.NotExecuted;

			// Only null is rejected here. An empty or unknown name passes and simply fails the
			// property lookup below.
			if (configuration.PropertyName == null)
			{
				throw new TaskTypeConfigurationException("Source property was not configured");
			}

			var propertyBag = _taskExecutionUtils.PropertyBags.GetPropertyBag(session, configuration.PropertyBagType, item, args);

			// When TryGetProperty returns false, nothing is changed and the status stays at the
			// NotExecuted set above.
			if (_propertyBagService.TryGetProperty(propertyBag, args.WorkflowTrace, configuration.PropertyName, out DateTime value))
			{
				args.WorkflowTrace.Write(WorkflowTraceLevel.Verbose, "Setting entry to queue based on property " + configuration.PropertyName);
				// This uses the life cycle already on args. When it is null, or the write returns
				// false, the task ends as NotExecuted.
				if ((args.LifeCycle != null) && args.LifeCycle.SetEntryDateForWorkItem(session.DataSourceName, item, value))
				{
					args.LastExecutionStatus = LastExecutionStatus.Executed;
				}
			}

			return result;
		}
	}
}

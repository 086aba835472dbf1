/*
 * Rule that returns True when the configured property name is present as a key in the chosen
 * property bag of the work item, and False otherwise; the property's value is never inspected. The
 * outcome is written to the workflow trace at the detailed level.
 */
namespace Meldanix.Workflow.Core.Tasks.Rules.PropertyExists
{
	using Meldanix.Workflow.PropertyBags;
	using Meldanix.Workflow.Shared;
	using Meldanix.Workflow.Tasks;
	using Meldanix.Workflow.Tasks.Rules.PropertyExists;

	internal class Execution : ExecutionBase<TaskConfiguration, IWorkItem>
	{
		private readonly ITaskExecutionUtils _taskExecutionUtils;

		public Execution(ITaskExecutionUtils taskExecutionUtils)
		{
			Guard.VerifyArgumentNotNull(taskExecutionUtils, "taskExecutionUtils");

			_taskExecutionUtils = taskExecutionUtils;
		}

		public override ExecutionResult Execute(
				Meldanix.ISession session,
				IWorkItem item,
				IQueue queue,
				TaskConfiguration configuration,
				ITaskExecutionArgs args)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			Guard.VerifyArgumentNotNull(item, "item");
			Guard.DoNotVerify(queue);
			Guard.VerifyArgumentNotNull(configuration, "configuration");
			Guard.VerifyArgumentNotNull(args, "args");

			// A blank or whitespace-only name is treated as a configuration error and raised
			// before the property bag is fetched.
			if (string.IsNullOrWhiteSpace(configuration.PropertyName))
			{
				throw new TaskTypeConfigurationException("Property name was not configured for rule");
			}

			ExecutionResult rp = ExecutionResult.False;

			PropertyBagType pbType = configuration.PropertyBagType;
			IPropertyBag pBag = _taskExecutionUtils.PropertyBags.GetPropertyBag(session, pbType, item, args);

			// Only key presence counts, so a property that exists with an empty value still gives
			// True.
			if (pBag.ContainsKey(configuration.PropertyName))
			{
				rp = ExecutionResult.True;
			}
			args.WorkflowTrace.Write(WorkflowTraceLevel.Detailed, "Check if property '{0}' exits in property bag: {1}", configuration.PropertyName, rp == ExecutionResult.True);
			return rp;
		}
	}
}

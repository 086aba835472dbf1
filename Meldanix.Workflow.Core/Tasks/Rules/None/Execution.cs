/*
 * Rule execution used when no rule type has been chosen: once the required arguments pass their
 * null checks, it throws a configuration exception instead of returning any result.
 */
namespace Meldanix.Workflow.Core.Tasks.Rules.None
{
	using Meldanix.Localization;
	using Meldanix.Workflow.Shared;
	using Meldanix.Workflow.Tasks;
	using Meldanix.Workflow.Tasks.Rules.None;

	internal class Execution : ExecutionBase<TaskConfiguration, IWorkItem>
	{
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

			// Throwing here, rather than returning False, stops the rule with a localized message
			// that names the configuration problem.
			throw new TaskTypeConfigurationException(Strings.GetString("STR_RC_NO_RULE_TYPE_SPECIFIED"));
		}
	}
}
